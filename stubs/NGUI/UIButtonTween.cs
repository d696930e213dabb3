// Stand-in for NGUI's UIButtonTween: written from the game's calls. Plays the target's tweens on click.
using AnimationOrTween;
using UnityEngine;

public class UIButtonTween : MonoBehaviour
{
    public GameObject tweenTarget;
    public bool includeChildren;
    public Direction playDirection = Direction.Forward;

    public void OnClick()
    {
        if (!enabled) return;
        GameObject go = tweenTarget != null ? tweenTarget : gameObject;
        UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>(true) : go.GetComponents<UITweener>();
        foreach (UITweener tw in tweens)
        {
            if (playDirection == Direction.Toggle) tw.Toggle();
            else tw.Play(playDirection == Direction.Forward);
        }
    }
}
