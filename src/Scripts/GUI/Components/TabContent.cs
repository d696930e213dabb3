/*
 * Tracks which tab has this page open. The first Open calls OnTabEnable; switching to another tab
 * instead clears the old content and contentGrid without calling OnTabDisable. Close runs the
 * close hooks and OnTabDisable only when a tab is open, and hides the object only when asked.
 * OnInit runs once, on awake or on the first Open.
 */
using UnityEngine;

// TabBar 打开的内容页：切换标签时先关闭旧内容（清空 contentGrid）再打开
public abstract class TabContent : AbsNode
{
    public UIGrid contentGrid;
    private TabBar openTab;
    private bool hasInit;

    public abstract void OnInit();

    public abstract void OnBeforeCloseContent();

    public abstract void OnCloseContent();

    public abstract void OnTabEnable();

    public abstract void OnTabDisable();

    public abstract void OnOpenContent(TabBar tab);

    public override void OnAwake()
    {
        Init();
    }

    public override void OnEnableIt()
    {
    }

    public override void OnDisableIt()
    {
    }

    private void Init()
    {
        if (hasInit)
            return;
        hasInit = true;
        OnInit();
    }

    internal void Open(TabBar tab)
    {
        if (!gameObject.activeSelf)
            gameObject.SetActive(true);
        Init();
        if (openTab == null)
            OnTabEnable();
        else
            CloseContent();
        openTab = tab;
        OnOpenContent(tab);
    }

    internal void Close(bool hide)
    {
        if (openTab != null)
        {
            CloseContent();
            openTab = null;
            OnTabDisable();
        }
        if (hide && gameObject.activeSelf)
            gameObject.SetActive(false);
    }

    private void CloseContent()
    {
        OnBeforeCloseContent();
        ContentListHelper.ClearAll(contentGrid, true);
        OnCloseContent();
    }
}
