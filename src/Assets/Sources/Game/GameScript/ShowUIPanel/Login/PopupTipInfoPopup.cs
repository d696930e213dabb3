/*
 * Displays popup tips for one level chosen in the inspector. A coroutine polls PopupTipInfoMsg
 * every 0.1 seconds and, while isRun is false, takes the next message. USER tips fade the panels
 * in on msgTxt, hold, then fade out. SYSTEM messages scroll across a label with iTween, and
 * SystemMsgTweenOver fetches and scrolls the next one until none remains. At SYSTEM level the
 * popup shows msgTxtMain in the lobby and msgTxt elsewhere, and resets the label it hides on each
 * switch.
 */
using UnityEngine;
using System.Collections;
using StoneAge;

/// <summary>
/// 提示信息
/// </summary>
public class PopupTipInfoPopup : MonoBehaviour
{
    /// <summary>
    /// 层级类型，SYSTEM系统消息只在Main与LobbyPanel中显示，USER为UI层UILabel使用
    /// </summary>
    public enum INFO_LVL
    {
        SYSTEM,
        USER
    }
    /// <summary>
    /// 系统消息继续父节点消息进行调换
    /// </summary>
    public UILabel msgTxtMain;
    public UILabel msgTxt;
    public INFO_LVL infoLvl;
    public UIPanel[] panel;
    private bool isRun;
    private Vector3 systemLabelPos = Vector3.zero;
    private Vector3 systemMainLabelPos = Vector3.zero;
    private Vector3 systemLabelParentPos = Vector3.zero;
    private Vector3 systemMainLabelParentPos = Vector3.zero;

    private void Awake()
    {
        foreach (var p in panel)
        {
            p.alpha = 0;
        }
        if (infoLvl == INFO_LVL.SYSTEM)
        {
            // Resting local positions are saved so scrolled labels can be put back when a scroll
            // ends or the lobby state changes.
            systemLabelPos = msgTxt.cachedTransform.localPosition;
            systemLabelParentPos = msgTxt.cachedTransform.parent.transform.localPosition;
            if (msgTxtMain)
            {
                systemMainLabelPos = msgTxtMain.cachedTransform.localPosition;
                systemMainLabelParentPos = msgTxtMain.cachedTransform.parent.transform.localPosition;
            }
        }
    }

    void Start()
    {
        StartCoroutine(CheckInfo());
    }

    void OnDestroy()
    {
        if (infoLvl == INFO_LVL.USER)
        {
            // Leaving a USER popup discards pending tips and rearms system messages.
            PopupTipInfoMsg.Clear();
        }
    }

