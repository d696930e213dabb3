/*
 * The first-login nickname entry. The player types a name or asks for a random one, and the
 * server's answer arrives through the static SetStatus, which reaches the live window through
 * inst. On acceptance, the hero reward effect plays and then the guide panel opens. On rejection,
 * a tip shows, the random button animates, and four seconds later a one-time hint may appear.
 */
using System;
using System.Collections.Generic;
using Config;
using GameProtocol;
using JALMENO.RPC;
using UnityEngine;

public class SetUserNick : MonoBehaviour
{
    public UIInput nickInput;

    public UILabel nickTip;


    public GameObject tipObj;

    public GameObject okBtn;

    public GameObject randomNameBtn;

    private string randomNick = string.Empty;

    public int guideMapId = 2;

    private string[] tips;

    private static SetUserNick inst;

    private bool showRandomNick;

    private bool needWarn;

    void Awake()
    {
        inst = this;
        tipObj.SetActive(false);
        // The tip label's design-time text holds '|'-separated messages: index 0 is shown when the
        // server rejects a name, and index 1 for disallowed characters.
        tips = StringUtil.Split(nickTip.text, '|', true);
        UIEventListener.Get(okBtn).onClick = OnOkClick;
        randomNameBtn.animation.Stop();
        inst.randomNameBtn.transform.localScale = Vector3.one;
        UIEventListener.Get(randomNameBtn).onClick = OnRandomNameClick;
    }

    void OnRandomNameClick(GameObject go)
    {
        inst.randomNameBtn.animation.Stop();
        inst.randomNameBtn.transform.localScale = Vector3.one;
        showRandomNick = true;
        // An empty nick asks the server for a random name when none is cached or the cached one is
        // already in the box. Otherwise the cached name is shown locally through SetStatus.
        if (string.IsNullOrEmpty(randomNick) || randomNick.Equals(nickInput.text))
        {
            PersonAction.SendSetNick(string.Empty);
        }
        else
        {
            SetStatus(true, randomNick);
        }
    }

    void OnOkClick(GameObject obj)
    {
        // Empty names and names over 7 characters are ignored without any message; OnFocusChange
        // trims the long case.
        if (nickInput.text.Length == 0 || nickInput.text.Length > 7)
        {
            return;
        }
        if (!StringUtil.IsNormalPunctuation(nickInput.text) || !StringUtil.IsNormalUTF8Char(nickInput.text))
        {
            inst.tipObj.SetActive(true);
            inst.nickTip.text = inst.tips[1];
            randomNameBtn.animation.Play();
            // GetName shows the TIP_NAME hint only on its first run, because needWarn stays true
            // afterwards.
            Invoke("GetName", 4);
            return;
        }
        Dictionary<String, System.Object> dict = new Dictionary<String, System.Object>();
        dict.Add("channelId", "1");
        LogData.LogEvent(GameTip.GetTip("TD_GUIDE_NAME"), dict);
        PersonAction.SendSetNick(nickInput.text);
    }

    void GetName()
    {
        CancelInvoke("GetName");
        if (!needWarn)
        {
            needWarn = true;
            inst.tipObj.SetActive(true);
            nickTip.text = GameTip.GetTip("TIP_NAME");
        }
    }

    void OnFocusChange(bool isSelect)
    {
        // Leaving the field with more than 7 characters shows the limit tip and keeps the first 7
        // characters. For example, a 9-character entry becomes its first 7.
        if (!isSelect && nickInput.text.Length > 7)
        {
            nickTip.text = GameTip.GetTip("INPUT_TOO_LONG").Replace("%s", "7");
            inst.tipObj.SetActive(true);
            nickInput.textMobile = nickInput.text.Substring(0, 7);
        }
    }

    /// <summary>
    /// With error true, the server has returned a nick rather than accepting the name. If the
    /// player asked for a random name it fills the box; otherwise the rejection tip and the delayed
    /// hint run. Either way the nick is cached as the next random name and input is re-enabled.
    /// With error false, the nick is accepted, stored in user data and broadcast, and the reward
    /// step begins.
    /// </summary>
    public static void SetStatus(bool error, string nick)
    {
        if (error)
        {
            //随机到不同名字
            if (inst.showRandomNick)
            {
                inst.nickInput.text = nick;
                inst.showRandomNick = false;
            }
            else
            {
                inst.tipObj.SetActive(true);
                inst.nickTip.text = inst.tips[0];
                inst.randomNameBtn.animation.Play();
                inst.Invoke("GetName", 4);
            }
            inst.randomNick = nick;
            inst.nickInput.collider.enabled = inst.okBtn.collider.enabled = true;
        }
        else
        {
            inst.tipObj.SetActive(false);
            if(GlobalData.g_startPlatform)
                PlatformPlugin.SetGameInfoWhenLoginDone(nick, ServerConfig.Instance.selectServerListInfo.serverName,
                    ServerConfig.Instance.serverId, string.Empty, string.Empty);
            UserDataHelper.GetPrivateUserData().nickName = nick;
            WindowHelper.SendNotifyEvent(GameEnum.FLUSH_DATA.FLUSH_USER_ATTRIBUTE, null, nick);
            inst.okBtn.collider.enabled = true;
            inst.ShowGetRoleAward();
        }
    }

    public void ShowGetRoleAward()
    {
        inst.showRandomNick = false;
        inst.gameObject.SetActive(false);
        // The effect setup shows hero 2's icon and a NEW_HERO tip, and GetRoleAwardOk is passed as
        // the completion callback that opens the battle-operation guide.
        EffectPools.Play(
            (effect) =>
            {
                HeroAttrDefault hero = HeroAttrHelper.GetHeroAttr(2);
                PlayParticleSystemEffect playEffect = effect as PlayParticleSystemEffect;
                playEffect.showTexture.mainTexture = Resources.Load("GUI/Icon/" + hero.iconName) as Texture2D;
                PopupTipInfoMsg.SetMsg("NEW_HERO", "%s", hero.name, 0f);
            }, GetRoleAwardOk,
            EffectEnum.ParticleSystemType.NewCard, IEffect.LobbyPlayWaitCheck);
    }

    public void ShowGuideInfo(GameEnum.GuideID guidId)
    {
        // The nickname window is destroyed before the guide panel loads, and the panel is then
        // told which guide tip to show.
        NGUITools.Destroy(inst.gameObject);
        LoadLinkModel.LoadModel(LoadLinkModel.LOAD_MODEL.START_GUIDE_PANEL, (obj) => { obj.GetComponent<StartGuideByName>().SetTipVisble(guidId); }, true, false);
    }

    public void GetRoleAwardOk()
    {
        CancelInvoke("GetRoleAwardOk");
        ShowGuideInfo(GameEnum.GuideID.GUIDE_BATTLE_OPERATE);
        Dictionary<String, System.Object> dict = new Dictionary<String, System.Object>();
        dict.Add("channelId", "1");
        LogData.LogEvent(GameTip.GetTip("TD_GUIDE_PLOT"), dict);
    }

    private void CloseGuideTip()
    {
        tipObj.SetActive(false);
        tipObj.GetComponent<TweenAlpha>().Reset();
    }
}
