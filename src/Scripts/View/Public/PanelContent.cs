/*
 * Holds a content page's open flag. Enabling the object marks the page open unless canUseReActive
 * was cleared before activation, and the flag goes back to true afterwards. Closing is split in
 * two: CloseBeforePanel runs OnBeforeCloseContent, then ClosePanel runs OnCloseContent and clears
 * the flag. Both do nothing when the page is not open. OnInit runs only once.
 */
using UnityEngine;

// TabPanel 的内容页：由 TabPanel 初始化、打开、载入数据与关闭
public abstract class PanelContent : AbsNode
{
    public GameObject tab;                          // 所属标签，为空时是公用内容页
    public bool isSwitchTabClearPanelData = true;   // 切换标签时关闭并重新载入
    internal bool canUseReActive = true;            // 非 TabPanel 激活时视为打开
    private bool hasInit;
    private bool isOpen;

    public abstract void OnInit();

    public abstract void OnBeforeCloseContent();

    public abstract void OnCloseContent();

    public abstract void SetPanelData(TabPanel tab, PanelContent beforeContent);

    public virtual object GetPanelData()
    {
        return null;
    }

    public override void OnAwake()
    {
    }

    public override void OnEnableIt()
    {
        if (canUseReActive)
            PanelOpen();
        canUseReActive = true;
    }

    public override void OnDisableIt()
    {
    }

    public void PanelInit()
    {
        if (hasInit)
            return;
        hasInit = true;
        OnInit();
    }

    public bool HasTab(GameObject tabObj)
    {
        // A public page has no tab and so never matches.
        return tab != null && tab == tabObj;
    }

    public bool IsPublicPanel()
    {
        return tab == null;
    }

    public void PanelOpen()
    {
        isOpen = true;
    }

    public void CloseBeforePanel()
    {
        if (isOpen)
            OnBeforeCloseContent();
    }

    public void ClosePanel()
    {
        if (!isOpen)
            return;
        isOpen = false;
        OnCloseContent();
    }

    public void SetData(TabPanel tabPanel, PanelContent beforeContent)
    {
        SetPanelData(tabPanel, beforeContent);
    }
}
