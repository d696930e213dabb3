/*
 * Shows a PVE scoreboard. While the panel is shown, it polls the local player's group once a
 * second. For each member it writes per-monster kill counts, placed-trap counts and morph, death
 * and save counts into the red row (room owner) or the blue row (other member). The monster-ID
 * overload of UpdateInf must run first: it stores the IDs that map icon slots to kill-dictionary
 * keys, and it fills the room, map and mode labels once. The PlayerInfo overload sets one side's
 * trap sprites and shows zero counts until polling fills them.
 */
using UnityEngine;
using static StaticData;

public class warGUIPveScore : warGUIFloat
{
    public warGUIIcon[] redOgre;
    public warGUIIcon[] blueOgre;
    public warGUIIcon[] redTrap;
    public warGUIIcon[] blueTrap;
    public warGUIPlayerInf player0;//房主的信息
    public warGUIPlayerInf player1;//房员的信息

    public UILabel m_roomID;
    public UILabel m_mapID;
    public UILabel m_gameModel;
    private MonsterPrefabID[] m_monsterID;
    /// <summary>
    /// Set in Awake, so the most recently awakened panel is the one Instance returns.
    /// </summary>
    private static warGUIPveScore inst;

    public static warGUIPveScore Instance
    {
        get { return inst; }
    }

    void Awake()
    {
        inst = this;
        if (myKey != null)
        {
            // Registration only happens when myKey is set; a panel without a key is still
            // reachable through Instance.
            GuiObj.Add(myKey, this.gameObject);
        }
    }

    public override  void ShowPanel()
    {
        // The method is named by string, starting at once and then repeating every second;
        // HidePanel cancels by the same string, so renaming PanelScore silently breaks both.
        InvokeRepeating("PanelScore", 0.0f, 1.0f);
    }

    public override void HidePanel()
    {
        CancelInvoke("PanelScore");
    }

