/*
 * The guide choice panel shown after the nickname step. SetTipVisble picks the tip and the guide
 * map, and both start buttons load that map as a battle scene. Skipping opens a confirmation whose
 * sure button marks the battle and AI guides complete, reports this, destroys the panel and loads
 * the lobby.
 */
using System;
using System.Collections.Generic;
using GameProtocol;
using JALMENO.RPC;
using UnityEngine;

public class StartGuideByName : MonoBehaviour
{
    public GameObject startGuideBtn;

    public GameObject skipGuideBtn;
    
    public GameObject guideTip;

    public GameObject guideTip2;

    public GameObject YES_NO_Panel;

    public GameObject sureBtn;

    public GameObject startBtn;

    public int guideMapId = 2;

    private string[] tips;

    private static StartGuideByName inst;

    private int state = 0;

    private string randomNick;

    private bool showRandomNick;

    void Awake()
    {
        inst = this;
        state = 0;
        guideTip.SetActive(false);
        guideTip2.SetActive(false);
        YES_NO_Panel.SetActive(false);
        UIEventListener.Get(skipGuideBtn).onClick = onSkipClick;
        UIEventListener.Get(startGuideBtn).onClick = onStartGuideClick;
        UIEventListener.Get(sureBtn).onClick = OnSureClick;
        UIEventListener.Get(startBtn).onClick = onStartGuideClick;
    }


    public void SetTipVisble(GameEnum.GuideID guideId)
    {  
        // The battle-operation guide uses map 2 and the AI-operation guide map 3. Any other id
        // leaves the tips and the previous map id unchanged.
        if (guideId == GameEnum.GuideID.GUIDE_BATTLE_OPERATE)
        {
            guideTip.SetActive(true);
            guideTip2.SetActive(false);
            guideMapId = 2;
        }
        else if (guideId == GameEnum.GuideID.GUIDE_AI_OPERATE)
        {
            guideTip.SetActive(false);
            guideTip2.SetActive(true);
            guideMapId = 3;
        }
    }

    private void OnSureClick(GameObject go)
    {
        LobbyUserInfo uinfo = UserDataHelper.GetPrivateUserData();
        // The first call's result is discarded; only the value returned after the AI guide is also
        // marked is sent to the server.
        uinfo.SetGuideComplete(GameEnum.GuideID.GUIDE_BATTLE_OPERATE);
        GuideAction.SendCompleteGuide(uinfo.SetGuideComplete(GameEnum.GuideID.GUIDE_AI_OPERATE));
        Dictionary<String, System.Object> dict = new Dictionary<String, System.Object>();
        dict.Add("GuideId", GameEnum.GuideID.GUIDE_AI_OPERATE.ToString());
        LogData.LogEvent(GameTip.GetTip(GameEnum.GuideID.GUIDE_AI_OPERATE.ToString()), dict);

        NGUITools.Destroy(inst.gameObject);
        LoadLinkModel.LoadModel(LoadLinkModel.LOAD_MODEL.LOBBY, null, true);
        // Unused assets are released after leaving the guide panel for the lobby.
        Resources.UnloadUnusedAssets();
    }

    private void onSkipClick(GameObject go)
    {
        YES_NO_Panel.SetActive(true);
    }

    private void onStartGuideClick(GameObject go)
    {
        LobbyUserInfo uinfo = UserDataHelper.GetPrivateUserData();
        // While guideId is still 0, the name guide is marked complete and sent before the battle
        // starts.
        if (uinfo.guideId == 0)
        {
            GuideAction.SendCompleteGuide(uinfo.SetGuideComplete(GameEnum.GuideID.GUIDE_NAME_OPERATE));
        }
        // The battle IP is cleared before the guide map loads with a second argument of 1.
        uinfo.battleIP = string.Empty;
        UILoading.LoadingBattleScene(guideMapId, 1);
    }

    public void ShowGuideInfo()
    {
        // Sets state to 1 and shows whichever of the skip and start buttons are still assigned.
        state = 1;
        if (skipGuideBtn)
            skipGuideBtn.SetActive(true);
        if (startGuideBtn)
            startGuideBtn.SetActive(true);
    }
}
