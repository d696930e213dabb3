using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Chat, GM commands and the debug console, friends, guilds and the leaderboard, against the stand-in server; the
// other players are OtherPlayer clients.
public class SocialTests
{
    // J17: a world chat line typed in the chat panel has its bad words masked before it goes out; the server passes it
    // to the other players and theirs comes into the panel; a line sent within 1.5 s of the last is refused
    [Fact]
    public void ChatIsFilteredSentAndReceived()
    {
        World.Login("chat1");
        using (OtherPlayer other = new OtherPlayer("chat1b"))
        {
            ChatPanel chat = ChatWindow();
            // More than 1.5 s passes before the first line, so the spam check cannot refuse it,
            // whatever time it counts from.
            World.Step(2f);
            Say(chat, "you fuck off");
            // The other player gets the line already masked, so the filter runs before the line is
            // sent, not when it is shown.
            Assert.Equal(new object[] { "chat1", "you **** off", 1 }, other.Wait("RpcChatBack"));
            Assert.Contains("you **** off", Lines(chat));

            // Sent at once after the last line, so it falls inside the 1.5 s limit; the refusal
            // shows as a line in the panel, and nothing goes out.
            Say(chat, "again");
            Assert.Contains("请不要刷屏", Lines(chat));

            other.Send("RpcChat", 1, "chat1b", "hello all");
            Assert.True(World.Until(() => Lines(chat).Contains("hello all")));
            chat.gameObject.SetActive(false);
            chat.gameObject.SetActive(true);                                  // reopened: its history once
            // Exactly these two lines come back. The spam notice is not kept in the history, and
            // reopening must not add the kept lines a second time.
            World.Step(1f);
            Assert.Equal(new[] { "you **** off", "hello all" }, Lines(chat));
            NGUITools.Destroy(chat.gameObject);
        }
    }

    // the bad-word filter (goodwords over ShieldingWord): each listed word is masked where it stands, a word cut short
    // or a near miss is not
    [Theory]
    [InlineData("fuck you", "**** you")]
    [InlineData("shitshit", "********")]
    [InlineData("sshit", "s****")]
    [InlineData("fufuck", "fu****")]
    [InlineData("a傻逼b", "a**b")]
    [InlineData("操你妈的", "***的")]
    [InlineData("fuc", "fuc")]
    [InlineData("shi t", "shi t")]
    [InlineData("hello", "hello")]
    public void BadWordsAreMasked(string said, string sent)
    {
        // Boot loads the bad-word table the filter reads.
        World.Boot();
        // The filter rewrites the string through ref with one star per masked character, so the
        // length is kept. "fufuck" shows that matching starts again after a failed "fu", so the
        // "fuck" inside is still found.
        goodwords.goodwords.instance.filter(ref said);
        Assert.Equal(sent, said);
    }

    // J18: a GM command typed into chat goes to the server (money, diamonds set and pushed back) and is not shown as a
    // chat line; "fps" is the client's own; the debug console, opened with four corners touched, runs its own commands
    // and the game's (the fps switch)
    [Fact]
    public void GmCommandsAndTheDebugConsole()
    {
        LobbyUserInfo me = World.Login("gm1");
        ChatPanel chat = ChatWindow();
        World.Step(2f);
        Say(chat, "!Cmd@ rmb 300");
        // The server sets the amount and pushes it back; the client's money changes only when that
        // push arrives.
        Assert.True(World.Until(() => me.GetMoney(GameValueDefine.GAME_COIN_TYPE.COIN_RMB) == 300));
        Assert.Equal(300, Account("gm1").rmb);
        // Waits out the 1.5 s spam limit, or the next command would be refused.
        World.Step(2f);
        // Starts from false, so the check below can pass only through the command.
        warGUIfps.isShowFps = false;
        Say(chat, "!Cmd@ fps 1");
        // No wait here: "fps" is handled on the client at once, with no server round trip.
        Assert.True(warGUIfps.isShowFps);
        Assert.DoesNotContain(Lines(chat), l => l.Contains("Cmd@"));
        NGUITools.Destroy(chat.gameObject);

        global::Console console = global::Console.I();
        Assert.False(console.isShow);
        // All four corners are touched at the same time, and one OnGUI call must see them
        // together.
        foreach (Vector2 corner in new[] { Vector2.zero, new Vector2(Screen.width, 0), new Vector2(0, Screen.height),
            new Vector2(Screen.width, Screen.height) })
        {
            Input.touches.Add(new Touch { position = corner });
        }
        console.SendMessage("OnGUI");
        // Cleared so that later OnGUI calls do not see the corners again.
        Input.touches.Clear();
        Assert.True(console.isShow);
        Type(console, "fps 0");                                             // the console's game commands
        Assert.False(warGUIfps.isShowFps);
        Type(console, "find close");
        // Copy puts the whole console output on the clipboard, so the fps line from the earlier
        // command is still there.
        Type(console, "copy");
        Assert.Contains("当前fps状态为:False", NGUITools.clipboard);
        Assert.Contains("共找到1条", NGUITools.clipboard);
        Assert.Contains("2|close 关闭控制台", NGUITools.clipboard);
        Type(console, "close");
        Assert.False(console.isShow);
    }

