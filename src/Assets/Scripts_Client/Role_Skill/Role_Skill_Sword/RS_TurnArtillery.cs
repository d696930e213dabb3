/*
 * Pushes each hit target straight away from the caster, by a distance equal to push power over
 * target mass, then adds Buff_LimitImpact. Using stuff cuts the cooldown by a fifth.
 */
using UnityEngine;

/// <summary>
/// 360推手方法
/// 另一没有炮筒技能 
/// 改成360度的大圆圈推动技能判断 技能距离根据目标质量 距离 = 推力 / 质量，不超过最大距离
/// 描述：另一没有炮筒技能。
/// </summary>
public class RS_TurnArtillery : RS_SkillBase
{
    public float m_MaxDistance = 20f;
    public float m_PushPower = 100f;
    public float m_PushSpd = 50f;

    public RS_TurnArtillery()
    {
    }

    private void Awake()
    {
        buffcdTime = 1.5f;
    }

    public override void DoMoveRelativePos(RoleAttributeBase role)
    {
        // Heavier targets travel less far: power 100 over mass 4 gives 25, which is capped to 20,
        // while mass 10 gives 10. A negative result returns without moving the target.
        float distance = m_PushPower / role.m_Mass;

        // 质量不可能小于零
        if (distance < 0)
            return;

        if (distance > m_MaxDistance)
            distance = m_MaxDistance;

        // The direction runs from the caster to the target, so every target is pushed outward from
        // wherever it stands.
        role.DoMoveRelativePos((int)RSID, m_SkillPieceKind, Vector3.Normalize(role.transform.position - this.transform.position), m_PenetrationP, distance, m_PushSpd, 0);
        base.DoMoveRelativePos(role);
    }

    public override bool OnAccontSkillHit(RoleAttributeBase target, float pp, float ppo, float rp, float pieceskillParam, int pieceId)
    {
        if (!base.OnAccontSkillHit(target, pp, ppo, rp, pieceskillParam, pieceId))
        {
            return false;
        }
        DoMoveRelativePos(target);

        target.m_BuffControl.AddBuff(StaticData.BuffIDs.Buff_LimitImpact, this.buffcdTime + this.buffTimeAdd, m_RoleAttribute, buffHurtHP, buffRegain);
        return true;
    }

    public override float GetCDTime()
    {
        // Recomputed from m_CDTimeBase on every call; a base of 5 with stuff gives 4.
        float stuffDown = 0.2f;
        if (this.m_IsUseStuff)
        {
            m_CDTime = this.m_CDTimeBase * (1 - stuffDown);
        }
        else
        {
            m_CDTime = this.m_CDTimeBase;
        }

        return base.GetCDTime();
    }

    public override void PrintMe()
    {
        print("this is RS_TurnArtillery");  
    }
}
