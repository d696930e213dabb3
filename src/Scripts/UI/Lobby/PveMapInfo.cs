/*
 * Draws one map button on the PVE level-select page and reports clicks to the owning PveModelInfo.
 * Init(inst) runs once to link the panel and the click handler. Init(hard, …) then runs on every
 * enable or page change: it resets stars, lock and highlight, and unlocks the button only if the
 * user's unlock record has the page's difficulty. The static selectMapCache is shared by all
 * instances, so SetSelectStatus can clear the previous highlight before setting a new one. A
 * PlayerPrefs flag makes the unlock effect play once for a newly opened map.
 */
using UnityEngine;
using System;

/// <summary>
/// pve地图相关
/// </summary>
public class PveMapInfo : MonoBehaviour
{
    /// <summary>
    /// 关卡星级
    /// </summary>
    public UISprite[] mapStar;

    /// <summary>
    /// 被选中的地图效果
    /// </summary>
    public UISprite selectMap;

    /// <summary>
    /// 不同难度的图标(每个难度解锁的地图可能要进行切换)
    /// </summary>
    public UISprite hardSprite;

    /// <summary>
    /// 地图是否开启的状态点
    /// </summary>
    public GameObject lockMap;

    /// <summary>
    /// 地图所属模式(pve或者pvp模式或许不一样)
    /// </summary>
    public GameValueDefine.PVP_PVE model = GameValueDefine.PVP_PVE.PVE;

    /// <summary>
    /// 地图的id
    /// </summary>
    public int mapId = 0;

    /// <summary>
    /// 开放的难度
    /// </summary>
    int openHard = 0;

    /// <summary>
    /// Owning panel; SetSelectMapData is called on it when this map becomes selected.
    /// </summary>
    PveModelInfo pveModelInst;

    /// <summary>
    /// 地图刷星更新需要将原先已经选择的地图刷为非选中状态
    /// </summary>
    static PveMapInfo selectMapCache = null;

    /// <summary>
    /// 初始化操作(主要是设置点击事件，保存地图的实例)
    /// </summary>
    /// <param name="inst"></param>
    public void Init(PveModelInfo inst)
    {
        // Each map calls this from PveModelInfo.OnAwake, so the shared highlight cache starts
        // empty whenever the panel wakes.
        selectMapCache = null;
        pveModelInst = inst;
        UIEventListener.Get(gameObject).onClick = OnMapSelectClick;
    }

    /// <summary>
    /// 地图刷新操作
    /// </summary>
    /// <param name="hard">地图的难度</param>
    /// <param name="selectMapId">已经选择地图的id</param>
    /// <param name="uinfo">用户信息(用于判断是否解锁,以及解锁的地图的最优成绩)</param>
    public void Init(int hard, int selectMapId, LobbyUserInfo uinfo, bool switchPage, int cacheHard)
    {
        //初始化非选择状态
        for (int i = 0; i < mapStar.Length; i++)
        {
            mapStar[i].gameObject.SetActive(false);
        }

        if (model == GameValueDefine.PVP_PVE.PVE)
        {
            lockMap.SetActive(true);
        }

        selectMap.gameObject.SetActive(false);
        // Every button starts unclickable; only the unlocked-difficulty branch below turns the
        // collider back on.
        this.collider.enabled = false;

        openHard = hard;

        //解锁就更新成绩，没解锁的不变化
        UnlockMap un = uinfo.GetUnLockMap(mapId);
        if (un != null)
        {
            //保存解锁地图的时候，保存解锁地图的难度，先判断哪个地图解锁的，切换到对应的难度，然后显示解锁动画
            int relock = PlayerPrefs.GetInt(uinfo.nn_uid + GameValueDefine.PlayerPrefsDefineUnLockPveMap + hard, -1);
            if (relock == mapId)
            {
                PlayerPrefs.SetInt(uinfo.nn_uid + GameValueDefine.PlayerPrefsDefineUnLockPveMap + hard, -1);
                if (model == GameValueDefine.PVP_PVE.PVE)
                    WindowHelper.SendNotifyEvent((Enum)LobbyEnum.LOBBY_MAP.PVE_OPEN_MAP_EFFECT, null, transform, transform.parent);
            }

            //当前难度是否已解锁
            if (un.openGameMode.ContainsKey(openHard.ToString()))
            {
                float val = 0;
                if (un.openGameMode.ContainsKey(openHard.ToString()))
                    val = un.openGameMode[openHard.ToString()];

                if (mapStar.Length > 0 && model == GameValueDefine.PVP_PVE.PVE)
                {
                    // The star count is a float compared with an int index. For example, a value
                    // of 2 lights stars 0 and 1, and 2.5 lights stars 0, 1 and 2.
                    for (int i = 0; i < val; i++)
                    {
                        mapStar[i].gameObject.SetActive(true);
                    }
                }

                if (model == GameValueDefine.PVP_PVE.PVE)
                {
                    lockMap.SetActive(false);
                    // Replaces the last character of the sprite name with hard+1. For example, a
                    // name ending in 1 ends in 3 on difficulty 2.
                    hardSprite.spriteName = hardSprite.spriteName.Substring(0, hardSprite.spriteName.Length - 1) + (hard + 1);
                }
                this.collider.enabled = true;

                if (mapId == selectMapId)
                {
                    // After a page switch, the remembered map is highlighted again only on the
                    // page of the difficulty it was chosen on (cacheHard), so the detail panel
                    // keeps that choice.
                    if (switchPage == true && hard != cacheHard)
                        return;

                    SetSelectStatus();
                    pveModelInst.SetSelectMapData(val, mapId, model);
                }
            }
        }
        else
        {
            if (model == GameValueDefine.PVP_PVE.PVE)
            {
                lockMap.SetActive(true);
            }

            //不被解锁
            this.collider.enabled = false;
        }
    }

    /// <summary>
    /// 被选中回调
    /// </summary>
    /// <param name="obj"></param>
    void OnMapSelectClick(GameObject obj)
    {
        // The star value is read again from current user data for the difficulty stored by the
        // last refresh, and then the detail panel is filled.
        SetSelectStatus();
        LobbyUserInfo uinfo = UserDataHelper.GetPrivateUserData();
        UnlockMap map = uinfo.GetUnLockMap(mapId);
        float val = 0;
        if (map.openGameMode.ContainsKey(openHard.ToString()))
        {
            val = map.openGameMode[openHard.ToString()];
        }

        pveModelInst.SetSelectMapData(val, mapId, model);
    }

    /// <summary>
    /// 当前选中的地图更新
    /// </summary>
    public void SetSelectStatus()
    {
        // selectMapCache is static, so this turns off whichever map, on any instance, was
        // highlighted before.
        if (selectMapCache != null)
        {
            selectMapCache.selectMap.gameObject.SetActive(false);
        }

        selectMap.gameObject.SetActive(true);
        selectMapCache = this;
    }
}
