/*
 * Slow-trap skill. Its cooldown comes from TrapItemHelper.GetTrapCDTime with first argument 4 at
 * the trap's level, unless the local player has a cooldown buff. A hit adds the slow buff to the
 * target, with values chosen by level. When the cooldown display reaches zero, the ready animation
 * is queued.
 */
using UnityEngine;
using static StaticData;

/// <summary>
/// 减速陷阱
/// </summary>
public class RS_TrapSlow : RS_SkillBase {
    void Awake(){
        m_RSID = RoleSkills.RS_TrapSlow;
    }

    public override float GetCDTime ()
    {
        RoleAttributeBase localPlayer = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_RoleAttribute;
        if(localPlayer){
            // A nonzero m_CDTimeBuff is returned as-is and leaves m_CDTime and m_CDTimeBase
            // unchanged.
            if(localPlayer.m_CDTimeBuff == 0){
                TrapAttributeComponent trap = GetComponent<TrapAttributeComponent>();
                m_CDTime = m_CDTimeBase =  TrapItemHelper.GetTrapCDTime(4, (int)trap.m_Level);

                return m_CDTime;
            }else{
                return localPlayer.m_CDTimeBuff;
            }
        }

        // With no local player attribute, the base class decides the cooldown.
        return base.GetCDTime ();
    }


    public override bool OnAccontSkillHit(RoleAttributeBase target, float pp, float ppo, float rp, float pieceskillParam, int pieceId)
    {
        if (!base.OnAccontSkillHit(target, pp, ppo, rp, pieceskillParam, pieceId))
        {
            return false;
        }

        TrapItem trapInfo = TrapItemHelper.GetTrapInfoByXml((int)GetComponent<TrapAttributeComponent>().m_TrapID);

        int lv = GetComponent<TrapAttributeComponent>().m_Level;

        if (lv < 0)
        {
            lv = 0;
        }
        // Maps the level to an effect index that repeats every three levels: 1→0, 2→1, 3→2, 4→0,
        // 5→1, 6→2, 7→0. Level 0, or a negative level clamped to 0, gives -1.
        int realLv = lv > 3 ? (lv - 1) % 3 : lv - 1;

        // Any failure from the table lookups or the buff call is logged, and the hit still returns
        // true.
        try
        {
            //Effect1: 减速, Effect2: 持续秒数
            target.m_BuffControl.AddBuff(BuffIDs.Buff_TrapSlow, trapInfo.trapEffect2[realLv], m_RoleAttribute, trapInfo.trapEffect1[realLv]);
        }
        catch
        {
            Debug.LogError("trapEffect out of range! lv =" + lv);
        }
        return true;

    }

    protected override void ShowCDTime (float time)
    {
        base.ShowCDTime (time);
        // Only when the cooldown has run out. The CharacterAnimation is looked up among children
        // once, then cached.
        if (time <= 0) {
            if(!m_CharacterAnimation){
                m_CharacterAnimation = GetComponentInChildren<CharacterAnimation>();
            }
            if(m_CharacterAnimation){
                m_CharacterAnimation.AnimationPlayQueued( Actions.ready );
            }
        }
    }
}
