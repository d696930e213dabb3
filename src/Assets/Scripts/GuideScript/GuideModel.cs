/*
 * Runs a guide as an ordered list of GuideTrigger steps. StartGuide begins step 0 once per run,
 * and every GuideTrigger on a step's GameObject is started together. Triggers report back through
 * OnGuideStepOk, where a trigger with a mainTrigger reports as that main; stale reports are
 * ignored, and otherwise the next step starts or the guide ends after the last one. SkipGuideOver
 * marks all later steps as skipped.
 */
using UnityEngine;

/// <summary>
/// 引导关键点监视模块
/// </summary>
public class GuideModel : UWindowNode
{
	public bool isSingleStep = false;
	
	/// <summary>
	/// 我们的trigger哪一个是保存的引导对象
	/// </summary>
	public GuideTrigger[] m_GuideTriggers;
	protected GuideTrigger m_CurTrigger;
	private int m_CurStep;
	private bool m_GuideStarted = false;
	
	public virtual void StartGuide() {
		if( !m_GuideStarted ){
			m_CurStep = 0;
			m_GuideStarted = true;
			StartTigger (m_GuideTriggers [0]);
		}
	}
	
	public int GetCurStep() {
		return m_CurStep;
	}

	public override void OnAwake ()
	{
		OnStart ();
	}

	public override void OnEnableIt ()
	{

	}

	public override void OnDisableIt ()
	{

	}
	
	public virtual void OnStart() {
	}
	
	public virtual void OnGuideOver() {
		if( m_CurTrigger!=null ){
			m_CurTrigger.StopTrigger();
		}
		// For guides that are not single-step, the loader is told the guide finished, and the
		// started flag is cleared so StartGuide can run again.
		if( gameObject ){
			if (!isSingleStep && null != GuideLoader.Instance ) {
				GuideLoader.Instance.OnGuideFinish (gameObject);
			}			
			m_GuideStarted = false;
		}
    }
	
	/// <summary>
	/// Returns m_GuideTriggers.Length when the trigger is not in the list.
	/// </summary>
	int GetGuideStep( GuideTrigger trigger ){
		int i = 0;
		foreach( GuideTrigger t in m_GuideTriggers ){
			if( t==trigger ){
				return i;
			}
			++i;
		}
		return i;
	}
	
	public virtual void OnGuideStepOk(GuideTrigger trigger) {
		// Example with three steps at current step 1: a report from step 0 is ignored, step 1
		// starts step 2, and step 2, being last, ends the guide.
		if( m_CurStep > GetGuideStep( trigger.mainTrigger==null?trigger:trigger.mainTrigger ) ){
			return;
		}

		m_CurTrigger = trigger.mainTrigger==null?trigger:trigger.mainTrigger;
		
		if( ( trigger.mainTrigger==null?trigger:trigger.mainTrigger ) == m_GuideTriggers[m_GuideTriggers.Length-1] ){
			OnGuideOver();
			return;
		}
		
		// Post-increment: the old index is compared and the new index is started.
		if( m_CurStep++ < m_GuideTriggers.Length ) {
			StartTigger (m_GuideTriggers[m_CurStep]);
		} else {
			OnGuideOver();
		}
	}

    public void SkipGuideOver()
    {
		// Pre-increment skips only the steps after the current one.
		while( ++m_CurStep < m_GuideTriggers.Length ) {
			GuideTrigger[] traggers = m_GuideTriggers[m_CurStep].GetComponents<GuideTrigger>();;
			if (traggers != null) {
				foreach (GuideTrigger t in traggers) 
					t.SkipGuideTriggerOver();
			}
		}
    }
	
	void StartTigger( GuideTrigger tigger) {
		GuideTrigger[] traggers = tigger.GetComponents<GuideTrigger>();
		if (traggers != null) {
			foreach (GuideTrigger t in traggers) 
				t.StartTrigger (this);
		}
	}
}
