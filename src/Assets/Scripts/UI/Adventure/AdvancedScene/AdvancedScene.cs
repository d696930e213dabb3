/*
 * Drives the guide entry screen. Four buttons either start the guide battle on guideMapId or,
 * after a confirmation panel, mark the GUIDE_AI_OPERATE guide complete and return to the main UI
 * and lobby. Both exits destroy the scene object through the static inst reference and then unload
 * unused assets.
 */
using UnityEngine;
using System.Collections.Generic;
using EventLogHelper;

public class AdvancedScene : MonoBehaviour
{
    public GameObject startGuideBtn;
    public GameObject skipGuideBtn;
    public GameObject YES_NO_Panel;
    public GameObject skipBtn;
    public GameObject startBtn;
   
    #region Leave UI
    string[] tips;

    /// <summary>
    /// Set in Awake to the latest instance; both exit handlers destroy inst.gameObject rather than
    /// this.
    /// </summary>
    static AdvancedScene inst;
    int state = 0;// 0 初始化提示 1 显示具体引导信息.　
    string randomNick;
    bool showRandomNick = false;        // 是否显示随机昵称
	#endregion
	
    public int guideMapId = 3;

    private void Awake()
    {
        inst = this;
        state = 0;
        YES_NO_Panel.SetActive(false);
        // onSkipClick (lower case) only opens the confirmation panel, while OnSkipClick, bound to
        // skipBtn, actually ends the guide; the two names differ only by case.
        UIEventListener.Get(skipGuideBtn).onClick = onSkipClick;
        UIEventListener.Get(startGuideBtn).onClick = onStartGuideClick;
        UIEventListener.Get(skipBtn).onClick = OnSkipClick;
        UIEventListener.Get(startBtn).onClick = onStartGuideClick;
    }
	
	//--- 选择结束引导 ---
    private void OnSkipClick(GameObject go)
    {
        LobbyUserInfo info = UserDataHelper.GetPrivateUserData();
        JALMENO.RPC.GuideAction.SendCompleteGuide(info.SetGuideComplete(GameEnum.GuideID.GUIDE_AI_OPERATE));
        //记录log
        Dictionary<string, object> b = new Dictionary<string, object>();
        b.Add("GuideId", GameEnum.GuideID.GUIDE_AI_OPERATE.ToString());
		LogData.LogEvent(GameTip.GetTip(GameEnum.GuideID.GUIDE_AI_OPERATE.ToString()), b);

        // Teardown comes after the completion is sent and logged, so the user record is already
        // marked complete before the lobby loads.
        NGUITools.Destroy(inst.gameObject);
        ScenesDestoryControl.DestoryNow(true);
        LoadLinkModel.LoadScenes(LoadLinkModel.LOAD_SCENES.MAIN_UI);
        LoadLinkModel.LoadModel(LoadLinkModel.LOAD_MODEL.LOBBY);
        Resources.UnloadUnusedAssets();
    }
	
    public void ShowGuideInfo()
    {
        state = 1;
        if (skipGuideBtn) skipGuideBtn.SetActive(true);
        if (startGuideBtn) startGuideBtn.SetActive(true);
    }

    private void onSkipClick(GameObject go)
    {
        YES_NO_Panel.SetActive(true);
    }
	
    private void onStartGuideClick(GameObject go)
    {
        LobbyUserInfo info = UserDataHelper.GetPrivateUserData();
        info.battleIP = string.Empty;

        UILoading.LoadingBattleScene(guideMapId, 1);
        NGUITools.Destroy(inst.gameObject);
        Resources.UnloadUnusedAssets();

    }
}
