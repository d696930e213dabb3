/*
 * Frost skill that, after the base hit check, applies the move-speed and attack-speed buffs and
 * adds LimitImpact only for piece 0. Its hurt is forwarded straight to the target.
 */
using UnityEngine;

public class RS_ChainFrost : RS_SkillBase
{
    //爆炸距离
    public float ExploDis = 3;
    private RoleAttributeBase role;
    private int index;

    public RS_ChainFrost()
    {
        
    }

    private void Awake()
    {
        // Buff durations come almost entirely from buffTimeAdd; for example, 0.01 + 2 gives 2.01
        // s.
        buffcdTime = 0.01f;
    }

	public override bool OnAccontSkillHit( RoleAttributeBase target, float pp, float ppo, float rp, float skillParam, int pieceId )
	{	
		if( false == base.OnAccontSkillHit( target, pp, ppo, rp, skillParam, pieceId ) )
		{
			return false;
		}

		float addMp = target.MPCur;
		//是否用材料
		if (m_IsUseStuff)
		{
			addMp *= m_StuffUp;
		}

        target.m_BuffControl.AddBuff(StaticData.BuffIDs.Buff_ChangeMoveSpd, (buffcdTime + buffTimeAdd), m_RoleAttribute, new object[] { buffHurtHP, buffRegain });
        target.m_BuffControl.AddBuff(StaticData.BuffIDs.Buff_ChangeAS, (buffcdTime + buffTimeAdd), m_RoleAttribute, new object[] { buffHurtHP, buffRegain });

		// Only the piece with ID 0 adds LimitImpact; other pieces of the same skill apply just the
		// two speed buffs.
		if( 0 == pieceId )
		{

			target.m_BuffControl.AddBuff( StaticData.BuffIDs.Buff_LimitImpact, (buffcdTime + buffTimeAdd), m_RoleAttribute, new object[]{ buffHurtHP, buffRegain }); 
		}
		return true;
	}

    /// <summary>
    /// Passes the hurt on to the target unmodified.
    /// </summary>
    public override void OnSkillHurt(RoleAttributeBase target, float hurtm, RoleAttributeBase role,
        StaticData.SkillHitAttribute nature, bool isTriggerDead, bool isCrist)
    {
        target.OnHurtHP(hurtm, role, nature,isTriggerDead,isCrist);
    }

    public override void PrintMe()
    {
    }
}
