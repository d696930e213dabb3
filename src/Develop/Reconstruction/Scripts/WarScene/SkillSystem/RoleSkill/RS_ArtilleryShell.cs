/*
 * Artillery-shell skill that sets its ID on Awake, ties its cooldown to the role's attack cooldown
 * and costs no MP. On each shot by the local role it scales the front sight, then the base class
 * creates the piece.
 */
using UnityEngine;

public class RS_ArtilleryShell : RS_SkillBase
{

	private CameraCon m_CameraCon;	
	private Vector3 CameraVibrationDirectionPos = Vector3.back;  //相机位置变化动作动作方向
	private Vector3 CameraVibrationDirectionRot = Vector3.right;//相机转动方向
	public float VibrationRangePos=0.3f;//位置震动范围
	public float VibrationRangeRot=-.5f;//转动震动范围
	public float VibrationSpeed=.02f;//震动速度
	
    private void Awake()
    {
        m_RSID = StaticData.RoleSkills.RS_ArtilleryShell;
    }

    public override float GetCDTime()
    {
        // Refreshed from the attack cooldown on every call rather than cached.
        m_CDTime = m_RoleAttribute.GetAttackCD();
        return base.GetCDTime();
    }

    public override void InitSkillMP(int mp)
    {
        m_ExpendMP = 0;
    }



    public override void OnCreateFirePiece(Vector3 pos, Quaternion rot, int pieceID, int targetRoleID)
    {
        // Sight scaling runs only for the local role, and it is skipped when the front-sight
        // instance is absent.
        if (m_RoleAttribute.IsMine() && warGUIFrontSight.Instance)
        {
            warGUIFrontSight.Instance.GetSightScale( 0.3f);
        }

        base.OnCreateFirePiece(pos, rot, pieceID, targetRoleID);
    }
	
	
	/// <summary>
	/// 开枪震动
	/// </summary>
	private void ShootVibration()
	{
		// Shakes the main camera with the position and rotation settings above; CameraCon is
		// looked up on each call.
		m_CameraCon = Camera.mainCamera.GetComponent<CameraCon>();
	

		m_CameraCon.CameraVibrationPos(CameraVibrationDirectionPos,VibrationRangePos,VibrationSpeed);
		m_CameraCon.CameraVibrationRot(CameraVibrationDirectionRot,VibrationRangeRot,VibrationSpeed);

		
		
	}
	
}
