/*
 * Fills the PVE result screen's achievement icons in order. Awake registers the instance and hides
 * every icon. SetData gives each new achievement id the next unused icon and reuses that same icon
 * when the id comes again.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// PVE结算的成就栏: 获得的成就依次填入成就格, 同一成就只占一格
/// </summary>
public class warGuiPveAchievementControl : MonoBehaviour
{
    private static warGuiPveAchievementControl inst;
    public warGUIAchievementIcon[] m_Icons = new warGUIAchievementIcon[0];

    private Dictionary<int, warGUIAchievementIcon> m_Shown = new Dictionary<int, warGUIAchievementIcon>();

    public static warGuiPveAchievementControl Instance
    {
        get { return inst; }
    }

    void Awake()
    {
        // Whichever instance ran Awake last is the one returned by Instance.
        inst = this;
        foreach (warGUIAchievementIcon icon in m_Icons)
        {
            warGUI.showGameObj(icon.gameObject, false);
        }
    }

    public void SetData(AchievementItem item)
    {
        warGUIAchievementIcon icon;
        if (!m_Shown.TryGetValue(item.id, out icon))
        {
            // Once all icons are taken, a new id is logged and dropped. Ids already shown can
            // still be updated.
            if (m_Shown.Count >= m_Icons.Length)
            {
                Debug.LogWarning("There is no more achievement icon for " + item.id);
                return;
            }
            // The number of shown ids is the next free slot, because entries are only ever added.
            icon = m_Icons[m_Shown.Count];
            m_Shown.Add(item.id, icon);
        }
        warGUI.showGameObj(icon.gameObject, true);
        icon.PveSetData(item);
    }
}
