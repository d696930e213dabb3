/*
 * Runs the shared loading screen that shows each player's card and load progress. RPC_LoadStart
 * fills the red and blue card slots in arrival order through SetLoadScene and records which role
 * id sits in which slot. RPC_LoadProgress and SetMyLoading then update the local bar and, in PvP,
 * the matching card. SetSceneProgress broadcasts the local percentage whenever it rises; from 0.82
 * on, it starts a coroutine that keeps trying to log into the group until SpawnPlayerInGroup
 * exists. Awake publishes the instance that Loading calls into.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using Mono.Xml;
/// <summary>
/// 全局史诗级记载界面
/// </summary>
public class LoadingSceneAndRole : MonoBehaviour
{

    /// <summary>
    /// Maps a card slot index to a role id, so progress updates keyed by role id can find the card
    /// to change.
    /// </summary>
    public Dictionary<int, long> roleRedPos = new Dictionary<int, long>();
    public Dictionary<int, long> roleBluePos = new Dictionary<int, long>();

    public warGUILoadingCard[] roleRedArr;
    public warGUILoadingCard[] roleBlueArr;
    /// <summary>
    /// index1 is the next free blue slot (camp 2) and index2 the next free red slot; both only ever
    /// increase.
    /// </summary>
    int index1;
    int index2;
    /// <summary>
    /// The highest whole percentage already broadcast, so RPC_LoadProgress is sent only when that
    /// value rises.
    /// </summary>
    int proOld;
    public UILabel progress;
    public UISprite filledSprite;
    public GameObject filledEffect;

    static LoadingSceneAndRole inst;
    public static LoadingSceneAndRole Instance { get { return inst; } }

    bool isInit;

    /// <summary>
    /// 加载角色信息
    /// </summary>
    public void SetLoadScene(int vocation, string name, long roelId, int camp)
    {
        // Any camp other than 2 goes on the red side. The card GameObject is renamed to the given
        // name, and UpdateAIRoleInfo later compares that name with an object id string.
        if(camp == 2)
        {
            if(!roleBluePos.ContainsKey(index1))
            {
                roleBluePos.Add(index1, roelId);
            }
            roleBlueArr[index1].SetValue(vocation, name);
            roleBlueArr[index1].name = name.ToString();
            index1++;
        }
        else
        {
            if(!roleRedPos.ContainsKey(index2))
            {
                roleRedPos.Add(index2, roelId);
            }
            roleRedArr[index2].SetValue(vocation, name);
            roleRedArr[index2].name = name.ToString();
            index2++;
        }
    }

    /// <summary>
    /// 更新AI角色信息
    /// </summary>
    /// <param name="camp"></param>
    /// <param name="name"></param>
    /// <param name="objid"></param>
    public void UpdateAIRoleInfo(int camp,string name,int objid)
    {
        if(camp == 2)
        {
            // Only the slots SetLoadScene filled are searched, because the map's keys are exactly
            // 0 through Count - 1.
            for(int i = 0; i < roleBluePos.Count; i++)
            {
                if(roleBlueArr[i].name == objid.ToString())
                {
                    roleBlueArr[i].UpdateAIData(name);
                }
            }
        }
        else if (camp == 1)
        {
            for (int i = 0; i < roleRedPos.Count; i++)
            {
                if (roleRedArr[i].name == objid.ToString())
                {
                    roleRedArr[i].UpdateAIData(name);
                }
            }
        }
    }

    /// <summary>
    /// 共同游戏时加载进度条
    /// </summary>
    /// <param name="pro1"></param>
    public void SetGameLoading(int pro1,long roleId)
    {
        foreach(int key in roleBluePos.Keys)
        {
            if(roleBluePos[key] == roleId)
            {
                roleBlueArr[key].SerProgress(pro1);
            }
        }

        foreach (int key in roleRedPos.Keys)
        {
            if (roleRedPos[key] == roleId)
            {
                roleRedArr[key].SerProgress(pro1);
            }
        }
    }

    /// <summary>
    /// 设置自己进度条
    /// </summary>
    /// <param name="roleid"></param>
    /// <param name="pro1"></param>
    public void SetMyLoading(long roleid, int pro1)
    {
        LobbyUserInfo pud = UserDataHelper.GetPrivateUserData();
        // A roleid of -1 always updates the local bar. Example: pro1 = 45 sets fillAmount to 0.45
        // and the label to the LOAD_NOW tip followed by "45%".
        if (pud.UID == roleid || roleid == -1)
        {
            string txt = GameTip.GetTip("LOAD_NOW");
            filledSprite.fillAmount = (float)pro1 / 100;
            if (filledEffect)
                filledEffect.transform.position = new Vector3(filledSprite.transform.localScale.x * filledSprite.fillAmount - filledSprite.transform.localScale.x / 2, filledEffect.transform.position.y, filledEffect.transform.position.z);
            progress.text = txt + pro1 + "%";
        }

        if (Netbase.Singleton.m_IsPvPMode == GameValueDefine.PVP_PVE.PVP)
        {
            SetGameLoading(pro1, roleid);
        }
    }

    void Awake()
    {
        inst = this;
        ObjectExtend.RegObject(this, 1);
    }

    public void SetSceneProgress(float pro, bool isScene = true)
    {
        // Example: pro 0.82 gives 82. If proOld was 60, 82 is broadcast and stored; a later 82 is
        // not sent again.
        int onePro = (int)(pro * 100);
        if (proOld < onePro)
        {
            proOld = onePro;
            this.RPC("RPC_LoadProgress", onePro);
        }
        // A new coroutine starts on each call at or above 0.82 with isScene true. The isInit flag
        // lets only one of them call LoginGroup, and the rest exit at their next loop check.
        if (pro >= 0.82f && isScene)
        {
            StartCoroutine(Logingroup());
        }
    }

    private IEnumerator Logingroup()
    {
        while (!isInit)
        {
            if (SpawnPlayerInGroup.Instance)
            {
                isInit = true;
                SpawnPlayerInGroup.Instance.LoginGroup();
            }
            yield return new WaitForSeconds(1);
        }
    }

    #region --------rpc------
    //加载进度RPC调用
    [RPC]
    void RPC_LoadProgress(long roleId, int pro)
    {
        SetMyLoading(roleId, pro);
    }

    //发送全员信息RPC调用
    [RPC]
    void RPC_LoadStart(string name, long roleId, int vocation, int camp)
    {
        // Outside PvP the start broadcast is ignored, so no cards are filled.
        if (Netbase.Singleton.m_IsPvPMode == GameValueDefine.PVP_PVE.PVP)
        {
            SetLoadScene(vocation, name, roleId, camp);
        }
    }

    [RPC]
    void RPC_Countdown(int count)
    {
        if (warGuiPVPFight.Instance)
        {
            warGuiPVPFight.Instance.SetTimeTick(count);
        }
    }

    [RPC]
    void RPC_Start()
    {
        // If SpawnPlayerInGroup is not ready yet, StartFight keeps re-invoking itself every 2
        // seconds until it is.
        if (SpawnPlayerInGroup.Instance)
        {
            SpawnPlayerInGroup.Instance.StartFight();
        }
        else
        {
            Invoke("StartFight", 2);
        }
    }

    private void StartFight()
    {
        if (SpawnPlayerInGroup.Instance)
        {
            SpawnPlayerInGroup.Instance.StartFight();
        }
        else
        {
            Invoke("StartFight", 2);
        }
    }
    #endregion
}
