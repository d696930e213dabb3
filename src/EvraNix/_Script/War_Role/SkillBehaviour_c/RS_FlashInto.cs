/*
 * Dash skill that moves a role along this object's forward direction and drives the main camera's
 * motion blur for the local player. Firing a piece applies blur with the configured damping and
 * field of view. Half a second after each move, a second blur call uses fixed damping 1000 and FOV
 * 40. With stuff, the cooldown drops by 20%.
 */
#pragma warning disable 114
using UnityEngine;

/// <summary>
/// RS_FlashInto
/// </summary>
public class RS_FlashInto : RS_SkillBase
{
    private CameraCon m_CameraCon;
    public float MotionBlurTime = 1.0f;
    public float MotionBlurAmount = 0.8f;
    public float CamreaDamping = 1000.0f;
    public float CamreaFov = 40f;

    public RS_FlashInto()
	{
	}
	// Use this for initialization
	void Awake()
	{
        m_RSID = StaticData.RoleSkills.RS_FlashInto;
        // The camera controller is looked up once here. Both camera effect methods rely on it, so
        // the main camera must carry CameraCon before this skill wakes.
        m_CameraCon = Camera.mainCamera.GetComponent("CameraCon") as CameraCon;
	}

    public override void DoMoveRelativePos(RoleAttributeBase role)
    {
       role.DoMoveRelativePos((int)RSID, m_SkillPieceKind, transform.forward, m_PenetrationP, 13.0f, 0.0f, 0.0f);
        // Several moves can queue several calls. The first one to run cancels the rest, so only
        // one late blur happens per burst.
        Invoke("UnUseCameraEffect", 0.5f);
       base.DoMoveRelativePos(role);
    }

    void UnUseCameraEffect()
    {
        CancelInvoke("UnUseCameraEffect");
        m_CameraCon.CameraMotionBlur(MotionBlurTime, 1000.0f, MotionBlurAmount, 40.0f);
    }

    public override bool OnAccontSkillHit(RoleAttributeBase target, float pp, float ppo, float rp, float skillParam, int pieceId)
    {
        if (!base.OnAccontSkillHit(target, pp, ppo, rp, skillParam, pieceId))
        {
            return false;
        }
        // The moved role is the hit target, not the caster.
        DoMoveRelativePos(target);
        return true;
    }

    public override float GetCDTime()
    {
        float stuffDownRate = 0.2f;
        if (m_IsUseStuff)
        {
            // For example, a 10 s base with stuff gives 10 * (1 - 0.2) = 8 s. m_CDTime is
            // rewritten on every call.
            m_CDTime = m_CDTimeBase * (1.0f - stuffDownRate);
        }
        else
        {
            m_CDTime = m_CDTimeBase;
        }
        return base.GetCDTime();
    }

    public override void OnCreateFirePiece(Vector3 pos, Quaternion rot, int pieceID, int targetRoleID)
    {
        // Camera effects only run on the local player's client.
        if (m_RoleAttribute.IsMine())
        {
            UseCameraEffect();
        }
        base.OnCreateFirePiece(pos, rot, pieceID, targetRoleID);
    }

    void UseCameraEffect()
    {
        m_CameraCon.CameraMotionBlur(MotionBlurTime, CamreaDamping, MotionBlurAmount, CamreaFov);
    }
    
    public override void PrintMe()
	{
        MonoBehaviour.print("this is RS_FlashInfo");
	}
}
