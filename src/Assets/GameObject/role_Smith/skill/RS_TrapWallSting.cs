/*
 * Trap skill driven by the TrapAttributeComponent on its GameObject: the level picks the cooldown
 * from a table keyed by this trap's type number, unless the local player has a non-zero
 * m_CDTimeBuff, and picks the damage and armor-relief entries used on a hit. Damage is applied as
 * nature damage only after the base class accepts the hit; zero cooldown queues the ready
 * animation.
 */
using UnityEngine;
using static StaticData;

/// <summary>
/// 尖刺陷阱
/// </summary>
public class RS_TrapWallSting : RS_SkillBase {
    void Awake(){
        m_RSID = RoleSkills.RS_TrapWallSting;
    }

    public override float GetCDTime ()
    {
        RoleAttributeBase localPlayer = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_RoleAttribute;
        if(localPlayer){
            if(localPlayer.m_CDTimeBuff == 0){
                TrapAttributeComponent trap = GetComponent<TrapAttributeComponent>();
                // Both m_CDTime and m_CDTimeBase take the table value, so later reads of either
                // see this level's cooldown.
                m_CDTime = m_CDTimeBase =  TrapItemHelper.GetTrapCDTime(10, (int)trap.m_Level);

                return m_CDTime;
            }else{
                return localPlayer.m_CDTimeBuff;
            }
        }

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
        // Example mapping: level 2 gives index 1, level 5 gives (5-1)%3 = 1, level 0 gives -1,
        // which makes the lookups below throw into their catch blocks.
        int realLv = lv > 3 ? (lv - 1) % 3 : lv - 1;
        float plusArmorPP = 0;

        if (trapInfo.trapEffect2 != null)
        {
            try
            {
                plusArmorPP = target.GetArmorRelief(trapInfo.trapEffect2[realLv]);
            }
            catch
            {
                Debug.LogError("trapEffect2 out of range! lv =" + lv);
            }

        }else{
            // Without trapEffect2 the relief is computed for 0 instead.
            plusArmorPP = target.GetArmorRelief(0);
        }

        try
        {
            float hurt = trapInfo.trapEffect1[realLv] * (1 - plusArmorPP) * pieceskillParam;
            target.OnHurtHP(hurt, m_RoleAttribute, SkillHitAttribute.SHA_Nature);
        }
        catch
        {
            Debug.LogError("trapEffect1 out of range! lv =" + lv);
        }
        return true;

    }

    protected override void ShowCDTime (float time)
    {
        base.ShowCDTime (time);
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
