/*
 * Plays the logo animation on Awake and shows the bundle version in Start. When the animation
 * ends, it removes the login node and the SDKLoading screen, shows the main node and destroys
 * itself.
 */
using UnityEngine;

public class StartGameEffect : MonoBehaviour 
{
	public UILabel version;
	public GameObject mainNode;
	public GameObject loginNode;
    public Animation logAnimation;

    void Awake()
    {
        ActiveAnimation ani = ActiveAnimation.Play(logAnimation,AnimationOrTween.Direction.Forward);
        ani.onFinished = PlayAnimationOver;
    }

    void Start()
    {
        version.text = "版本号：" + CurrentBundleVersion.version;
    }

    private void PlayAnimationOver(ActiveAnimation ani)
    {
        NGUITools.Destroy(loginNode);
        mainNode.SetActive(true);
        SDKLoading.Destroy();
        NGUITools.Destroy(gameObject);
    }


    private void PlayOver(TweenPosition tp)
    {
        
    }
}