    // J19: a friend added from the social panel is asked (his settings say so) and, once he accepts, listed online; a
    // face-to-face fight asked from his menu shows the waiting tip until he refuses, which a toast tells; his detail
    // shows in the player view with his record; deleting him empties the list; a fight asked of him offline gets the
    // server's error; a fight another player asks, accepted in the dialog, puts both in a room
    [Fact]
    public void FriendsFightRequestsAndDetail()
    {
        LobbyUserInfo me = World.Login("fr1");
        using (OtherPlayer bob = new OtherPlayer("fr1b"))
        {
            // Bob's settings decide how a friend request to him is handled. The wait makes sure
            // the server holds them before the request is sent.
            bob.Send("RpcGameSetting", "0,1,0.5,0.5,0.2,0,1,0,0,0");
            World.Until(() => bob.Account.setting.Length > 0);
            // Only one UICamera is kept for the run; it is made only when an earlier test has not
            // left one.
            if (!UICamera.currentCamera) new GameObject("UICamera").AddComponent<Camera>().gameObject.AddComponent<UICamera>();
            SocialPanel social = SocialWindow();
            SocialTab tab = Placeholder.Create<SocialTab>(null, t => t.content = social);
            PopupTipInfoPopup toast = Placeholder.Create<PopupTipInfoPopup>(null, t => t.infoLvl = PopupTipInfoPopup.INFO_LVL.USER);

            social.addFriendBtn.SendMessage("OnClick");
            social.input.text = "fr1b";
            social.sendAddFriend.SendMessage("OnClick");
            // The request's second value is sent back untouched, so the test does not depend on
            // its form.
            object[] asked = bob.Wait("RpcFriendReq");
            Assert.Equal("fr1", asked[0]);
            bob.Send("RpcFriendReqList", asked[1], true);
            Assert.True(World.Until(() => Rows(social).Count == 1));
            SocialPrefab row = Rows(social)[0];
            Assert.Equal("fr1b", row.userName.text);
            Assert.Equal("在线", row.userStatus.text);

            row.SendMessage("OnClick");
            // The friend menu's buttons act on OnPress(true), not OnClick.
            social.popupMenu.pk.SendMessage("OnPress", true);
            object[] fight = bob.Wait("RpcF2FFightBack");
            Assert.Equal("fr1", fight[1]);
            Assert.True(social.f2fTip.transform.parent.gameObject.activeSelf);
            // Answering 1 is the refusal that the toast then reports.
            bob.Send("RpcF2FFightResp", 1, fight[2]);
            Assert.True(World.Until(() => toast.msgTxt.text == "fr1b 拒绝了你的请求"));
            Assert.False(social.f2fTip.transform.parent.gameObject.activeSelf);

            // The view exists before detail is pressed, so the answer has somewhere to land.
            PersonView view = Placeholder.Create<PersonView>();
            GameServer.Account record = bob.Account;
            // Win rate is 3 of 4 battles, 75%, and flee rate is 1 of 4, 25%; kills, deaths and
            // battles show as they are.
            record.battles = 4; record.wins = 3; record.kills = 12; record.deaths = 5; record.flees = 1;
            social.popupMenu.detail.SendMessage("OnPress", true);
            Assert.True(World.Until(() => view.nick.text == "fr1b"));
            Assert.Equal("Lv 1", view.lvl.text);
            Assert.Equal(new[] { "12", "5", "4", "75%", "25%" }, new[] { view.kill.text, view.dead.text, view.count.text, view.winRate.text, view.fleeRate.text });

            social.popupMenu.delete.SendMessage("OnPress", true);
            Assert.True(World.Until(() => me.friends.Count == 0));
            // Rows counts only active rows; the step gives the panel time to drop the deleted one.
            World.Step(0.5f);
            Assert.Empty(Rows(social));
            Assert.Empty(bob.Account.friends);

            // The menu still targets bob, so the fight request below is made of a player who is
            // offline.
            bob.Dispose();
            World.Until(() => !bob.Account.Online);
            social.popupMenu.pk.SendMessage("OnPress", true);
            Assert.True(World.Until(() => toast.msgTxt.text == "对方不在线"));
            NGUITools.Destroy(view.gameObject);
            NGUITools.Destroy(toast.gameObject);
            NGUITools.Destroy(social.gameObject);
            NGUITools.Destroy(tab.gameObject);
        }
        using (OtherPlayer carol = new OtherPlayer("fr1c"))
        {
            AlertWindow alert = World.Window<AlertWindow>();
            RoomTests.RoomPanels();
            // Clears room data cached by earlier tests, so the lookups below find only this room.
            RoomTeamHelper.CleanData(true);
            carol.Send("RpcF2FFight", "fr1");
            Assert.True(World.Until(() => alert.messageLabel.text.Contains("fr1c")));
            alert.okBtn.SendMessage("OnClick");
            RoomPlayerData asker = null;
            Assert.True(World.Until(() => (asker = RoomTeamHelper.GetRoomPlayerDataFromCache(carol.Account.uid.ToString())) != null));
            // The one who asked owns the room and sits in team 1; the one who accepted sits in
            // team 2.
            Assert.True(asker.isRoomer);
            Assert.Equal(new[] { 1, 2 }, new[] { asker.teamType, RoomTeamHelper.GetRoomPlayerDataFromCache(me.UID.ToString()).teamType });
            Assert.True(World.Until(() => Object.FindObjectOfType<PvpRoomInfoSet>().bluePlayerInfo[0].playerName.text == me.nickName));
            carol.Wait("RpcRoomInfoPushBack");                              // the asker is given the room too
            // Leaves the room so that later tests start outside it; carol is told of the exit.
            JALMENO.RPC.RoomAction.SendExitRoom();
            carol.Wait("RpcUserExit");
            NGUITools.Destroy(alert.gameObject);
        }
    }

