/*
 * Exposes guide-step actions that reveal parts of the battle interface one at a time. Each action
 * forwards to the warGUIControl panel, and some also call singleton GUI components. Every Show and
 * Hide call dereferences warGuiControl, so Start must have resolved it before any step runs.
 */
using UnityEngine;

public class GuideGUIControl : MonoBehaviour
{
    public warGUIControl warGuiControl;
    void Start()
    {
        // When no warGUIControl was assigned in the inspector, the one on the same GameObject is
        // used; if there is none there either, the field stays null.
        if (!warGuiControl)
        {
            warGuiControl = this.gameObject.GetComponent<warGUIControl>();
        }
    }

    /// <summary>
    /// 显示角色头像
    /// </summary>
    public void ShowHeadIcon()
    {
        warGuiControl.Show((int)warGUIControl.ControlState.HEADICONNFO);
    }
    /// <summary>
    /// 显示射击按钮
    /// </summary>
    public void ShowFireButton()
    {
        warGUIStarting.Instance.ShowGuideNormal();
        // Showing the fire button also switches the front sight to the Sight type and re-enables
        // firing, so a guide that called SetCannotFire earlier gets a working button back.
        warGuiControl.Show((int)warGUIControl.ControlState.FIRE);
        warGUIFrontSight.Instance.SetSightType(warGUIFrontSight.SightType.Sight);
        SetCanFire();
    }
    /// <summary>
    /// 射击按钮设置为不能射击
    /// </summary>
    public void SetCannotFire()
    {
        FireButtonInit.SetCanFire(false);
    }
    /// <summary>
    /// 设置射击按钮为可射击
    /// </summary>
    public void SetCanFire()
    {
        FireButtonInit.SetCanFire(true);
    }
    /// <summary>
    /// 显示技能按钮
    /// </summary>
    public void ShowSkillButtons()
    {
        warGUIStarting.Instance.ShowGuideNormal();
        warGuiControl.Show((int)warGUIControl.ControlState.SKILLBUTTON);
    }
    /// <summary>
    /// 隐藏界面
    /// </summary>
    public void HidePanels()
    {
        warGuiControl.Hide();
    }
    /// <summary>
    /// 显示界面中分数及时间等
    /// </summary>
    public void ShowSlaughterTopInfo()
    {
        warGUIStarting.Instance.ShowPVPNormal(GameValueDefine.PVP_MODE.SLAUGHTER);
        warGuiControl.Show((int)warGUIControl.ControlState.ALL);
        // The score display is seeded with the fixed arguments 0 and 3 rather than with live match
        // values.
        warGUIPvpTc.Instance.scoreRefresh(0, 3);
    }

    public void CountdownPanel()
    {
        warGUIcentre.Instance.GuideTime(3);
    }
}
