/*
 * Keeps at most one floating panel recorded as open over the game, in the static m_showPanel, so
 * opening one hides the panel recorded before it. A panel opens through the instance PanelVisible
 * only while the static m_flotSwidth flag is set, and closing relocks the cursor even when the
 * flag is off. Subclasses react through the ShowPanel and HidePanel hooks.
 */
using UnityEngine;
using static StaticData;

public class warGUIFloat : warGUI
{
    protected warGUIFloat m_visiblePanel = null;
    protected static warGUIFloat m_showPanel = null;
    public bool m_selfSwitch = true;

    public static bool m_flotSwidth = false;
    /// <summary>
    /// Hides whichever panel is recorded as open and clears the record; does nothing when none is
    /// recorded.
    /// </summary>
    public static void PanelVisible()
    {
        if (m_showPanel != null)
        {
            warGUI.showGameObj(m_showPanel.gameObject, false);
            m_showPanel = null;
        }
    }
    //确认主菜单能否显示出来
    public static bool HaveFlotPanel()
    {
        // Returns true when no floating panel is recorded as open.
        if (m_showPanel == null)
            return true;
        return false;
    }

    public virtual void PanelVisible(bool showControl)
    {
        if (showControl)
        {
            if (m_flotSwidth)
            {
                if (m_showPanel != null)
                {
                    warGUI.showGameObj(m_showPanel.gameObject, false);
                    // The previous panel's HidePanel hook runs before this panel is shown, so
                    // polling started by the old panel stops first.
                    m_showPanel.GetComponent<warGUIFloat>().HidePanel();
                }
   

                warGUIFrontSight.showSight(false);
                warGUI.showGameObj(this.gameObject, true);
                this.ShowPanel();
                m_showPanel = this;
            }
            
        }
        else {
            EscPanel.LockCursor(true);
            if (m_flotSwidth)
            {
                warGUI.showGameObj(this.gameObject, false);
                warGUIFrontSight.showSight(true);
                this.HidePanel();
                m_showPanel = null;
            }
        }
    }

    public virtual void ShowPanel()
    {

    }
    public virtual void HidePanel()
    {

    }
    //停止角色移动
    protected void stopRole()
    {
        // If the local player has no role, nothing is stopped and the fire button keeps its state.
        RoleAttributeBase role = SpawnPlayerInGroup.Instance.GetRole(SpawnPlayerInGroup.Instance.GetLocalPlayer());
        if (role)
        {
            role.m_Locomotion.StopControl();
            FireButtonInit.SetFireButtonActive(false);
        }

    }
}
