/*
 * Shows the battle panel groups chosen by a ControlState bit mask, and hides all of them at once.
 * Show only turns groups on, so a smaller set needs Hide first. Both methods use one array of
 * groups whose order matches the bit order.
 */
using UnityEngine;

/// <summary>
/// 新手引导中分步显示的战斗界面: 每个状态一组界面, Show 按位打开, Hide 全部关闭
/// </summary>
public class warGUIControl : MonoBehaviour
{
    public enum ControlState
    {
        HEADICONNFO = 1,    //角色头像
        FIRE = 2,           //射击按钮
        SKILLBUTTON = 4,    //技能按钮
        TOPINFO = 8,        //分数及时间
        ALL = HEADICONNFO | FIRE | SKILLBUTTON | TOPINFO,
    }

    public GameObject[] m_HeadIconPanels;
    public GameObject[] m_FirePanels;
    public GameObject[] m_SkillButtonPanels;
    public GameObject[] m_TopInfoPanels;

    public void Show(int state)
    {
        GameObject[][] groups = GetGroups();
        for (int i = 0; i < groups.Length; ++i)
        {
            // Bit i selects group i. For example, state 5 (HEADICONNFO | SKILLBUTTON) turns on the
            // head icon and skill button panels; groups that are not selected are left as they
            // are.
            if ((state & (1 << i)) != 0)
            {
                SetActive(groups[i], true);
            }
        }
    }

    public void Hide()
    {
        foreach (GameObject[] group in GetGroups())
        {
            SetActive(group, false);
        }
    }

    //顺序与 ControlState 的位一致
    private GameObject[][] GetGroups()
    {
        return new GameObject[][] { m_HeadIconPanels, m_FirePanels, m_SkillButtonPanels, m_TopInfoPanels };
    }

    private void SetActive(GameObject[] panels, bool show)
    {
        if (panels == null)
        {
            // Unassigned arrays are skipped.
            return;
        }
        foreach (GameObject go in panels)
        {
            warGUI.showGameObj(go, show);
        }
    }
}