    //更新双方陷阱的信息
    public void UpdateInf(PlayerInfo pinfo)
    {
        if (pinfo != null)
        {
            // The room owner's traps go to the red row and every other player's go to the blue
            // row.
            if (pinfo.IsRoomer)
            {
                changTrapIcon(redTrap, pinfo.m_TrapListSelect);
            }
            else {
                changTrapIcon(blueTrap, pinfo.m_TrapListSelect);
            }
        }
    }
    private void changTrapIcon(warGUIIcon[] iconTeam, RoleTraps[] TrapsSelect)
    {
        if (TrapsSelect == null)
        {
            return ;
        }
        // Slot i of iconTeam matches entry i of TrapsSelect, so iconTeam needs at least as many
        // entries or indexing throws.
        for (int i = 0; i < TrapsSelect.Length; ++i)
        {
            TrapItem itemTrap = TrapItemHelper.GetTrapInfoByXml((int)TrapsSelect[i]);
            if (itemTrap != null)
            {
                // Shows zero until PanelScore finds a count for this trap in m_DicSetTrap.
                iconTeam[i].NumElement.text = string.Empty + 0;
                iconTeam[i].iconElement.spriteName = itemTrap.trapIconName;
            }
            else {
                // An unknown trap ID is logged and leaves that slot's sprite as it was.
                Debug.LogError("There was no TrapItem in the TrapItemHelper id is " + (int)TrapsSelect[i]);
            }
        }
    }
    public void UpdateInf(MonsterPrefabID[] monsterIDs)
    {
        // Kept so polling can map slots to kills: with IDs {A, B}, slot 0 shows the kill count
        // stored under A's integer value.
        m_monsterID = monsterIDs;
        for(int i = 0; i < monsterIDs.Length; i++)
        {
            // Both rows get the same sprite, looked up under icon category 0.
            redOgre[i].iconElement.spriteName = IconInfoHelper.GetIconList(0, (int)monsterIDs[i]).iconName;
            blueOgre[i].iconElement.spriteName = IconInfoHelper.GetIconList(0, (int)monsterIDs[i]).iconName;
        }
        //第一次刷新信息特殊
        Instance.SeverInf();
    }
    //更新玩家信息【获取数据在sence servet 中】
    private void PanelScore()
    {
        PlayerInfo myself = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
        // If the local player's group is not found, nothing is refreshed on this tick.
        PlayerGroup myGroup = PlayerGroup.GetPlayerGroup(myself.m_GroupID);
        if (myGroup != null)
        {
            foreach (PlayerInfo item in myGroup.m_PlayerInfo)
            {
                // With more than one non-owner member, the last one iterated is what player1 and
                // the blue row show.
                if (item.IsRoomer)
                {
                    refreshPlayer(player0, item);//房主
                    UpdateValue(true, item);
                }
                else
                {
                    refreshPlayer(player1, item);
                    UpdateValue(false, item);
                }
            }
        }

    }
    //更新详细的击杀数变化
    private void UpdateValue(bool isMe, PlayerInfo pInfo)
    {
        if (isMe)
        {
            if (m_monsterID != null)
            {
                for (int icon = 0; icon < m_monsterID.Length; ++icon)
                {
                    // Text is written only when the monster has an entry, so a slot with no
                    // recorded kills keeps its previous text.
                    if (pInfo.m_DicKillMonster.ContainsKey((int)m_monsterID[icon]))
                    {
                        int ogdeTemp = pInfo.m_DicKillMonster[(int)m_monsterID[icon]];
                        redOgre[icon].NumElement.text = string.Empty + ogdeTemp;
                    }
                }
            }
            //重置陷阱的调整数
            if (pInfo.m_TrapListSelect != null)
            {
                for (int trap = 0; trap < pInfo.m_TrapListSelect.Length; ++trap)
                {
                    if (pInfo.m_DicSetTrap.ContainsKey((int)pInfo.m_TrapListSelect[trap]))
                    {
                        int trapTemp = pInfo.m_DicSetTrap[(int)pInfo.m_TrapListSelect[trap]];
                        redTrap[trap].NumElement.text = string.Empty + trapTemp;
                    }
                }
            }
        }
        else
        {
            if (m_monsterID != null)
            {
                // On the blue side, trap counts are refreshed only inside this check, so they wait
                // until monster IDs have been set.
                for (int icon = 0; icon < m_monsterID.Length; ++icon)
                {
                    if (pInfo.m_DicKillMonster.ContainsKey((int)m_monsterID[icon]))
                    {
                        int ogdeTemp = pInfo.m_DicKillMonster[(int)m_monsterID[icon]];
                        blueOgre[icon].NumElement.text = string.Empty + ogdeTemp;
                    }
                }
                //重置陷阱的调整数
                if (pInfo.m_TrapListSelect != null)
                {
                    for (int trap = 0; trap < pInfo.m_TrapListSelect.Length; ++trap)
                    {
                        if (pInfo.m_DicSetTrap.ContainsKey((int)pInfo.m_TrapListSelect[trap]))
                        {
                            int trapTemp = pInfo.m_DicSetTrap[(int)pInfo.m_TrapListSelect[trap]];
                            blueTrap[trap].NumElement.text = string.Empty + trapTemp;
                        }
                    }
                }
            }
        }
    }
    //更新角色个人信息
    private void refreshPlayer(warGUIPlayerInf target, PlayerInfo pInfo)
    {
        //目标队员被杀死次数
        target.m_MorphLabel.text = string.Empty + pInfo.MorphCount;
        //自己死亡次数
        target.m_DeadlLabel.text = string.Empty + pInfo.DeadCount;
        //已经复活得数目
        target.m_SaveLabel.text = string.Empty + pInfo.SaveCount;
    }
    //刷新款、地图、游戏模式
    private void SeverInf()
    {
        //要更新房间号、地图、游戏模式
        PlayerInfo pInfo = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
        if (pInfo != null)
        {
            PlayerGroup group = PlayerGroup.GetPlayerGroup(pInfo.m_GroupID);
            if (group != null)
            {
                m_roomID.text = "房间ID" + group.m_GroupID;
                // The map is looked up under PVE with the network map ID; if it is not found, the
                // map label keeps its old text.
                if (MapInfoHelper.GetMapInfo(GameValueDefine.PVP_PVE.PVE, Netbase.Singleton.m_MapID) != null)
                {
                    m_mapID.text = "地图：" + MapInfoHelper.GetMapInfo(GameValueDefine.PVP_PVE.PVE, Netbase.Singleton.m_MapID).name;
                }
                // GameMode indexes the word table directly, so it must be a valid index into
                // MAP_PVE_WORD.
                m_gameModel.text = "游戏模式：" + StringWord.MAP_PVE_WORD[group.GameMode];
            }
        }

    }
}
