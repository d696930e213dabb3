/*
 * Makes the caster dash forward: once the base class accepts the skill's cost, the caster is moved
 * relative to its facing.
 */
using UnityEngine;

/// <summary>
/// 穿插术
/// 枕头技艺：水平向前移动；作用目标后方的友方，并Buff_Acceleration t秒
/// 玩家瞬间移动一定距离，可穿透，，战斗中后方友军提升移速（来自另一个建议技能）
/// 描述：玩家瞬间移动一定距离，可穿透，并获得buff提升自身移速，战斗中后方友军提升移速（来自另一个建议技能）。
/// </summary>
public class RS_TimeRoam : RS_SkillBase
{
    private CameraCon m_CameraCon;//摄像机跟随人物根物体，用来做动画效果
    public float MotionBlurTime = 1.0f;
    public float MotionBlurAmount = 0.8f;
    public float CamreaDamping = 1000f;
    public float CamreaFov = 70f;

    public RS_TimeRoam()
    {
    }

    private void Awake()
    {
    }

    public override bool DoSkillExpend()
    {
        if (base.DoSkillExpend())
        {
            DoMoveRelativePos(m_RoleAttribute);
            return true;
        }

        return false;
    }

    /// <summary>
    /// For a RobotIsMine role the dash follows the PlayerMesh child's forward with a fixed distance
    /// of 13. Otherwise it follows this transform's forward with m_Distance. Both use speed 30
    /// before the base class adds its own handling.
    /// </summary>
    public override void DoMoveRelativePos(RoleAttributeBase role)
    {
        if (m_RoleAttribute.RobotIsMine())
        {
            role.DoMoveRelativePos((int)RSID, m_SkillPieceKind, transform.FindChild("PlayerMesh").forward, m_PenetrationP, 13, 30, 0);
        }
        else
        {
            role.DoMoveRelativePos((int)RSID, m_SkillPieceKind, transform.forward, m_PenetrationP, m_Distance, 30, 0);
        }

        base.DoMoveRelativePos(role);
    }

    public override void PrintMe()
    {
        print("this is RS_TimeRoam");
    }
}
