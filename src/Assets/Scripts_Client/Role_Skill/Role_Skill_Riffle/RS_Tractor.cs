/*
 * Fires a projectile skill that shakes the camera and scales the front sight for the local player
 * on each shot. Confirmed hits get Buff_SoulFighten for 3.5 seconds plus buffTimeAdd by default.
 */
using UnityEngine;

/// <summary>
///主控制器
/// </summary>
public class RS_Tractor : RS_SkillBase
{
    private CameraCon m_CameraCon;
    protected FirePiece[] m_FirePieceInsArray;
    private Vector3 CameraVibrationDirectionPos = Vector3.back;
    private Vector3 CameraVibrationDirectionRot = Vector3.right;
    public float VibrationRangePos = 0.1f;
    public float VibrationRangeRot = -1;
    public float VibrationSpeed = 1;
    public RS_Tractor()
    {
    }

    private void Awake()
    {
        m_RSID = StaticData.RoleSkills.RS_Tractor;
        buffcdTime = 3.5f;
    }

    public override void OnCreateFirePiece(Vector3 pos, Quaternion rot, int pieceID, int targetRoleID)
    {
        if (m_RoleAttribute.IsMine())
        { 
            ShootVibration();
            warGUIFrontSight.Instance.GetSightScale(0.3f);
        }

        base.OnCreateFirePiece(pos, rot, pieceID, targetRoleID);
    }

    void ShootVibration()
    {
        // Fetched from the main camera on every shot. Position shakes along the back axis and
        // rotation around the right axis, both at the same speed.
        m_CameraCon = Camera.mainCamera.GetComponent<CameraCon>();
        m_CameraCon.CameraVibrationPos(CameraVibrationDirectionPos, VibrationRangePos, VibrationSpeed);
        m_CameraCon.CameraVibrationRot(CameraVibrationDirectionRot, VibrationRangeRot, VibrationSpeed);
    }

    public override bool OnAccontSkillHit(RoleAttributeBase target, float pp, float ppo, float rp, float pieceskillParam, int pieceId)
    {
        if (!base.OnAccontSkillHit(target, pp, ppo, rp, pieceskillParam, pieceId))
        {
            return false;
        }
        // The extra buff value is m_StuffUp when the stuff option is on and 0 otherwise.
        float stuffUp = m_IsUseStuff ? m_StuffUp : 0;
        target.m_BuffControl.AddBuff(StaticData.BuffIDs.Buff_SoulFighten, this.buffcdTime + this.buffTimeAdd, m_RoleAttribute, buffHurtHP, buffRegain, stuffUp);
        return true;
    }

    public override void PrintMe()
    {
        print("this is RS_ShockWave");  
    }
}
