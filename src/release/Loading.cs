/*
 * Drives a loading node that first tries to connect to a battle server, then loads the map scene
 * asynchronously. If the user data has no battle address, loading starts at once in single mode.
 * Otherwise the node subscribes to Netbase's connection status, and ConnStatus starts network-mode
 * loading once connected or shows a failure hint. LoadData holds scene activation back until Unity
 * reports 0.9 progress, feeds progress to LoadingSceneAndRole in network mode, and then lets the
 * scene activate.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 单机加载用此节点
/// </summary>
public class Loading : UWindowNode
{
    public UISprite filledSprite;
    public UILabel hintLabel;
    public GameObject LoadingRoleData;
    public GameObject filledEffect;

    AsyncOperation async = null;

    public override void OnAwake()
    {
        StartIt();
    }

    public override void OnEnableIt()
    {

    }

    public override void OnDisableIt()
    {

    }

    private void StartIt()
    {
        filledSprite.gameObject.SetActive(false);
        if (filledEffect)
            filledEffect.SetActive(false);

        hintLabel.text = GameTip.GetTip("CONN_BATTLE_SERVER");
        LobbyUserInfo pud = UserDataHelper.GetPrivateUserData();
        // A connection is tried only when there is both an IP and a non-zero port; in every other
        // case loading runs in single mode.
        if (!string.IsNullOrEmpty(pud.battleIP) && (pud.battlePort != 0))
        {
            Netbase.Singleton.ConnStatus += ConnStatus;
            Netbase.Singleton.Connect(pud.battleIP, pud.battlePort);
        }
        else
        {
            StartCoroutine(LoadData(true));
        }
    }

    private IEnumerator LoadData(bool single)
    {
        // Waits one frame before the fill bar and effect are shown.
        yield return 1;

        filledSprite.gameObject.SetActive(true);
        if (filledEffect)
            filledEffect.SetActive(true);
        if (Netbase.IsConnected())//说明是联网了的
        {
            LobbyUserInfo pud = UserDataHelper.GetPrivateUserData();
            this.RPC("RPC_LoadStart", RPCMode.Server, pud.roomId, pud.UID, pud.startGameToken);
        }

        string txt = GameTip.GetTip("LOAD_NOW");
        // The scene is named after the map id; for example, map 5 loads scene "5". While
        // allowSceneActivation is false, Unity holds progress at 0.9.
        async = Application.LoadLevelAsync(Netbase.Singleton.m_MapID.ToString());
        async.allowSceneActivation = false;
        PvpLoad.Instance.StartLoad();

        // The role data panel appears only in PvP on maps whose id is above 3.
        if (Netbase.Singleton.m_IsPvPMode == GameValueDefine.PVP_PVE.PVP && Netbase.Singleton.m_MapID > 3)
        {
            LoadingRoleData.SetActive(true);
        }

        bool isDone = false;
        while (!async.isDone && !isDone)
        {
            if (single)
            {

            }
            else
            {
                // The 0.9 plateau is reported as 0.82, the threshold LoadingSceneAndRole checks.
                // Passing false keeps that threshold from starting the group login while the loop
                // is still running.
                float pro = async.progress == 0.9f ? 0.82f : async.progress;
                LoadingSceneAndRole.Instance.SetSceneProgress(pro, false);
            }

            // Reaching 0.9 ends the loop. While activation is off, async.isDone would not turn
            // true, so the isDone flag is what stops the waiting.
            if (async.progress == 0.9f)
            {
                isDone = true;
            }
            else
            {
                yield return new WaitForEndOfFrame();
            }
        }
        // Single mode destroys this node before activation. Network mode sends the final progress
        // with isScene true, which starts the group login once the value reaches 0.82.
        if (single)
        {
            Destroy();
        }
        else
        {
            float pro = async.progress == 0.9f ? 0.82f : async.progress;
            LoadingSceneAndRole.Instance.SetSceneProgress(pro);
        }

        async.allowSceneActivation = true;


    }

    /// <summary>
    /// 单机Loading
    /// </summary>
    /// <param name="pro"></param>
    private void SetSingleLoading(float pro)
    {
        string txt = GameTip.GetTip("LOAD_NOW");
        filledSprite.fillAmount = pro + 0.11f;
        if (filledEffect)
            filledEffect.transform.localPosition = new Vector3(filledSprite.transform.localScale.x * filledSprite.fillAmount - filledSprite.transform.localScale.x / 2, filledEffect.transform.localPosition.y, filledEffect.transform.localPosition.z);
        hintLabel.text = txt + (int)(filledSprite.fillAmount * 100) + "%";
    }

    private void ConnStatus(bool isConn)
    {
        // Runs on the main thread before touching the UI or starting coroutines. It unsubscribes
        // first, so only the first status report is acted on.
        CoroutineDelegate.SwitchToMainThread(() =>
        {
            Netbase.Singleton.ConnStatus -= ConnStatus;
            if (!isConn)
            {
                hintLabel.text = GameTip.GetTip("CONN_BATTLE_FAILED");
            }
            else
            {
                StartCoroutine(LoadData(false));
            }
        });
    }

    [DelegateReg(DelegateRegAttribute.InitType.AWAKE, GameEnum.ACTIVE.DESTROY)]
    private void Destroy()
    {
        ModelPools.Destroy(gameObject);
    }
}
