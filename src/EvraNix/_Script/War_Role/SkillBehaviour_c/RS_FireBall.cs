/*
 * Fire ball skill with no cooldown and no MP cost that puts Buff_Fire on each accepted hit target.
 * For the local player's role, it opens the crosshair auto-scale when a piece is fired and closes
 * it when the skill ends.
 */
#pragma warning disable 114
using UnityEngine;

/// <summary>
/// RS_FireBall
/// </summary>
public class RS_FireBall : RS_SkillBase
{
	public RS_FireBall()
	{
	}

	// Use this for initialization
    void Awake()
    {
        m_RSID = StaticData.RoleSkills.RS_FireBall;
        // The burn lasts this base time plus buffTimeAdd. For example, 6 + 1 gives 7 seconds.
        buffcdTime = 6f;
    }

    public override float GetCDTime()
    {
        m_CDTime = 0;//无cd时间。
        // Because m_CDTime is zeroed before the base runs, the base always starts from no
        // cooldown, whatever was set earlier.
        return base.GetCDTime();
    }

    public override void InitSkillMP(int mp)
    {
        m_ExpendMP = 0;//默认无mp消耗，如有需要可以更改。
    } 

	public override void OnCreateFirePiece(Vector3 pos, Quaternion rot, int pieceID, int targetRoleID)
    {
        if (m_RoleAttribute.IsMine())
        {
            warGUIFrontSight.Instance.GetSightAutoScaleOpen(0.3f);
        }
        base.OnCreateFirePiece(pos, rot, pieceID, targetRoleID);
    }

    public override void OnUseSkillEnd()
    {
        // The role is checked before IsMine here, so a skill end with no role attached skips the
        // crosshair call instead of reading a null role.
        if (m_RoleAttribute && m_RoleAttribute.IsMine())
        {
            warGUIFrontSight.Instance.GetSightAutoScaleOff();
        }
        base.OnUseSkillEnd();
    }

    public override bool OnAccontSkillHit(RoleAttributeBase target, float pp, float ppo, float rp, float skillParam, int pieceId)
    {
        if (!base.OnAccontSkillHit(target, pp, ppo, rp, skillParam, pieceId))
        {
            return false;
        }
        // The buff source is the caster. The three trailing numbers are passed to AddBuff as
        // given.
        target.m_BuffControl.AddBuff(StaticData.BuffIDs.Buff_Fire, buffcdTime + buffTimeAdd, m_RoleAttribute, buffHurtHP, buffRegain, 0.25f, 0.5f, 0f);
        return true;
    }
    
    public override void PrintMe()
    {
        print("this is RS_FireBall");
    }
}
