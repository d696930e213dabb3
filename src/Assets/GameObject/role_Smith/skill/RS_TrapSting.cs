/*
 * Spike-trap skill built on RS_TrapWallSting with its own skill ID. When the local player has no
 * cooldown buff, its cooldown comes from TrapItemHelper.GetTrapCDTime with first argument 1 at the
 * trap's level. Otherwise the base class decides.
 */
using static StaticData;

/// <summary>
/// 地刺陷阱: 尖刺陷阱的伤害, 自己一行的CD
/// </summary>
public class RS_TrapSting : RS_TrapWallSting {
    void Awake(){
        m_RSID = RoleSkills.RS_TrapSting;
    }

    public override float GetCDTime ()
    {
        RoleAttributeBase localPlayer = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_RoleAttribute;
        if(localPlayer && localPlayer.m_CDTimeBuff == 0){
            m_CDTime = m_CDTimeBase = TrapItemHelper.GetTrapCDTime(1, GetComponent<TrapAttributeComponent>().m_Level);
            return m_CDTime;
        }

        return base.GetCDTime ();
    }
}
