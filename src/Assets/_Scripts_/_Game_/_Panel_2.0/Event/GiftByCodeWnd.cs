/*
 * Tab for redeeming a gift code. Clicking the button checks the length of the typed code and
 * either sends it to the server or shows a tip when the length is out of range. Selecting the
 * input hides the tip again.
 */
using UnityEngine;
using System;
using JALMENO.RPC;

public class GiftByCodeWnd : TabContent
{

    public GameObject btn;
    public UIInput cdKeyInput;
    public GameObject tips;
    public override void OnInit()
    {
        UIEventListener.Get(btn.gameObject).onClick = this.OnClickBtn;
    }
    public override void OnBeforeCloseContent()
    {
    }
    public override void OnCloseContent(){ }
    public override void OnTabEnable()
    {

    }
    public override void OnTabDisable(){ }
    public override void OnOpenContent(TabBar tab)
    {
    }

    public override Enum GetTargetMark()
    {
        return null;
    }

    public override void OnAwake() { }
    public override void OnEnableIt() { }
    public override void OnDisableIt() { }

    /// <summary>
    /// 点击按钮事件
    /// </summary>
    /// <param name="go"></param>
    void OnClickBtn(GameObject go)
    {
        
        // Accepts 1 to 24 characters; an empty code or a 25-character one shows the tip without
        // sending anything.
        if (cdKeyInput.text.Length <= 0 || cdKeyInput.text.Length > 24)
        {
            tips.SetActive(true);
            return;
        }
        EventsAction.GetGiftByCode(cdKeyInput.text);
    }

    /// <summary>
    /// Toggles this object's active state.
    /// </summary>
    void OnClickOpen(GameObject go)
    {
        if (base.gameObject.activeSelf)
        {
            base.gameObject.SetActive(false);
        }
        else
        {
            base.gameObject.SetActive(true);
        }
    }

    void OnFocusChange(bool isSelect)
    {
        if (isSelect)
            tips.SetActive(false);
    }
}
