/*
 * Charge skill that moves the caster forward once the skill cost has been paid. It puts
 * Buff_LimitImpact on accepted hit targets for 4 s plus buffTimeAdd. When RobotIsMine() is true,
 * the move follows the forward direction of the PlayerMesh child with a fixed 13.0. Otherwise it
 * follows this object's forward with m_Distance. A helper can apply camera motion blur with the
 * configured values.
 */
#pragma warning disable 114
using UnityEngine;

/// <summary>
/// RS_LimitImpact
/// </summary>
public class RS_LimitImpact : RS_SkillBase
{
    private CameraCon m_CameraCon;
    public float MotionBlurTime = 1.0f;
    public float MotionBlurAmount = 0.8f;
    public float CamreaDamping = 1000.0f;
    public float CamreaFov = 70f;
	public RS_LimitImpact()
	{
	}

	// Use this for initialization
    void Awake()
    {
        m_RSID = StaticData.RoleSkills.RS_LimitImpact;
        buffcdTime = 4.0f;
    }

    private void UseMotionBlurEffect()
    {
        // The camera controller is fetched on every call rather than cached.
        m_CameraCon = Camera.mainCamera.GetComponent("CameraCon") as CameraCon;
        m_CameraCon.CameraMotionBlur(MotionBlurTime, CamreaDamping, MotionBlurAmount, CamreaFov);
    }

    public override bool DoSkillExpend()
    {
        // The move happens only after the base expend succeeds. A failed expend returns false and
        // nothing moves.
        if (base.DoSkillExpend())
        {
            DoMoveRelativePos(m_RoleAttribute);
            return true;
        }
        return false;
    }

    public override void DoMoveRelativePos(RoleAttributeBase role)
    {
        if (m_RoleAttribute.RobotIsMine())
        {
            // Needs a child named PlayerMesh. If FindChild finds none, reading forward on its null
            // result throws.
            role.DoMoveRelativePos((int)RSID, m_SkillPieceKind, this.transform.FindChild("PlayerMesh").forward, m_PenetrationP, 13.0f, 30.0f, 0.0f);
        }
        else
        {
            role.DoMoveRelativePos((int)RSID, m_SkillPieceKind, this.transform.forward, m_PenetrationP, m_Distance, 30.0f, 0.0f);
        }
       base.DoMoveRelativePos(role);
    }

    public override bool OnAccontSkillHit(RoleAttributeBase target, float pp, float ppo, float rp, float skillParam, int pieceId)
    {
        if (!base.OnAccontSkillHit(target, pp, ppo, rp, skillParam, pieceId))
        {
            return false;
        }
        float stuffUp = m_IsUseStuff ? m_StuffUp : 0.0f;
        // For example, 4.0 + buffTimeAdd 1.0 gives a 5 s buff, with the caster as its source.
        target.m_BuffControl.AddBuff(StaticData.BuffIDs.Buff_LimitImpact, buffcdTime + buffTimeAdd, m_RoleAttribute, buffHurtHP, buffRegain);
        return true;
    } 
    
    public override void PrintMe()
    {
        print("this is RS_LimitImpact");
    }
}
