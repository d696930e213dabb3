/*
 * Fades the alpha of every UIWidget under this object, down over cycleTime or up over cycleTime2,
 * using real time so timeScale has no effect. Run captures the widgets and the start time, and
 * Update sets alpha each frame. At the end point Update fires EffectOK, re-enables scroll bars and
 * destroys this component, so each fade needs a new one.
 */
using UnityEngine;

public sealed class FadeWindow : PlayEffect {

	private bool run = false;
	internal bool fadeOut = true;
	public const float cycleTime = 0.25f;
	public const float cycleTime2 = 0.3f;
	private UIWidget[] mWidgets;
	
	private float mStart;

	public override void OnAwake (){
	}
	
	public override void OnEnableIt (){
	}
	
	public override void OnDisableIt (){
	}	

	private void Update(){
		if(run){
			// Example: fading out 0.125s after Run gives 1-0.5 = 0.5; fading in 0.15s after Run
			// gives 0.5.
			float alpha = fadeOut ? 1f-Mathf.Clamp01((Time.realtimeSinceStartup - mStart) / cycleTime) : Mathf.Clamp01((Time.realtimeSinceStartup - mStart)/cycleTime2);
		 	foreach(UIWidget w in mWidgets){//technology 给滚动条特殊处理，让其先消失再显示
				UIScrollBar scrollBar = w.cachedTransform.parent.GetComponent<UIScrollBar>();
			    if (scrollBar)
                {            		
					if (fadeOut){
						scrollBar.enabled = false;
					}
					else
						continue;
				}
				Color c = w.color;
				c.a = alpha;
				w.color = c;
			}
			// Clamp01 returns exactly 0 or 1 at the ends, so this equality check does match.
			if (alpha == (fadeOut ? 0f : 1f))
			{
				if(EffectOK!=null)
					EffectOK();
				foreach (UIWidget w in mWidgets)
				{
					UIScrollBar scrollBars = w.cachedTransform.parent.GetComponent<UIScrollBar>();
					if (scrollBars)
						scrollBars.enabled = true;
				}			
				Destroy(this);
			}
		}		
	}

	public void Run(){
		mStart = Time.realtimeSinceStartup;
		// Widgets added after Run are not faded.
		mWidgets = GetComponentsInChildren<UIWidget>();
		run=true;
	}
}
