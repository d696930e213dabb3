/*
 * Pulses a UI widget between its starting color and a highlight color with TweenColor tweens;
 * Start caches the starting color, and m_highlight starts or stops the looping coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HighlightEffest:MonoBehaviour {
	/// <summary>
	/// 可高亮闪烁的对象
	/// </summary>
	public UIWidget targetObj;
	/// <summary>
	/// 高亮颜色
	/// </summary>
	public Color hightColor;
    /// <summary>
    /// 默认颜色
    /// </summary>
    private Color defaultColor;
	// Use this for initialization
	void Start () {
		if(targetObj)
			defaultColor = targetObj.color;
	}
	/// <summary>
	/// 打开或关闭高亮闪烁效果
	/// </summary>
	/// <param name="onOff">True.</param>
	public void m_highlight(bool onOff)
	{
		if(onOff)
        {
            StartCoroutine(changColor(onOff));
		}
		else
		{
            // Stops every coroutine on this component and any running TweenColor, then restores
            // the cached color; the coroutine then started with false ends at once.
            StopAllCoroutines();
            TweenColor tween = GetComponent<TweenColor>();
            if (tween) tween.enabled = false;
			GetComponent<UIWidget>().color = defaultColor;
            StartCoroutine(changColor(onOff));
        }
    }
    IEnumerator changColor(bool onOff)
    {
        while(onOff)
        {
            // One pulse takes 4 seconds: 2 toward the highlight and 2 back.
            TweenColor.Begin(this.gameObject, 2.0f, hightColor);
            yield return new WaitForSeconds(2.0f);
            TweenColor.Begin(this.gameObject, 2.0f, defaultColor);
            yield return new WaitForSeconds(2.0f);
        }
    }
}
