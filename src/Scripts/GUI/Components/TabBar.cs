/*
 * Makes sibling tab buttons act as one group. Selecting a tab closes whichever sibling was
 * selected, hides sibling contents that differ from its own, and opens its content. Every TabBar
 * joins a shared static list on awake, so ToTab can find a tab by its data. On enable, a pending
 * changeDefaultContent type decides which tab is selected; otherwise the first tab selects itself
 * if none is selected.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// 标签按钮：同一父节点下的标签为一组，点击时关闭组内其它标签并打开 content
public abstract class TabBar : UWindowNode
{
    public TabContent content;

    /// <summary>
    /// 下次打开标签组时，默认打开此类型内容的标签（如跳转到商城充值页）
    /// </summary>
    public static Type changeDefaultContent;

    /// <summary>
    /// Shared by all groups; destroyed entries compare equal to null in Unity and are pruned before
    /// each use.
    /// </summary>
    private static readonly List<TabBar> tabBars = new List<TabBar>();
    private bool selected;

    public abstract void OnAwakeTab();

    public abstract void OnCloseTab();

    public abstract object GetTabData();

    /// <summary>
    /// 切换到标签数据为 tabData 的已显示标签
    /// </summary>
    public static void ToTab(object tabData)
    {
        // tabData must be non-null, since Equals is called on it; the first active match wins.
        tabBars.RemoveAll(t => t == null);
        TabBar bar = tabBars.Find(t => t.gameObject.activeInHierarchy && tabData.Equals(t.GetTabData()));
        if (bar != null && !bar.selected)
            bar.Select();
    }

    public override void OnAwake()
    {
        tabBars.RemoveAll(t => t == null);
        tabBars.Add(this);
        UIEventListener.Get(gameObject).onClick += OnTabClick;
        OnAwakeTab();
    }

    public override void OnEnableIt()
    {
        List<TabBar> group = GetGroup();
        // Only the tab whose content matches clears the pending type, so its siblings skip the
        // default selection.
        if (changeDefaultContent != null && group.Exists(t => IsContentOf(t, changeDefaultContent)))
        {
            if (IsContentOf(this, changeDefaultContent))
            {
                changeDefaultContent = null;
                Select();
            }
        }
        else if (group[0] == this && !group.Exists(t => t.selected))
        {
            Select();
        }
    }

    public override void OnDisableIt()
    {
        if (!selected)
            return;
        selected = false;
        OnCloseTab();
        if (content)
            content.Close(false);
    }

    private void OnTabClick(GameObject obj)
    {
        if (!selected)
            Select();
    }

    private void Select()
    {
        foreach (TabBar t in GetGroup())
        {
            if (t == this)
                continue;
            if (t.selected)
            {
                t.selected = false;
                t.OnCloseTab();
            }
            // A content shared with this tab stays open, so Open can switch it in place.
            if (t.content && t.content != content)
                t.content.Close(true);
        }
        selected = true;
        if (content)
            content.Open(this);
    }

    private static bool IsContentOf(TabBar bar, Type type)
    {
        return bar.content && bar.content.GetType() == type;
    }

    // 同一父节点下显示中的标签，按节点顺序；第一个为默认标签
    private List<TabBar> GetGroup()
    {
        List<TabBar> group = new List<TabBar>();
        Transform parent = transform.parent;
        if (parent == null)
        {
            group.Add(this);
            return group;
        }
        for (int i = 0; i < parent.childCount; i++)
        {
            TabBar bar = parent.GetChild(i).GetComponent<TabBar>();
            if (bar && (bar == this || bar.gameObject.activeSelf))
                group.Add(bar);
        }
        return group;
    }
}
