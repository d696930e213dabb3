/*
 * Watches Screen.height every frame. When the height changes, it stores the new height in the
 * shared static and, if a war map instance exists, rescales that map to the new height.
 */
using UnityEngine;

/// <summary>
/// 检查屏幕大小的改变(全屏/窗口切换): 记下改变后的屏幕高度, 并按它缩放小地图
/// </summary>
public class FullScreenCheck : MonoBehaviour
{
    public static int changeScreenHeight = 0;//最近一次改变后的屏幕高度, 没改变过为 0

    private int m_LastHeight;

    void Start()
    {
        // Seeding with the starting height keeps the first Update from counting as a change.
        m_LastHeight = Screen.height;
    }

    void Update()
    {
        if (Screen.height != m_LastHeight)
        {
            m_LastHeight = Screen.height;
            changeScreenHeight = m_LastHeight;
            if (warGUIMap.Instance)
            {
                warGUIMap.Instance.scalePanel(changeScreenHeight);
            }
        }
    }
}
