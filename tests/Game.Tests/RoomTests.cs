using System;
using System.Collections.Generic;
using System.Reflection;
using JALMENO.RPC;
using UnityEngine;
using Xunit;

// J10-J16: rooms, the match queue and entering a battle, against the stand-in server
public class RoomTests : IDisposable
{
    const int PVP = (int)GameValueDefine.PVP_PVE.PVP;

    // closes the panels the test opened; a battle's start has saved the room panel to come back to
    public void Dispose()
    {
        // Object.Destroy only takes effect at the end of a frame, so the step lets the panels go
        // before the panel stack is cleared. Without the Clear, the next test's isCurrentPanel
        // checks would still see this test's saved room panel.
        WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.DESTROY);
        World.Step(0.1f);
        LoadLinkModel.Clear();
    }

    // J10: the room list shows another player's room; a click on its row joins it, the roomer's row with his record and
    // head; back in the PVP lobby, quick join finds it again
    [Fact]
    public void RoomListShowsAnotherPlayersRoomAndJoinsIt()
    {
        using (OtherPlayer b = new OtherPlayer("room10b"))
        {
            // These give the rates asserted below: 3 wins of 4 battles make "75%", and 1 flee of 4
            // makes "25%".
            b.Account.battles = 4; b.Account.wins = 3; b.Account.flees = 1; b.Account.headImg = "6";
            // The room has a join limit of 4 and holds only its roomer, so its row reads "1/4".
            b.Send("RpcCreateRoom", 10001, 1, 1, 5, 4, PVP); // 雪原战场, 占领, 5 minutes, 2v2
            b.Wait("RpcRoomInfoPushBack");
            LobbyUserInfo me = Enter("room10a");
            PvpLobbyHome home = Placeholder.Create<PvpLobbyHome>();
            LobbyRoomList list = RoomList(home);

            home.getRoomBtn.SendMessage("OnClick");
            LobbyRoom row = null;
            // The row is assigned inside the lambda, so the asserts below read the row the poll
            // found.
            Assert.True(World.Until(() => (row = Row(list, b.Nick)) != null));
            Assert.Equal("雪原战场", row.mapName.text);
            Assert.Equal("占领", row.hard.text);
            Assert.Equal("1/4", row.number.text);

            row.gameObject.SendMessage("OnClick");
            Assert.True(World.Until(() => RoomTeamHelper.GetRoomPlayerDataFromCache(me.UID.ToString()) != null));
            RoomPlayerData roomer = RoomTeamHelper.GetRoomPlayerDataFromCache(b.Account.uid.ToString());
            RoomPlayerData mine = RoomTeamHelper.GetRoomPlayerDataFromCache(me.UID.ToString());
            Assert.True(roomer.isRoomer);
            Assert.Equal(new[] { "75%", "25%", "6" }, new[] { roomer.winRate, roomer.fleeRate, roomer.playerImg });
            // This is the client's own flag, not a cache entry: the joiner is not the roomer.
            Assert.False(me.isRoomer);
            // The joiner is seated on team 2. J12's camp change shows team 1 as red.
            Assert.Equal(2, mine.teamType);
            Assert.Equal(10001, RoomTeamHelper.GetRoomInfoData().mapId);
            // This waits until the roomer's side has the join push, so the leave below comes after
            // it.
            b.Wait("RpcNotifyRoomUserBack");

            FindObject<PvpRoomInfoSet>().backBtn.SendMessage("OnClick");
            Assert.True(World.Until(() => LoadLinkModel.isCurrentPanel(LoadLinkModel.LOAD_MODEL.LOBBY_PANEL)));
            // Leaving the room empties the client's cache of the other room's players, so the poll
            // below proves that quick join put them back.
            Assert.Null(RoomTeamHelper.GetRoomPlayerDataFromCache(b.Account.uid.ToString()));
            Placeholder.Create<PvpLobbyHome>().randomJoinPvp.SendMessage("OnClick");
            Assert.True(World.Until(() => RoomTeamHelper.GetRoomPlayerDataFromCache(b.Account.uid.ToString()) != null));
        }
    }

    // the list's row of that room
    static LobbyRoom Row(LobbyRoomList list, string roomName)
    {
        // GetComponentsInChildren skips inactive objects by default, so a hidden row can't match
        // by stale text.
        foreach (LobbyRoom row in list.GetComponentsInChildren<LobbyRoom>())
        {
            if (row.roomName.text == roomName)
            {
                return row;
            }
        }
        // Null keeps World.Until polling until the row appears.
        return null;
    }

    // the room list of the PVP lobby panel: its grid holds only the room rows; the page labels are beside it
    static LobbyRoomList RoomList(PvpLobbyHome home)
    {
        return Placeholder.Create<LobbyRoomList>(null, l =>
        {
            // Shown reads the rows in the grid's sorted order through UIGrid.GetSortPositionTrans.
            l.gameObject.AddComponent<UIGrid>();
            l.room = Placeholder.Prefab<LobbyRoom>();
            Transform pager = Child(home.gameObject, "Pager").transform;
            // The page labels are moved out of the grid, so the grid lays out and counts only room
            // rows.
            l.curPageNum.transform.parent = pager;
            l.totalPageNum.transform.parent = pager;
        }, home.transform);
    }

    // J11: the lobby's create button opens the create-room panel on a map; its next-map button and mode list pick another
    // map and its occupy mode; its create button opens a room of that map, mode and win value for 3v3; the roomer's map
    // button reopens the panel, whose next-map button moves the room to the next map with that map's own mode and value
    [Fact]
    public void CreateRoomPanelOpensTheRoomAndTheRoomerChangesItsMap()
    {
        LobbyUserInfo me = Enter("room11a");
        Placeholder.Create<PvpLobbyHome>().createPvpRoom.SendMessage("OnClick");
        PvpCreateChangeRoom create = null;
        Assert.True(World.Until(() => (create = FindObject<PvpCreateChangeRoom>()) != null));
        while (create.mapName.text != "雪原战场") create.nextMap.SendMessage("OnClick");   // from a random map: 屠杀 or 占领
        // The mode popup must be open before one of its labels is pressed.
        create.modeSelect.SendMessage("OnSelect", true);
        Array.Find(create.modePopupListNode.GetComponentsInChildren<UILabel>(), l => l.text == "占领").SendMessage("OnPress", true);
        string mapName = create.mapName.text, winText = create.winShowTxt.text;
        // This is the occupy mode's own win value on this map, which the room must carry
        // unchanged.
        Assert.Equal("5分钟", winText);
        create.createRoom.SendMessage("OnClick");
        PvpRoomInfoSet room = null;
        Assert.True(World.Until(() => (room = FindObject<PvpRoomInfoSet>()) != null && room.mapName.text.Length > 0));
        Assert.Equal(mapName, room.mapName.text);
        Assert.Equal("占领", room.modeShowTxt.text);
        Assert.Equal(winText, room.winShowTxt.text);
        // A join limit of 6 is two teams of three.
        Assert.Equal(6, RoomTeamHelper.GetRoomInfoData().joinLimit);
        Assert.True(me.isRoomer);

        room.mapImg.gameObject.SendMessage("OnClick");
        PvpCreateChangeRoom change = FindObject<PvpCreateChangeRoom>();
        // The panel was reopened from the room, so it changes the room rather than creating one,
        // and its create button stays hidden.
        Assert.False(change.createRoom.activeSelf);
        change.nextMap.SendMessage("OnClick");                             // 竞技场: 屠杀 only
        // Only after the close does the test wait for the room to show the new map.
        change.closePanel.SendMessage("OnClick");
        Assert.True(World.Until(() => room.mapName.text != mapName));
        // The name comes from the map table by the room's new map id, not from a fixed map.
        Assert.Equal(MapInfoHelper.GetMapInfo(GameValueDefine.PVP_PVE.PVP, RoomTeamHelper.GetRoomInfoData().mapId).name, room.mapName.text);
        Assert.Equal("屠杀", room.modeShowTxt.text);
        Assert.Equal("10杀", room.winShowTxt.text);
    }

    // J12: a player joins the room; the roomer's start waits until the others are ready, then gives the battle's address
    [Fact]
    public void RoomStartsWhenTheOthersAreReadyAndGivesTheBattleAddress()
    {
        LobbyUserInfo me = Enter("room12a");
        // A join limit of 2 makes a 1v1 room, so the one joiner fills it.
        RoomAction.SendCreateRoom(10000, 0, 0, 10, false, 2, PVP);
        PvpRoomInfoSet room = null;
        Assert.True(World.Until(() => (room = FindObject<PvpRoomInfoSet>()) != null));
        using (OtherPlayer b = new OtherPlayer("room12b"))
        {
            b.Send("RpcJoinRoom", ServerRoomOf(me).id.ToString(), string.Empty, "0", string.Empty);
            Assert.True(World.Until(() => RoomTeamHelper.GetRoomPlayerDataFromCache(b.Account.uid.ToString()) != null));
            // Contains is used because the seat label may hold more than the nick.
            Assert.Contains(b.Nick, room.bluePlayerInfo[0].playerName.text);

            room.startBtn.SendMessage("OnClick");
            // The refused start lifts the panel's lock: the mask is hidden and the button
            // clickable again.
            Assert.True(World.Until(() => !room.startMask.activeSelf && room.startBtn.collider.enabled));
            Assert.Equal("ROOM_NOT_READY", PopupTipInfoMsg.GetMsg(me).data);

            // Sent by a player who is not the roomer, this start marks him ready, as the next poll
            // checks.
            b.Send("RpcStartGame", false);
            Assert.True(World.Until(() => RoomTeamHelper.GetRoomPlayerDataFromCache(b.Account.uid.ToString()).readyStatus == LobbyEnum.LOBBY_ROOM_STATUS.READEY));
            Assert.True(room.bluePlayerInfo[0].readyStatus.activeSelf);

            room.startBtn.SendMessage("OnClick");
            // Unity's overloaded == counts a destroyed object as null, so !room turns true once
            // the level load destroys the panel.
            Assert.True(World.Until(() => me.battlePort > 0 && !room)); // the lobby is unloaded with the level "Loading"
            Assert.Equal("Loading", Application.loadedLevelName);
            Assert.Equal(GameServer.Program.BATTLE_PORT, me.battlePort);
            // The client must carry the token of the battle the server opened for this room.
            Assert.Equal(GameServer.BattleService.Find(me.roomId).token, me.startGameToken);
            b.Wait("RpcEntryGameBack");
        }
    }

    // J12: the roomer's seat controls and the room's pushes: an AI in a free red seat, a player moving to a red seat (the
    // room panel seats him there and empties his old seat), the player's talk bubble, the player kicked from the seat's
    // popup menu
    [Fact]
    public void RoomerSeatsAnAIAndKicksAPlayerWhoChangedCampAndTalked()
    {
        LobbyUserInfo me = Enter("room19a");
        // A join limit of 6 makes 3v3. The roomer takes red seat 0.
        RoomAction.SendCreateRoom(10000, 0, 0, 10, false, 6, PVP);
        PvpRoomInfoSet room = null;
        Assert.True(World.Until(() => (room = FindObject<PvpRoomInfoSet>()) != null && room.redPlayerInfo[0].playerName.text == me.nickName));
        // The menu exists before the seat's select, which the kick below goes through.
        RoomPopupMenu menu = Placeholder.Create<RoomPopupMenu>();
        using (OtherPlayer b = new OtherPlayer("room19b"))
        {
            b.Send("RpcJoinRoom", ServerRoomOf(me).id.ToString(), string.Empty, "0", string.Empty);
            Assert.True(World.Until(() => RoomTeamHelper.GetRoomPlayerDataFromCache(b.Account.uid.ToString()) != null));

            // aiModeSelect is ordered Easy, Hard, Close (see Seats), so index 0 seats an EASY AI
            // in the free red seat 1.
            room.redPlayerInfo[1].aiModeSelect[0].SendMessage("OnPress", true);
            Assert.True(World.Until(() => RoomTeamHelper.GetRoomPlayerDataFromCache("2") != null));
            Assert.Equal(GameValueDefine.PVE_DIFFICULTY_MODE.EASY, RoomTeamHelper.GetRoomPlayerDataFromCache("2").aiMode);

            b.Send("RpcChangeOtherCamp", 3);
            // Red seat 0 holds the roomer and red seat 1 the AI, so the moved player shows at
            // index 2.
            Assert.True(World.Until(() => room.redPlayerInfo[2].playerName.text == b.Nick));
            Assert.Equal(string.Empty, room.bluePlayerInfo[0].playerName.text);
            // Team 1 is red. The joiner started on team 2, blue.
            Assert.Equal(1, RoomTeamHelper.GetRoomPlayerDataFromCache(b.Account.uid.ToString()).teamType);
            // Moving a player leaves the AI's seat and mode as they were.
            Assert.Equal(GameValueDefine.PVE_DIFFICULTY_MODE.EASY, RoomTeamHelper.GetRoomPlayerDataFromCache("2").aiMode);

            b.Send("RpcRoomTalk", "gg");
            // This is the "Talk" label that Seats puts under each talk panel.
            UILabel bubble = room.redPlayerInfo[2].talkPanel.GetComponentInChildren<UILabel>();
            Assert.True(World.Until(() => bubble.text == "gg"));

            // Selecting the seat aims the popup menu at that player before the kick.
            room.redPlayerInfo[2].gameObject.SendMessage("OnSelect", true);
            menu.kicked.SendMessage("OnPress", true);
            b.Wait("RpcUserExit");
            Assert.True(World.Until(() => RoomTeamHelper.GetRoomPlayerDataFromCache(b.Account.uid.ToString()) == null));
        }
    }

    // J13: the match panel queues the player for the mode chosen; a second player waiting for the same mode makes a 1v1
    // room of both, which shows the mode; the match is off when one of them leaves before the battle
    [Fact]
    public void MatchQueueMakesARoomOfTwoPlayers()
    {
        LobbyUserInfo me = Enter("room13a");
        MatchRoomInfoSet match = Placeholder.Create<MatchRoomInfoSet>(null, m =>
        {
            // beginMatch sits two levels under StartMatch, which has the collider, so the click
            // below reaches StartMatch through parent.parent.
            GameObject startBtn = Child(m.gameObject, "StartMatch");
            startBtn.AddComponent<BoxCollider>();
            m.beginMatch.transform.parent = Child(startBtn, "Background").transform;
            m.closeMatch.transform.parent = Child(m.gameObject, "CloseFrame").transform;
        });
        // The mode is chosen by its label text, as the popup list gives it.
        match.OnModeSelectChange("占领");
        match.beginMatch.transform.parent.parent.gameObject.SendMessage("OnClick");
        // Being queued swaps the begin button for the cancel button.
        Assert.True(World.Until(() => match.cancelMatch.gameObject.activeSelf && !match.beginMatch.gameObject.activeSelf));

        using (OtherPlayer b = new OtherPlayer("room13b"))
        {
            // The other player queues for the same mode as the one picked by label above.
            b.Send("RpcBeginMatchTeam", (int)GameValueDefine.PVP_MODE.OCCUPY);
            Assert.True(World.Until(() => RoomTeamHelper.GetRoomPlayerDataFromCache(b.Account.uid.ToString()) != null
                && LoadLinkModel.isCurrentPanel(LoadLinkModel.LOAD_MODEL.PVP_ROOM_PANEL)));
            // The player queued first is on team 1 and the second on team 2.
            Assert.Equal(1, RoomTeamHelper.GetRoomPlayerDataFromCache(me.UID.ToString()).teamType);
            Assert.Equal(2, RoomTeamHelper.GetRoomPlayerDataFromCache(b.Account.uid.ToString()).teamType);
            Assert.Equal(10001, RoomTeamHelper.GetRoomInfoData().mapId);              // the first map offering it
            Assert.True(FindObject<PvpRoomInfoSet>().matchTime.gameObject.activeSelf);
            Assert.True(World.Until(() => FindObject<PvpRoomInfoSet>().modeShowTxt.text == "占领"));
        }
        // the other player gone before the battle, the match is off: back to the lobby
        Assert.True(World.Until(() => LoadLinkModel.isCurrentPanel(LoadLinkModel.LOAD_MODEL.LOBBY)));
        // With the match off, the client's cache drops even the player's own entry.
        Assert.Null(RoomTeamHelper.GetRoomPlayerDataFromCache(me.UID.ToString()));
    }

    // J14: the campaign panel shows the chosen map's prizes at its difficulty and loads its one-key trap layout;
    // its start enters the battle at once; the map won, the next start opens the next map
    [Fact]
    public void CampaignMapStartEntersTheBattle()
    {
        LobbyUserInfo me = Enter("room14a");
        // Starting a battle sets up Netbase, so one must exist before the start.
        BattleHost();
        PveModelInfo pve = CampaignPanel();
        // A map whose collider is off can't be clicked, so 102 stays closed until 101 is won.
        Assert.False(pve.pveMaps[1].collider.enabled);                     // 102 locked
        Assert.Equal("荒野小径", pve.mapName.text);
        Assert.Equal("100", pve.money.text);
        Assert.Equal(3, OneKeyTrapData.lstTrap.Count);

        pve.startGameBtn.SendMessage("OnClick");
        Assert.True(World.Until(() => me.battlePort > 0 && !pve)); // the lobby is unloaded with the level "Loading"
        Assert.Equal("Loading", Application.loadedLevelName);
        GameServer.Battle battle = GameServer.BattleService.Find(me.roomId);
        // The battle holds map 101 of the PVE kind and game mode 0.
        Assert.Equal(new[] { 101, (int)GameValueDefine.PVP_PVE.PVE, 0 }, new[] { battle.mapId, battle.pvpPveFb, battle.gameMode });
        Assert.Equal(battle.token, me.startGameToken);
        Assert.Equal(101, Netbase.Singleton.m_MapID);

        // The battle ends as a win. A fresh login then reads the new campaign progress from the
        // server.
        World.BattleOver("room14a", (int)GameValueDefine.PVP_PVE.PVE, 101, 0, true, 0, 50, 100);
        // This clears the saved panels so the new login starts with none.
        LoadLinkModel.Clear();
        Enter("room14a");
        pve = CampaignPanel();
        Assert.True(pve.pveMaps[1].collider.enabled);
        Assert.False(pve.pveMaps[1].lockMap.activeSelf);
        Assert.True(pve.mapStar[2].gameObject.activeSelf);                 // 101 won with three stars
        UnityEngine.Object.Destroy(pve.gameObject);
    }

    // the campaign panel of the first difficulty with the maps 101 and 102 and the chosen map's three stars
    static PveModelInfo CampaignPanel()
    {
        return Placeholder.Create<PveModelInfo>(null, p =>
        {
            // Three star sprites: the third one active means three stars.
            p.mapStar = new[] { Child(p.gameObject, "Star1").AddComponent<UISprite>(), Child(p.gameObject, "Star2").AddComponent<UISprite>(),
                Child(p.gameObject, "Star3").AddComponent<UISprite>() };
            p.pveMaps = Array.ConvertAll(new[] { 101, 102 }, id => Placeholder.Create<PveMapInfo>("Map" + id, m =>
            {
                m.mapId = id;
                // The colliders give the lock checks something to enable or disable.
                m.gameObject.AddComponent<BoxCollider>();
                // The first difficulty's sprite names make the panel show difficulty 1.
                m.hardSprite.spriteName = "map_hard1";
            }, p.transform));
            p.props = new[] { Child(Child(p.gameObject, "Prop").gameObject, "Icon").AddComponent<UITexture>() };
            p.propNum = new[] { Child(p.props[0].gameObject, "Num").AddComponent<UILabel>() };
            p.mapHard.spriteName = p.pageBefore.spriteName = p.pageNext.spriteName = "hard1";
            p.pageBefore.gameObject.AddComponent<BoxCollider>();
            p.pageNext.gameObject.AddComponent<BoxCollider>();
        });
    }

    // J15: the dungeon room is opened on the first dungeon; a friend invited from the invite list joins with the invite
    // and shows in the room panel
    [Fact]
    public void DungeonRoomInvitedFriendJoins()
    {
        LobbyUserInfo me = Enter("room15a");
        // Dungeon index 0 is the first dungeon.
        PveFBRoomInfoset.CreateRoom(0);
        PveFBRoomInfoset room = null;
        Assert.True(World.Until(() => (room = FindObject<PveFBRoomInfoset>()) != null && room.mapName.text == "女王巢穴"
            && room.playerInfo[0].playerName.text == me.nickName));
        Assert.Equal(GameValueDefine.PVP_PVE.PVE_FB, RoomTeamHelper.GetRoomInfoData().pvpPveFb);
        using (OtherPlayer b = new OtherPlayer("room15b"))
        {
            InvokeFriend row = Placeholder.Create<InvokeFriend>();
            row.SetData(b.Nick, 8, true);
            row.invokeBtn.SendMessage("OnClick");
            // The invitation must reach the friend before he joins with its key.
            b.Wait("RpcInvokeToRoom");
            GameServer.Room server = ServerRoomOf(me);
            // He joins with the server room's invite key, the key the invite gives him.
            b.Send("RpcJoinRoom", server.id.ToString(), string.Empty, "0", server.inviteKey);
            Assert.True(World.Until(() => room.playerInfo[1].playerName.text.Contains(b.Nick)));
            // Seat positions count from 1 while playerInfo counts from 0, so pos 2 is shown in
            // playerInfo[1].
            Assert.Equal(2, RoomTeamHelper.GetRoomPlayerDataFromCache(b.Account.uid.ToString()).pos);
        }
    }

    // J16: the hero picked in the room's hero panel reaches the room status and the player's selected hero; the panel's
    // battle-items tab lists the bag's battle items, and one put in through the compare panel shows in the hero's slot
    [Fact]
    public void PickedHeroReachesTheRoomStatus()
    {
        string error;
        // This is set on the server account before Enter, so the login carries it to the client.
        GameServer.Account.Login("room16a", "pw", out error).openAvator = "1,1:2,1";
        LobbyUserInfo me = Enter("room16a");
        RoomAction.SendCreateRoom(10000, 0, 0, 10, false, 2, PVP);
        PvpRoomInfoSet room = null;
        Assert.True(World.Until(() => (room = FindObject<PvpRoomInfoSet>()) != null && RoomTeamHelper.GetRoomPlayerDataFromCache(me.UID.ToString()) != null));
        // The click goes to the hero button, the icon's parent, and selects the seat's first hero.
        room.roomSelectHero[0].transform.parent.gameObject.SendMessage("OnClick");
        Assert.Equal(StaticData.RoleAct.CrossbowBoy, SelectHero.selectHero);

        SelectHero panel = HeroPanel();
        HeroCard card = Placeholder.Create<HeroCard>(null, c => c.gameObject.AddComponent<BoxCollider>());
        // Hero 1 is the CannonMan: its pick below sets selectHero "1" and selectAvatar CannonMan.
        card.SetDataFromPvpRoom(HeroAttrHelper.GetHeroAttr(1));
        card.gameObject.SendMessage("OnClick");
        Assert.Equal("伊拉塔", panel.heroName.text);
        // Given the hero panel as its content, the tab lists only the FIGHT_Consumables items.
        Placeholder.Create<SelectPropTab>(null, t => { t.propType = new[] { GameValueDefine.PROP_CLASS_TYPE.FIGHT_Consumables }; t.content = panel; });
        Packet speed = null;                                               // the tab opens as the panel's only one
        Assert.True(World.Until(() => (speed = Array.Find(panel.propListGrid.GetComponentsInChildren<Packet>(), p => p.PacketItem.propId == 5003)) != null));
        Assert.Equal(3, panel.propListGrid.transform.childCount);          // 5001, 5002, 5003
        speed.gameObject.SendMessage("OnClick");
        // The compare panel's second slot fills the hero's second battle-item slot.
        panel.equipComparPanel.equiped[1].ChangeBtn.SendMessage("OnClick");
        Assert.Equal(5003, panel.avatorFightProps[1].PacketItem.propId);
        Assert.True(World.Until(() => me.fightUseProp[(int)StaticData.RoleAct.CannonMan].Count == 2));
        // Only the submit sends the pick to the room status.
        panel.submit.SendMessage("OnClick");
        Assert.True(World.Until(() => RoomTeamHelper.GetRoomPlayerDataFromCache(me.UID.ToString()).selectHero == "1"));
        Assert.Equal(StaticData.RoleAct.CannonMan, me.selectAvatar);
    }

    // the room list: rooms with more players first, full rooms last, 15 rooms a page; the next-page button stops at
    // the last page (rooms of 4 seats with 4, 3, 2, 1 players in turn)
    [Theory]
    [InlineData(3, 1)]
    [InlineData(16, 2)]
    [InlineData(31, 3)]
    public void RoomListSortsFullRoomsLastAndPagesFifteen(int rooms, int pages)
    {
        // Each data row gets its own account, so the rows share no server state.
        Enter("room20_" + rooms);
        PvpLobbyHome home = Placeholder.Create<PvpLobbyHome>();
        LobbyRoomList list = RoomList(home);
        List<string> rows = new List<string>();
        for (int i = 0; i < rooms; i++)
        {
            // The player count cycles 4, 3, 2, 1 over 4 seats: i = 0 gives 4/4 (full), i = 1 gives
            // 3/4, i = 4 gives 4/4 again.
            rows.Add("1," + (9000 + i) + ",r" + i + ",0," + (4 - i % 4) + ",4,10000,False,1");
        }
        LoadAllCustomRPC.Dispatch("RpcGetRoomListBack", new object[] { string.Join(";", rows) });
        // Pages are rooms / 15 rounded up: 3 gives 1, 16 gives 2, 31 gives 3.
        Assert.True(World.Until(() => list.totalPageNum.text == pages.ToString() && Shown(list).Count == Math.Min(rooms, 15)));
        // Full rooms sort last, so the first row is a 3/4 room.
        Assert.Equal("3/4", Shown(list)[0]);

        // From page 1, this is one click more than reaching the last page needs, so the page count
        // below proves the button stops there.
        for (int page = 1; page <= pages; page++)
        {
            home.nextPage.SendMessage("OnClick");
            // The step lets the list redraw the page between clicks.
            World.Step(0.5f);
        }
        List<string> last = Shown(list);
        Assert.Equal(pages.ToString(), list.curPageNum.text);
        // The last page holds the rest: 3 gives 3, 16 gives 1, 31 gives 1.
        Assert.Equal(rooms - 15 * (pages - 1), last.Count);
        // With 3 rooms the order is 3/4, 2/4, 4/4, so even one page ends on the full room.
        Assert.Equal("4/4", last[last.Count - 1]);
    }

    // the players of the rows the list shows, in their order
    static List<string> Shown(LobbyRoomList list)
    {
        List<string> shown = new List<string>();
        foreach (Transform row in list.GetComponent<UIGrid>().GetSortPositionTrans())
        {
            // Only active rows count as shown.
            if (row.gameObject.activeSelf)
            {
                shown.Add(row.GetComponent<LobbyRoom>().number.text);
            }
        }
        return shown;
    }

    // a create the server refuses (a win value the map lacks) gets CreateRoomErrorReturn, which gives the lobby its create
    // and join buttons back
    [Fact]
    public void CreateTheServerRefusesGivesTheLobbyButtonsBack()
    {
        Enter("room21a");
        PvpLobbyHome home = Placeholder.Create<PvpLobbyHome>();
        home.createPvpRoom.SendMessage("OnClick");
        // The create button is locked on click until an answer comes back.
        Assert.False(home.createPvpRoom.collider.enabled);
        PvpCreateChangeRoom create = FindObject<PvpCreateChangeRoom>();
        // Map 10000 lacks a win value of 15, so the server refuses the create.
        create.setCurrentMap(MapInfoHelper.GetMapInfo(GameValueDefine.PVP_PVE.PVP, 10000), 0, 0, 15, 4);
        create.createRoom.SendMessage("OnClick");
        Assert.True(World.Until(() => home.createPvpRoom.collider.enabled && home.randomJoinPvp.collider.enabled));
        // After the refusal the client holds no room info.
        Assert.False(RoomTeamHelper.GetRoomInfoData().isInit);
    }

    // J12: the lobby's single-AI button opens a room against AI at once, without the create-room panel
    [Fact]
    public void SingleAIButtonOpensARoomAgainstAI()
    {
        LobbyUserInfo me = Enter("room22a");
        Placeholder.Create<PvpLobbyHome>().singleAI.SendMessage("OnClick");
        Assert.True(World.Until(() => FindObject<PvpRoomInfoSet>() != null && RoomTeamHelper.GetRoomInfoData().isSingleAI));
        Assert.Null(FindObject<PvpCreateChangeRoom>());
        Assert.True(me.isRoomer);
    }

    // a room push is marked with its kind (PVP_PVE): the room info reaches the room panel of that kind, not the other
    // kind's panel open beside it
    [Theory]
    [InlineData(GameValueDefine.PVP_PVE.PVP, 10000, 0, 10, 2)]
    [InlineData(GameValueDefine.PVP_PVE.PVE_FB, 1001, 0, 0, 3)]
    public void RoomInfoReachesThePanelOfItsKind(GameValueDefine.PVP_PVE kind, int mapId, int mode, int winValue, int limit)
    {
        Enter("room22_" + (int)kind);
        bool pvp = kind == GameValueDefine.PVP_PVE.PVP;
        // The panel stack is set to one kind while the other kind's prefab is instantiated beside
        // it, so both panels exist.
        LoadLinkModel.LoadModel(pvp ? LoadLinkModel.LOAD_MODEL.PVP_ROOM_PANEL : LoadLinkModel.LOAD_MODEL.FB_ROOM_PANEL);
        UnityEngine.Object.Instantiate(Resources.Load(pvp ? "GUI/Prefabs/PVEFBRoom" : "GUI/Prefabs/PVPRoom"));
        PvpRoomInfoSet pvpRoom = FindObject<PvpRoomInfoSet>();
        PveFBRoomInfoset fbRoom = FindObject<PveFBRoomInfoset>();
        RoomAction.SendCreateRoom(mapId, mode, 0, winValue, false, limit, (int)kind);
        string name = MapInfoHelper.GetMapInfo(kind, mapId).name;
        Assert.True(World.Until(() => (pvp ? pvpRoom.mapName : fbRoom.mapName).text == name));
        // The other kind's map label stays empty.
        Assert.Equal(string.Empty, (pvp ? fbRoom.mapName : pvpRoom.mapName).text);
    }

    // ---- shared setup ----

    static T FindObject<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    // the server's record of the room the player is in
    static GameServer.Room ServerRoomOf(LobbyUserInfo me)
    {
        // The result is null when the player is in no room.
        return GameServer.Room.All().Find(r => r.members.Exists(m => m.Uid == me.UID));
    }

    // the boot scene's battle connection object, which the start of a battle sets up
    static void BattleHost()
    {
        // ReferenceEquals bypasses Unity's == null for destroyed objects, so only a missing
        // Netbase is created.
        if (ReferenceEquals(Netbase.Singleton, null)) Placeholder.Create<Netbase>();
    }

    // the room's hero panel (SelectHero): three skill frames and icons per suite, two battle-item slots, and the compare
    // panel's two slots
    static SelectHero HeroPanel()
    {
        return Placeholder.Create<SelectHero>(null, s =>
        {
            s.skill_frame = new UISprite[6];
            s.skill1 = new UITexture[3];
            s.skill2 = new UITexture[3];
            for (int i = 0; i < 6; i++)
            {
                s.skill_frame[i] = Child(s.gameObject, "Frame" + i).AddComponent<UISprite>();
                (i < 3 ? s.skill1 : s.skill2)[i % 3] = Child(s.gameObject, "Skill" + i).AddComponent<UITexture>();
            }
            s.skill_select = new[] { Child(s.gameObject, "Suite1"), Child(s.gameObject, "Suite2") };
            s.equipComparPanel.change.icon = Child(s.equipComparPanel.change.gameObject, "Icon").AddComponent<UITexture>();
            s.equipComparPanel.change.ChangeBtn = Child(s.equipComparPanel.change.gameObject, "ChangeBtn");
            s.equipComparPanel.equiped = new[] { Placeholder.Create<ComparPropInfo>(null, null, s.transform), Placeholder.Create<ComparPropInfo>(null, null, s.transform) };
            s.avatorFightProps = new[] { Placeholder.Create<AvatorFightPropSlot>(null, null, s.transform), Placeholder.Create<AvatorFightPropSlot>(null, null, s.transform) };
        });
    }

    // the prefabs of the room panels, which the project lacks: their scripts, seats and hero slots (GUI/Prefabs/PVPRoom,
    // PVEFBRoom), and the create-or-change-room panel, whose mode and team-size buttons have a background sprite
    public static void RoomPanels()
    {
        GameObject loaded = Resources.Load("GUI/Prefabs/PVPRoom") as GameObject;
        // Once the prefabs are registered, later Enter calls keep them.
        if (loaded != null && loaded.GetComponent<PvpRoomInfoSet>() != null)
        {
            return;
        }
        Placeholder.ResourcePrefab("GUI/Prefabs/PVPRoom", go =>
        {
            PvpRoomInfoSet p = go.AddComponent<PvpRoomInfoSet>();
            BlankParts(p);
            p.mapImg.transform.parent = Child(go, "MapFrame").transform;
            p.redPlayerInfo = Seats(go, 3);
            p.bluePlayerInfo = Seats(go, 3);
            p.selectTxt = new GameObject[3];
            p.roomSelectHero = HeroSlots(go, p.selectTxt);
        });
        Placeholder.ResourcePrefab("GUI/Prefabs/PVEFBRoom", go =>
        {
            PveFBRoomInfoset p = go.AddComponent<PveFBRoomInfoset>();
            BlankParts(p);
            p.playerInfo = Seats(go, 3);
            p.selectTxt = new GameObject[3];
            p.roomSelectHero = HeroSlots(go, p.selectTxt);
            p.bossNodePrefab = Placeholder.Prefab<IconTextInfo>().gameObject;
        });
        Placeholder.ResourcePrefab("GUI/Prefabs/CreateChangeRoom", go =>
        {
            PvpCreateChangeRoom p = go.AddComponent<PvpCreateChangeRoom>();
            BlankParts(p);
            p.modeSelect = Child(go, "ModeSelect");
            p.vsSelect = Child(go, "VsSelect");
            foreach (GameObject button in new[] { p.modeSelect, p.vsSelect })
            {
                button.AddComponent<BoxCollider>();
                Child(button, "BG").AddComponent<UISprite>();
            }
        });
    }

    // the panel's empty references to its UI parts get blank children, as Placeholder.Create gives them
    static void BlankParts(Component panel)
    {
        foreach (FieldInfo f in panel.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            // Only null Component fields are filled, since AddComponent can't make an abstract
            // type. GameObject fields such as modeSelect stay null and are set by hand.
            if (f.GetValue(panel) == null && typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract)
            {
                f.SetValue(panel, Child(panel.gameObject, f.Name).AddComponent(f.FieldType));
            }
        }
    }

    // a player's seat: the AI mode buttons hold a label named Easy, Hard, Close; the talk bubble holds a label
    static RoomPlayerInfo[] Seats(GameObject panel, int count)
    {
        RoomPlayerInfo[] seats = new RoomPlayerInfo[count];
        for (int i = 0; i < count; i++)
        {
            seats[i] = Placeholder.Prefab<RoomPlayerInfo>("Seat" + i, s =>
            {
                s.gameObject.AddComponent<BoxCollider>();
                s.aiModeSelect = new[] { Child(s.gameObject, "EasyBtn"), Child(s.gameObject, "HardBtn"), Child(s.gameObject, "CloseBtn") };
                // Each label is named after its button without "Btn": EasyBtn gives Easy.
                foreach (GameObject mode in s.aiModeSelect) Child(mode, mode.name.Replace("Btn", string.Empty)).AddComponent<UILabel>();
                Child(s.talkPanel.gameObject, "Talk").AddComponent<UILabel>();
            });
            seats[i].transform.parent = panel.transform;
        }
        return seats;
    }

    // per seat: the hero button "1".."3" holding the hero's icon, beside the frame of the "select" mark
    static UITexture[] HeroSlots(GameObject panel, GameObject[] selectTxt)
    {
        UITexture[] icons = new UITexture[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject seat = Child(panel, "Hero" + (i + 1));
            selectTxt[i] = Child(Child(seat, "SelectFrame"), "Select");
            // The button and its icon share the name "1".."3".
            GameObject button = Child(seat, (i + 1).ToString());
            button.AddComponent<BoxCollider>();
            icons[i] = Child(button, (i + 1).ToString()).AddComponent<UITexture>();
        }
        return icons;
    }

    // logs in (a fresh account: no room) and forgets the client's room state
    static LobbyUserInfo Enter(string account)
    {
        LobbyUserInfo me = World.Login(account);
        // The room prefabs must exist before any room push opens a panel.
        RoomPanels();
        RoomTeamHelper.CleanData(true);
        HallRoomListHelper.Clear();
        PopupTipInfoMsg.Clear();
        return me;
    }
}
