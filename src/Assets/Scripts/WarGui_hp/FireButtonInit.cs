/*
 * Turns the fire button's press and release into fire start and stop on the local role's skill
 * control. Input comes either from NGUI's OnPress or from SetFireButtonActive on the single static
 * instance.
 */
using UnityEngine;

/// <summary>
/// 战斗界面的射击按钮: 按下/松开即本地角色开火/停火 (RoleSkillControl), 引导时可禁止射击
/// </summary>
public class FireButtonInit : MonoBehaviour
{
    static FireButtonInit inst;
    static bool s_CanFire = true;
    bool m_Pressed = false;

    void Awake()
    {
        inst = this;
    }

    void OnDestroy()
    {
        if (inst == this)
        {
            inst = null;
        }
    }

    //NGUI 按下按钮
    void OnPress(bool isPressed)
    {
        Press(isPressed);
    }

    /// <summary>
    /// 按住 (true) 或松开 (false) 射击按钮, 如自动瞄准到目标时开火
    /// </summary>
    public static void SetFireButtonActive(bool active)
    {
        if (inst)
        {
            inst.Press(active);
        }
    }

    public static void SetCanFire(bool canFire)
    {
        s_CanFire = canFire;
        if (!canFire)
        {
            SetFireButtonActive(false);
        }
    }

    void Press(bool down)
    {
        // Repeats of the current state are dropped, so start and stop calls stay paired. While
        // firing is disallowed, only a release gets through.
        if ((down && !s_CanFire) || down == m_Pressed)
        {
            return;
        }
        PlayerInPut input = PlayerInPut.Instance;
        if (!input || !input.m_RoleSkillControl)
        {
            return;
        }
        // The state is recorded only after the skill control is found, so a press made while no
        // role exists is tried again on the next call.
        m_Pressed = down;
        if (down)
        {
            input.m_RoleSkillControl.OnKeyFireLeftDown();
        }
        else
        {
            input.m_RoleSkillControl.OnKeyFireLeftUp();
        }
    }
}