    /// <summary>
    /// 发送检测消息
    /// </summary>
    /// <returns></returns>
    IEnumerator CheckInfo()
    {
        while (true)
        {
            //当系统消息与战斗消息使用公共UI时的控制逻辑
            if (infoLvl == INFO_LVL.SYSTEM)
            {
                if (LoadLinkModel.isCurrentPanel(LoadLinkModel.LOAD_MODEL.LOBBY))
                {
                    // Entering the lobby stops any scroll on msgTxt, restores its positions and
                    // clears isRun and the stopped flags, so the interrupted message can be picked
                    // again for msgTxtMain.
                    if (msgTxt.gameObject.activeSelf)
                    {
                        msgTxt.gameObject.SetActive(false);
                        iTween.Stop(msgTxt.gameObject);
                        systemLabelPos.x = 0;
                        msgTxt.cachedTransform.localPosition = systemLabelPos;
                        msgTxt.cachedTransform.parent.transform.localPosition = systemLabelParentPos;
                        isRun = false;
                        PopupTipInfoMsg.ResetSystemInfoStopTime();
                    }
                    if (!msgTxtMain.gameObject.activeSelf)
                    {
                        msgTxtMain.gameObject.SetActive(true);
                    }
                }
                else
                {
                    if (msgTxtMain && msgTxtMain.gameObject.activeSelf)
                    {
                        msgTxtMain.gameObject.SetActive(false);
                        iTween.Stop(msgTxtMain.gameObject);
                        systemMainLabelPos.x = 0;
                        msgTxtMain.cachedTransform.localPosition = systemMainLabelPos;
                        msgTxtMain.cachedTransform.parent.transform.localPosition = systemMainLabelParentPos;
                        isRun = false;
                        PopupTipInfoMsg.ResetSystemInfoStopTime();
                    }
                    if (!msgTxt.gameObject.activeSelf)
                    {
                        msgTxt.gameObject.SetActive(true);
                    }
                }
            }
            // isRun is set before a display coroutine starts and cleared when that display chain
            // ends or the lobby state switches, so one message runs at a time.
            if (!isRun)
            {
                PopupMsg msg = PopupTipInfoMsg.GetMsg(UserDataHelper.GetPrivateUserData(), infoLvl);
                if (msg != null)
                {
                    isRun = true;
                    if (infoLvl == INFO_LVL.USER)
                    {
                        PopupTipInfoMsg.SetFilterMsg(msg.data);
                        StartCoroutine(StartShowPanel(msg));
                    }
                    else
                    {
                        StartCoroutine(StartShowPanelSystem(msg));
                    }
                }
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// 播放消息
    /// </summary>
    /// <param name="msg"></param>
    /// <returns></returns>
    IEnumerator StartShowPanel(PopupMsg msg)
    {
        // The stored text is treated as a GameTip key and replaced by its tip before substitution.
        msg.data = GameTip.GetTip(msg.data);
        if (msg.replaceFormat.Length > 0)
        {
            string[] format = StringUtil.Split(msg.replaceFormat, ',');
            string[] str = StringUtil.Split(msg.replaceStr, ',');
            // Placeholders pair with replaceStr entries by position, and the entries are also
            // looked up as tips; e.g. format "$1,$2" with str "a,b" puts the tip for a in place of
            // $1 and the tip for b in place of $2.
            for (int i = 0; i < format.Length; i++)
            {
                //对替换字符串进行解析
                msg.data = msg.data.Replace(format[i], GameTip.GetTip(str[i]));
            }
        }
        msgTxt.text = msg.data;
        Tween(1);
        // The text stays up for showTime plus 0.5 seconds from the start of the 0.6 second
        // fade-in; the following 0.6 second wait matches the fade-out before the next tip may
        // start.
        yield return new WaitForSeconds(msg.showTime + 0.5f);
        Tween(0);
        yield return new WaitForSeconds(0.6f);
        isRun = false;
        PopupTipInfoMsg.SetFilterMsg(string.Empty);
    }

    /// <summary>
    /// 播放系统消息
    /// </summary>
    /// <param name="msg"></param>
    /// <returns></returns>
    IEnumerator StartShowPanelSystem(PopupMsg msg)
    {
        // A null message ends the scroll chain, fades the panels out and lets polling fetch again.
        if (msg == null)
        {
            Tween(0);
            isRun = false;
            yield break;
        }
        Tween(1);
        UILabel label = msgTxt;
        Vector3 postion = systemLabelPos;
        if (LoadLinkModel.isCurrentPanel(LoadLinkModel.LOAD_MODEL.LOBBY))
        {
            // In the lobby the text is also passed to ChatPanel.FlushSystemMsg and shown on
            // msgTxtMain.
            ChatPanel.FlushSystemMsg(msg.data);
            label = msgTxtMain;
            postion = systemMainLabelPos;
        }
        label.text = msg.data;
        float size = label.font.CalculatePrintedSize(label.text, label.supportEncoding, label.symbolStyle).x * label.transform.localScale.x;
        // The target x lies past the left edge by the text width plus 30, measured from the
        // parent's offset; e.g. parent x 200 and text 300 wide give -400-300-30 = -730.
        postion.x = -label.cachedTransform.parent.transform.localPosition.x * 2 - size - 30;
        // The label moves at a fixed 120 units per second after a half-second delay, so longer
        // text scrolls longer, and the completion callback receives the message.
        iTween.MoveTo(label.cachedTransform.gameObject, iTween.Hash(
            "position", postion,
            "x", -5,
            "speed", 120F,
            "delay", 0.5F,
            "EaseType", iTween.EaseType.linear,
            "isLocal", true,
            "oncomplete", "SystemMsgTweenOver",
            "oncompletetarget", gameObject,
            "oncompleteparams", msg));
    }

    private void Tween(float alpha)
    {
        foreach (var p in panel)
        {
            TweenAlpha.Begin(p.gameObject, 0.6f, alpha);
        }
    }

    void SystemMsgTweenOver(PopupMsg showMsg)
    {
        if (LoadLinkModel.isCurrentPanel(LoadLinkModel.LOAD_MODEL.LOBBY))
        {
            systemMainLabelPos.x = 0;
            msgTxtMain.cachedTransform.localPosition = systemMainLabelPos;
        }
        else
        {
            systemLabelPos.x = 0;
            msgTxt.cachedTransform.localPosition = systemLabelPos;
        }
        // Clearing stopTime restamps the time, so this message waits a full showTime before it can
        // be picked again, while the next eligible message starts at once.
        showMsg.SetStopTime(false);
        StartCoroutine(StartShowPanelSystem(PopupTipInfoMsg.GetMsg(UserDataHelper.GetPrivateUserData(), infoLvl)));
    }
}