    // J20: a guild created from the team panel shows with its captain; the captain publishes a bulletin, invites a
    // player (he accepts), appoints him officer and kicks him (confirmed) from his member menu, invites him again and
    // hands him the captaincy; he hands it back; a new start keeps the captain in the guild, and he disbands it
    // (confirmed)
    [Fact]
    public void GuildIsCreatedRunAndDisbanded()
    {
        LobbyUserInfo me = World.Login("gd1");
        using (OtherPlayer bob = new OtherPlayer("gd1b"))
        {
            // The confirm box exists before the kick and the disband that need it.
            MsgBoxWindow confirm = World.Window<MsgBoxWindow>();
            TeamPanel team = TeamWindow();
            team.btnCreateTeam.SendMessage("OnClick");
            team.createTeamName.text = "Wolves";
            team.btnCreateTeamConfirm.SendMessage("OnClick");
            Assert.True(World.Until(() => team.teamName.text == "Wolves"));
            Assert.Equal("gd1", team.teamCaptainName.text);
            // The captain's post is 512; a plain member's is 0 and an officer's 1, as the later
            // checks read them.
            Assert.Equal(512, me.unionPos);
            // The disband control shows only for the captain.
            Assert.True(team.disbandTeamSprite.activeSelf);

            team.teamBulletin.text = "HuntAtDusk";
            team.btnPublishBulletin.SendMessage("OnClick");
            Assert.True(World.Until(() => me.teamInfoData.bulletin == "HuntAtDusk"));

            Invite(team, bob);
            Member(team, "gd1b").SendMessage("OnClick");
            team.functionPanel.btnAppointPosition.SendMessage("OnClick");
            Assert.True(World.Until(() => Post(me, "gd1b") == 1));

            Member(team, "gd1b").SendMessage("OnClick");
            team.functionPanel.btnKickOut.SendMessage("OnClick");
            confirm.okBtn.SendMessage("OnClick");
            Assert.True(World.Until(() => me.teamInfoData.teamMems.Count == 1));
            // The kick is checked on the server's record, not only on the client's list.
            Assert.Null(bob.Account.guild);

            Invite(team, bob);
            Member(team, "gd1b").SendMessage("OnClick");
            team.functionPanel.btnChangeCaptain.SendMessage("OnClick");
            Assert.True(World.Until(() => Post(me, "gd1b") == 512));
            // Handing over the captaincy drops the old captain to a plain member.
            Assert.Equal(0, Post(me, "gd1"));

            bob.Send("RPCChangeCaptain", "gd1");
            Assert.True(World.Until(() => Post(me, "gd1") == 512));
            Assert.Equal(0, Post(me, "gd1b"));

            // A fresh login must still place the captain in the same guild on the server.
            me = World.Login("gd1");
            Assert.Equal(Account("gd1").guild.id, me.unionId);
            team.btnDisbandTeam.SendMessage("OnClick");
            Assert.Equal("确定解散战队吗？", confirm.msg.text);
            confirm.okBtn.SendMessage("OnClick");
            Assert.True(World.Until(() => me.unionId == 0));
            Assert.Null(bob.Account.guild);
            // The other member is told of the disband.
            bob.Wait("RPCOnDisbandGuild");
            NGUITools.Destroy(team.gameObject);
            NGUITools.Destroy(confirm.gameObject);
        }
    }

