/*
 * Speed buff that, in InitBuffContent, adds a 50% movement-speed content and removes every buff
 * whose ID is in delBuffIDs from the owner. While it is active, CheckBuffBlackball reports those
 * same IDs as blocked.
 */
using UnityEngine;

//芒刺荆之荒迟缓者.目前用于悲伤之冬
//让目标移动速度提高50%,清除移动有关的负面buff;
public class Buff_FreeFast :BuffBase {

	/// <summary>
	/// A public field set outside this class. A null or empty array means nothing is removed and
	/// nothing is blocked.
	/// </summary>
	public StaticData.BuffIDs[] delBuffIDs;
	
	public Buff_FreeFast ()
	{
	}
	
	void Awake(){
		m_BuffID = StaticData.BuffIDs.Buff_FreeFast;
		m_BuffEffectKind = StaticData.BuffEffectKind.BK_Null;
		if(m_BuffCDTime == 0){
			m_BuffCDTime = m_BuffCDTimeBase = 10;//时间	
		}
	}
	
	public override void InitBuffContent (params object[] infos)
	{
		base.InitBuffContent (infos);
			
		float defaultCDTime = 5;
		
		
		// Awake already gives 10 seconds, so the 5-second fallback applies only if the duration is
		// zero again by this point.
		if(m_BuffCDTime == 0){
			m_BuffCDTime = m_BuffCDTimeBase = defaultCDTime;//时间	
		}
		
		BuffContent_Base content =  new BuffContent_MoveSpd(this,0,.5f);
		
		m_BuffContentList.Add(content);
		
		if(delBuffIDs!=null&&delBuffIDs.Length>0){
			foreach(StaticData.BuffIDs delBuf in delBuffIDs){
				// This needs m_BuffControl to be set before InitBuffContent runs.
				m_BuffControl.DelBuff(delBuf);
			}
		}
	}
	
	public override bool CheckBuffBlackball (StaticData.BuffIDs buffId)
	{
		if(delBuffIDs!=null && delBuffIDs.Length > 0){
			foreach(StaticData.BuffIDs delBuf in delBuffIDs){
				// An ID that matches any entry is blocked; any other ID returns false.
				if(delBuf.Equals(buffId))
					return true;
			}
		}
		return false;
	}
}
