/*
 * Basic magic attack whose cooldown follows the role's attack cooldown and which costs no MP. On
 * firing, it scales the local player's crosshair when that GUI exists. It also keeps recoil
 * settings used to shake the main camera in both position and rotation.
 */
#pragma warning disable 114
using UnityEngine;

/// <summary>
/// RS_Magic
/// </summary>
public class RS_Magic : RS_SkillBase
{
    CameraCon m_CameraCon;
    [SerializeField]
    Vector3 CameraVibrationDirectionPos = Vector3.back;//后坐力的方向
    [SerializeField]
    Vector3 CameraVibrationDirectionRot = Vector3.right;//后坐力的方向
    [SerializeField]
    public float VibrationRangePos = 0.3f;//后坐力，决定了摄像机摄动距离大小
    [SerializeField]
    public float VibrationRangeRot = -0.5f;//后坐力，决定了摄像机摄动角度大小

    [SerializeField]
    public float VibrationSpeed = 0.02f;//后坐力回归原始位置时的速度大小
    

    public RS_Magic()
	{
	}
    
	// Use this for initialization
    void Awake()
    {
        
	}

    public override float GetCDTime()
    {
        // Read fresh on every call, so attack speed changes apply at once. RS_Frost, by contrast,
        // keeps its first value.
        m_CDTime = m_RoleAttribute.GetAttackCD();
        return base.GetCDTime();
    }
    
    public override void InitSkillMP(int mp)
    {
        m_ExpendMP = 0;
    }
   
	public override void OnCreateFirePiece(Vector3 pos,Quaternion rot,int pieceID, int targetRoleID)
    {
        // The crosshair instance is null-checked, so firing still works in scenes without that
        // GUI.
        if (m_RoleAttribute.IsMine() && warGUIFrontSight.Instance)
        {
            warGUIFrontSight.Instance.GetSightScale(0.3f);
        }
        base.OnCreateFirePiece(pos, rot, pieceID, targetRoleID);
	}
    
    /// <summary>
    /// 振动摄像头
    /// </summary>
    void ShootVibration()
    {
        // The controller is fetched from the main camera on every shake. Position and rotation
        // shakes share one return speed.
        m_CameraCon = Camera.mainCamera.GetComponent("CameraCon") as CameraCon;
        m_CameraCon.CameraVibrationPos(CameraVibrationDirectionPos, VibrationRangePos, VibrationSpeed);
        m_CameraCon.CameraVibrationRot(CameraVibrationDirectionRot, VibrationRangeRot, VibrationSpeed);
    }
}
