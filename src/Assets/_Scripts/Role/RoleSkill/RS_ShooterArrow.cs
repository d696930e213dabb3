/*
 * A basic attack skill that costs no MP. Its cooldown is read from the caster's attack cooldown
 * every time it is requested. It also has a coroutine that keeps re-sending the right fire key
 * while the fire button stays held. A helper shakes the main camera's position and rotation using
 * the public vibration settings.
 */
using UnityEngine;
using System.Collections;

public class RS_ShooterArrow : RS_SkillBase
{
    CameraCon m_CameraCon;

    /// <summary>
    /// The position shake runs along the back axis and the rotation shake along the right axis.
    /// </summary>
    Vector3 CameraVibrationDirectionPos = Vector3.back;
    Vector3 CameraVibrationDirectionRot = Vector3.right;

    public float VibrationRangePos = 0.1f;
    public float VibrationRangeRot = -1;
    public float VibrationSpeed = 1;

    #region Sub Class


    #endregion

    #region Unitypackage get comp


    #endregion

    #region Life cycle

    void Awake()
    {

    }
    public override void OnStartIncant(float nTime, int targetRoleID)
    {
        base.OnStartIncant(nTime, targetRoleID);

    }
    /// <summary>
    /// Re-sends the key press once per frame while m_FireDown stays true, and ends on the first
    /// frame it is false.
    /// </summary>
    IEnumerator CheckFireDown()
    {
        while (m_SkillControl.m_FireDown)
        {
            m_SkillControl.OnKeyFireRightDown(true);
            yield return null;
        }

    }
    public override float GetCDTime()
    {
        // m_CDTime is refreshed before the base reads it, so a change in attack cooldown takes
        // effect at once.
        m_CDTime = m_RoleAttribute.GetAttackCD();
        return base.GetCDTime();
    }
    public override void InitSkillMP(int mp)
    {
        m_ExpendMP = 0;
    }

    void ShootVibration()
    {
        //震动
        m_CameraCon = (CameraCon)Camera.mainCamera.GetComponent<CameraCon>();

        m_CameraCon.CameraVibrationPos(CameraVibrationDirectionPos, VibrationRangePos, VibrationSpeed);
        m_CameraCon.CameraVibrationRot(CameraVibrationDirectionRot, VibrationRangeRot, VibrationSpeed);

    }

    #endregion


    public override void PrintMe()
    {
        print("this is RS_ShooterArrow");
    }

}