    // J21: the match-score leaderboard fills from the server's ranking when its tab opens: rows in rank order with
    // name, level, score and title, the top three marked; the player's own header (given at hall login) shows the
    // rank and score the ranking gives him
    [Fact]
    public void LeaderboardFillsFromTheServersRanking()
    {
        World.Login("top1");
        Account("top1b").matchScore = 1300;
        Account("top1c").matchScore = 1280;
        // 1290 sits between the two others, so the player should rank second.
        JALMENO.RPC.SystemAction.SendGMCommond("score", "1290");
        World.Until(() => Account("top1").matchScore == 1290);
        // The header is given at hall login, so the new score shows only after logging in again.
        World.Login("top1");
        UIFont font = new GameObject("Font").AddComponent<UIFont>();
        UserDataTopList board = Placeholder.Create<UserDataTopList>(null, b => b.myRank.font = font);
        TopTab tab = Placeholder.Create<TopTab>(null, t => t.content = board);

        // Waits until page 1 of the ranking has arrived and the grid holds one row per entry.
        Assert.True(World.Until(() => TopDataHelper.GetTopDatas(TopTab.TOP_UI.MatchScore, 1) != null
            && board.contentGrid.transform.childCount == TopDataHelper.GetTopDatas(TopTab.TOP_UI.MatchScore, 1).Count));
        MingRenTang[] rows = board.contentGrid.GetComponentsInChildren<MingRenTang>();
        // Rows follow score order: 1300, 1290, 1280.
        Assert.Equal(new[] { "top1b", "top1", "top1c" },
            new[] { rows[0].userName.text, rows[1].userName.text, rows[2].userName.text });
        Assert.Equal("1300", rows[0].rankData.text);
        // The title comes from the score, so neighbouring scores can carry different titles.
        Assert.Equal("士官", rows[0].title.text);
        Assert.Equal("列兵", rows[1].title.text);
        Assert.Equal("icon_mrt_No2", rows[1].topIcon.spriteName);
        Assert.Equal("1", rows[2].userLvl.text);
        Assert.Equal(new[] { "2", "1290", "1" }, new[] { board.myRank.text, board.myTopData.text, board.myLvl.text });
        NGUITools.Destroy(tab.gameObject);
        NGUITools.Destroy(board.gameObject);
    }

    /// <summary>
    /// Gives the server's record for the name by logging in with a fixed password; the error is not
    /// read.
    /// </summary>
    static GameServer.Account Account(string name)
    {
        string error;
        return GameServer.Account.Login(name, "pw", out error);
    }

    // the team panel with its member and guild row prefabs, as its prefab has them
    static TeamPanel TeamWindow()
    {
        return Placeholder.Create<TeamPanel>(null, t =>
        {
            t.teamBulletin.gameObject.AddComponent<BoxCollider>();
            t.memListPrefab = Placeholder.Create<TeamMemInfoContent>().gameObject;
            t.teamListPrefab = Placeholder.Create<TeamInfoContent>().gameObject;
        });
    }

