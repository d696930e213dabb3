/*
 * Pulses the circular sprite of a map sign: every 3 s swidthScale starts a 3 s scale tween,
 * alternating between a scale of 85 and 40.
 */
using UnityEngine;

public class singPrefabAnim : MonoBehaviour {
    public UIFilledSprite m_Circular;
    public UIFilledSprite m_Triangle;
    bool onOff = true;
    int m_saleTime = 3;
    private Vector3 m_circularShrink = new Vector3(40, 40, 1);
    private Vector3 m_circularScale = new Vector3(85, 85, 1);
    void Start() {
        InvokeRepeating("swidthScale", 0, m_saleTime);
    }
    void rotateAnim() {
    }

    /// <summary>
    /// onOff flips on each call, so the first tween grows to 85 and the next shrinks to 40; because
    /// the interval equals the tween length, the pulse never pauses.
    /// </summary>
    void swidthScale() {
        if (onOff) {
            scaleAnim(m_circularScale);
            onOff = false;
            
        } else {
            scaleAnim(m_circularShrink);
            onOff = true;
        }
    }

    void scaleAnim(Vector3 scaleValue) {
        TweenScale.Begin(m_Circular.gameObject, 3, scaleValue);
    }

    
}
