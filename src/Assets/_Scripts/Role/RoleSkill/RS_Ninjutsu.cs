/*
 * A skill that costs no MP. On each hit that the base class accepts, it pushes the target straight
 * away from the caster. The push distance shrinks as the target's mass grows and is capped at
 * m_MaxDistance.
 */
using System;
using UnityEngine;

public class RS_Ninjutsu : RS_SkillBase
{

    public float m_MaxDistance = 20;

    public float m_PushPower = 100;
    public float m_PushSpd = 50;
    #region Sub Class


    #endregion

    #region Unitypackage get comp


    #endregion

    #region Life cycle

    void Awake()
    {
    }


    #endregion



    public override void InitSkillMP(int mp)
    {
        m_ExpendMP = 0;
    }

    public override bool OnAccontSkillHit(RoleAttributeBase target, float pp, float ppo,
                                          float rp, float skillParam, int pieceId)
    {
        // onMessage
        if (!base.OnAccontSkillHit(target, pp, ppo, rp, skillParam, pieceId))
            return false;

        DoMoveRelativePos(target);

        return true;
    }

    public override void DoMoveRelativePos(RoleAttributeBase role)
    {
        // The distance is power divided by mass. With the defaults, a mass of 10 gives 10 and a
        // mass of 2 gives 50, which the cap cuts to 20. A mass of zero gives infinity, which the
        // cap also reduces. A negative mass makes the distance negative, and then there is no
        // push.
        float dis = m_PushPower / role.m_Mass;
        if (dis < 0)
            return;
        if (dis > m_MaxDistance)
        {
            dis = m_MaxDistance;
        }

        // The direction runs from the caster to the target, so the target is driven away.
        // m_PushSpd sets the travel speed.
        role.DoMoveRelativePos(
           (int)RSID,
          m_SkillPieceKind,
          Vector3.Normalize(role.transform.position - this.transform.position),
          m_PenetrationP,
          dis,
          m_PushSpd, 0);
        base.DoMoveRelativePos(role);
    }
    public override void PrintMe()
    {
        print("this is RS_ArrowShoot");
    }
}