    // the captain invites the other player from the team panel and he accepts; the panel is shown again to list him
    static void Invite(TeamPanel team, OtherPlayer other)
    {
        team.addMemNick.text = other.Nick;
        team.btnInviteJoinTeam.SendMessage("OnClick");
        object[] invite = other.Wait("RPCInviteUJoinGuild");
        other.Send("RPCInviteUJoinGuildRet", invite[0]);
        // A post of 0 shows he joined as a plain member.
        Assert.True(World.Until(() => Post(UserDataHelper.GetPrivateUserData(), other.Nick) == 0));
        // The member list is built when the panel is shown, so it is hidden and shown again to
        // list him.
        team.gameObject.SetActive(false);
        team.gameObject.SetActive(true);
        World.Step(0.5f);
    }

    /// <summary>
    /// Gives null when no row carries the nick; callers use the result at once, so a missing member
    /// fails the test there.
    /// </summary>
    static GameObject Member(TeamPanel team, string nick)
    {
        foreach (TeamMemInfoContent row in team.memListGrid.GetComponentsInChildren<TeamMemInfoContent>())
        {
            if (row.GetNick() == nick) return row.gameObject;
        }
        return null;
    }

    // a member's post as the client's guild data has it, -1 when not a member
    static int Post(LobbyUserInfo me, string nick)
    {
        TeamMemInfoData mem = me.teamInfoData.teamMems.Find(m => m.nick == nick);
        return mem == null ? -1 : mem.post;
    }

    // types a line into the chat panel and presses send
    static void Say(ChatPanel chat, string line)
    {
        chat.inputTxt.text = line;
        chat.send.SendMessage("OnClick");
    }

    // the chat panel with its line prefab, the labels measured with a font
    static ChatPanel ChatWindow()
    {
        UIFont font = new GameObject("Font").AddComponent<UIFont>();
        return Placeholder.Create<ChatPanel>(null, c =>
        {
            c.inputName.gameObject.AddComponent<BoxCollider>();
            c.inputTxt.gameObject.AddComponent<BoxCollider>();
            foreach (UILabel label in c.prefab.GetComponentsInChildren<UILabel>(true))
            {
                label.font = font;
                label.lineWidth = 400;
            }
        });
    }

    static List<string> Lines(ChatPanel chat)
    {
        List<string> lines = new List<string>();
        // Includes inactive rows, so hidden lines count too.
        foreach (ChatContent line in chat.contentGrid.GetComponentsInChildren<ChatContent>(true))
        {
            lines.Add(line.chatContent.text);
        }
        return lines;
    }

    // types a command into the console's field, key by key, and presses Return, as OnGUI gets the keys
    static void Type(global::Console console, string command)
    {
        foreach (char c in command)
        {
            Event.current = new Event { type = EventType.KeyDown, character = c };
            console.SendMessage("OnGUI");
        }
        Event.current = new Event { type = EventType.KeyDown, keyCode = KeyCode.Return };
        console.SendMessage("OnGUI");
        // Cleared so that later OnGUI calls see no key.
        Event.current = new Event();
    }

    // the social panel as its prefab has it: the add-friend box and the fight tip in nodes of their own, the friend
    // menu's buttons labelled
    static SocialPanel SocialWindow()
    {
        return Placeholder.Create<SocialPanel>(null, s =>
        {
            // The panel shows and hides these through their parent, as the fight-tip checks read
            // it, so each needs a parent of its own.
            Node(s.sendAddFriend.transform, s.input.transform);
            Node(s.f2fTip.transform);
            foreach (GameObject button in new[] { s.popupMenu.detail, s.popupMenu.delete, s.popupMenu.pk, s.popupMenu.team })
            {
                new GameObject("Label").AddComponent<UILabel>().transform.parent = button.transform;
            }
        });
    }

    // puts the objects under a node of their own, beside them
    static void Node(params Transform[] objects)
    {
        // At least one object is needed; the node takes its name and place from the first.
        Transform node = new GameObject(objects[0].name + "Node").transform;
        node.parent = objects[0].parent;
        foreach (Transform t in objects)
        {
            t.parent = node;
        }
    }

    static List<SocialPrefab> Rows(SocialPanel social)
    {
        List<SocialPrefab> rows = new List<SocialPrefab>();
        // Active rows only, so a row that is hidden but not yet destroyed does not count.
        foreach (SocialPrefab row in social.contentGrid.GetComponentsInChildren<SocialPrefab>(false))
        {
            rows.Add(row);
        }
        return rows;
    }
}
