using UnityEngine;
using Xunit;

// The lobby shell and the session, against the stand-in server: first login, heartbeat and logout, settings, the
// window and dialog framework, the lobby home and the player's state pushes.
public class LobbyTests
{
    // J3: a first login takes the server's proposed nick (random-name button, then OK), gets its first hero with the
    // skills its level opens (which the guide battle's hero reads) and is offered the guide battle
    [Fact]
    public void FirstLoginSetsNickAndOffersGuideBattle()
    {
        // The guide panel's prefab is registered before login, so the guide panel can open once
        // the nick is set.
        World.Login("newnk1");
        World.Effects();
        World.Prefab<StartGuideByName>(LoadLinkModel.LOAD_MODEL.START_GUIDE_PANEL);
        // The guide button writes the map id into Netbase.Singleton (checked below), so one must
        // exist.
        if (!Netbase.Singleton) new GameObject("Netbase").AddComponent<Netbase>();
        SetUserNick panel = Placeholder.Create<SetUserNick>(null, p =>
        {
            p.nickTip.text = "taken|bad";
            p.randomNameBtn.AddComponent<Animation>();
            p.nickInput.gameObject.AddComponent<BoxCollider>();
        });

        panel.randomNameBtn.SendMessage("OnClick");
        // The random-name button fills the input from the server's proposal, which takes some
        // frames.
        Assert.True(World.Until(() => panel.nickInput.text.Length > 0));
        string nick = panel.nickInput.text;
        // Drains every toast queued so far, so that the one read after OK is the new hero's; the
        // loop ends when the queue gives null.
        while (PopupTipInfoMsg.GetMsg(UserDataHelper.GetPrivateUserData()) != null) { }
        panel.okBtn.SendMessage("OnClick");

        Assert.True(World.Until(() => LoadLinkModel.isCurrentPanel(LoadLinkModel.LOAD_MODEL.START_GUIDE_PANEL)));
        PopupMsg toast = PopupTipInfoMsg.GetMsg(UserDataHelper.GetPrivateUserData());
        Assert.Equal("NEW_HERO", toast.data);                   // the new hero's toast names it
        Assert.Equal(HeroAttrHelper.GetHeroAttr(2).name, toast.replaceStr);
        Assert.Equal(nick, UserDataHelper.GetPrivateUserData().nickName);
        Assert.Equal(nick, Account("newnk1").nick);
        // A level-one hero has exactly one skill open, "20", and no others.
        Assert.Equal(new[] { "20" }, UserDataHelper.GetPrivateUserData().userSkill[StaticData.RoleAct.CrossbowBoy].ConvertAll(k => k.skillIdStr));
        StartGuideByName guide = Object.FindObjectOfType<StartGuideByName>();
        Assert.True(guide.guideTip.activeSelf);

        guide.startGuideBtn.SendMessage("OnClick");
        // The map id is set at once on the click, before the server answers.
        Assert.Equal(2, Netbase.Singleton.m_MapID);
        Assert.True(World.Until(() => Account("newnk1").guideId == (int)GameEnum.GuideID.GUIDE_NAME_OPERATE));
        // One short step lets the scene load begin after the guide id is stored.
        World.Step(0.1f);
        Assert.Equal("Loading", Application.loadedLevelName);
    }

    // J4: CheckConnect's timer sends the heartbeat "h" while online; leaving a battle destroys its objects and brings
    // the saved panel back; logging out (the login scene's ClearResoures) closes the lobby connection and resets the
    // client's state; the exit dialog's OK quits
    [Fact]
    public void HeartbeatGoesOutAndLogoutResetsTheClient()
    {
        World.Login("sess1");
        GameServer.Account account = Account("sess1");
        Placeholder.Create<CheckConnect>();
        // The heartbeat timer's interval may be long, so up to 1000 seconds of game time are run.
        Assert.True(World.Until(() => account.heartbeats > 0, 1000f));

        Placeholder.Create<ScenesDestoryControl>();
        GameObject battleObject = new GameObject("BattleObject");
        ScenesDestoryControl.SetDestoryObject(battleObject);
        // With the panel history cleared, the lobby can only come back through savePanelName.
        LoadLinkModel.Clear();
        LoadLinkModel.savePanelName = LoadLinkModel.linkModel[LoadLinkModel.LOAD_MODEL.LOBBY];
        ScenesDestoryControl.DestoryNow(true);
        World.Step(0.1f);
        // A destroyed Unity object compares false, so this checks DestoryNow removed it.
        Assert.False(battleObject);
        Assert.True(LoadLinkModel.isCurrentPanel(LoadLinkModel.LOAD_MODEL.LOBBY));

        // Adding the component is enough: the asserts that follow run without a frame step. Only
        // the server's side of the logout is waited for.
        new GameObject("ClearResoures").AddComponent<ClearResoures>();
        Assert.Null(RpcNetwork.connect);
        Assert.False(UserDataHelper.GetPrivateUserData().hasOnline);
        Assert.False(LoadLinkModel.hasPanel());
        Assert.True(World.Until(() => !account.Online));

        ExitGame exit = Placeholder.Create<ExitGame>();
        exit.cancel.SendMessage("OnClick");
        Assert.False(Application.quitRequested);
        exit.ok.SendMessage("OnClick");
        Assert.True(Application.quitRequested);
    }

    // J5: the settings panel's choices go to the server as the settings string when it closes; on the next start the
    // server gives the string back after hall login, and it sets a fresh panel's controls to the same choices
    [Fact]
    public void SettingsPersistAndReadBackOnTheNextStart()
    {
        World.Login("set1");
        // The window-mode click is then a real change, written as 0 in the string.
        SetUpHelper.Instance.RealFullScreen = false; // a fresh start is not in full screen
        SetUpModel panel = SettingsPanel();
        panel.windowMode.SendMessage("OnClick");
        panel.gameLowQuality.SendMessage("OnClick");
        panel.backgroundMusic.sliderValue = 0.3f;
        panel.soundEffect.sliderValue = 0.8f;
        panel.mouseSensitivity.sliderValue = 0.4f;
        panel.addFriend.isChecked = false;
        panel.lookUserInfo.isChecked = true;
        panel.shieldInfomation.isChecked = true;
        panel.CloseGameBtn.SendMessage("OnClick");
        // The string goes out only when the panel closes, so wait for the server to store it.
        Assert.True(World.Until(() => Account("set1").setting.Length > 0));
        // The mouse slider's 0.4 is written as is; it reads back below as 0.4 × 5 = 2.
        Assert.Equal("0,0,0.3,0.8,0.4,0,1,1,0,0", Account("set1").setting);

        Object.Destroy(panel.gameObject);
        World.Step(0.1f);
        // Resets the helper, so every value read next must come from the server's copy.
        SetUpHelper.Instance.StringSplit(string.Empty);                    // a new start: the defaults until the server's
        World.Login("set1");
        SetUpModel next = SettingsPanel();
        Assert.True(next.windowMode.isChecked);
        Assert.True(next.gameLowQuality.isChecked);
        Assert.Equal(0.3f, next.backgroundMusic.sliderValue, 3);
        Assert.Equal(2f, SetUpHelper.Instance.MouseSensitiveValue, 3);
        Assert.False(next.addFriend.isChecked);
        Assert.True(next.shieldInfomation.isChecked);
        Assert.False(SetUpHelper.Instance.RefuseInvitation);
    }

    // the settings string's rule: what the panel writes is what SetUpHelper reads back (0 = window mode, mouse / 5);
    // an empty string gives the defaults
    [Theory]
    [InlineData("0,1,0.5,0.5,0.2,1,1,0,0,0")]
    [InlineData("1,0,0.25,1,0.6,0,0,1,1,1")]
    [InlineData("1,1,0,0,1,1,0,0,1,0")]
    public void SettingsStringReadsBackAsWritten(string setting)
    {
        SetUpModel panel = SettingsPanel();
        SetUpHelper.Instance.StringSplit(setting);
        // Reading a string in and writing it out again must give the same text, field for field.
        Assert.Equal(setting, panel.StringSets());
    }

    [Fact]
    public void EmptySettingsStringGivesTheDefaults()
    {
        SettingsPanel();
        // Non-default values are set first, so the reset by the empty string can be seen.
        SetUpHelper.Instance.StringSplit("1,0,0.1,0.1,0.1,0,0,1,1,0");
        SetUpHelper.Instance.StringSplit(string.Empty);
        Assert.False(SetUpHelper.Instance.WindowMode);
        Assert.True(SetUpHelper.Instance.GameQuality);
        Assert.Equal(0.5f, SetUpHelper.Instance.BgMusicValue);
        Assert.Equal(1f, SetUpHelper.Instance.MouseSensitiveValue);
        Assert.True(SetUpHelper.Instance.AddFriend);
        Assert.False(SetUpHelper.Instance.ShieldInfomation);
    }

    // J6: panels open through LoadLinkModel from the preloaded prefabs (ModelPools), register their notify handlers
    // when they wake, get the events sent with their argument count and no others, and close when the next panel
    // opens (ACTIVE.DESTROY)
    [Fact]
    public void PanelsOpenReceiveTheirEventsAndClose()
    {
        World.Login("win1");
        World.Prefab<LobbyHome>(LoadLinkModel.LOAD_MODEL.LOBBY);
        LobbyHome home = LoadLinkModel.LoadModel(LoadLinkModel.LOAD_MODEL.LOBBY).GetComponent<LobbyHome>();
        Assert.True(LoadLinkModel.isCurrentPanel(LoadLinkModel.LOAD_MODEL.LOBBY));
        Assert.Equal("win1", home.userName.text);

        // The money handler takes two arguments: the one-argument send after it must leave 123 and
        // 45 alone.
        WindowHelper.SendNotifyEvent(GameEnum.FLUSH_DATA.FLUSH_RESOURCE, null, 123, 45);
        WindowHelper.SendNotifyEvent(GameEnum.FLUSH_DATA.FLUSH_RESOURCE, null, 9);
        Assert.Equal("123", home.money.text);
        Assert.Equal("45", home.zjb.text);
        // An event sent with ENABLE as its second argument does not reach the home's name handler.
        WindowHelper.SendNotifyEvent(GameEnum.FLUSH_DATA.FLUSH_USER_ATTRIBUTE, GameEnum.ACTIVE.ENABLE, "marked");
        Assert.Equal("win1", home.userName.text);
        WindowHelper.SendNotifyEvent(GameEnum.FLUSH_DATA.FLUSH_USER_ATTRIBUTE, null, "renamed");
        Assert.Equal("renamed", home.userName.text);

        LoadLinkModel.LoadModel(LoadLinkModel.LOAD_MODEL.SHOP_PANEL);
        // Unity destroys at the end of the frame, so one step is needed before the home reads as
        // gone.
        World.Step(0.1f);
        Assert.False(home);
        Assert.True(LoadLinkModel.isCurrentPanel(LoadLinkModel.LOAD_MODEL.SHOP_PANEL));
        // The destroyed home's handler must be gone, so this send must not throw.
        WindowHelper.SendNotifyEvent(GameEnum.FLUSH_DATA.FLUSH_RESOURCE, null, 1, 2);
    }

    // J7: confirm dialogs queue and show one at a time, each answer running its action before the next shows (two
    // players ask to be friends; one is accepted, one refused)
    [Fact]
    public void ConfirmDialogsShowOneAtATime()
    {
        World.Login("tip1");
        AlertWindow alert = World.Window<AlertWindow>();
        JALMENO.RPC.PersonAction.SendGameSetting("0,1,0.5,0.5,0.2,0,1,0,0,0"); // friends must ask
        using (OtherPlayer first = new OtherPlayer("tip1b"))
        using (OtherPlayer second = new OtherPlayer("tip1c"))
        {
            // Both requests must reach the server after it holds this setting, or they would not
            // be asked.
            World.Until(() => Account("tip1").setting.Length > 0);
            first.Send("RpcAddFriendOrBlack", 1, "tip1");
            Assert.True(World.Until(() => alert.messageLabel.text.Contains("tip1b")));
            second.Send("RpcAddFriendOrBlack", 1, "tip1");
            // Two seconds pass with both requests in, yet only the first is shown: the second
            // waits in the queue.
            World.Step(2f);
            Assert.Contains("tip1b", alert.messageLabel.text);
            alert.okBtn.SendMessage("OnClick");
            // The dialog hides on OK before the next one is shown.
            Assert.False(alert.transform.GetChild(0).gameObject.activeSelf);
            Assert.True(World.Until(() => alert.messageLabel.text.Contains("tip1c")));
            Assert.True(alert.transform.GetChild(0).gameObject.activeSelf);
            alert.cancelBtn.SendMessage("OnClick");
            World.Step(0.5f);
            // The accepted request is a friend on both sides; the refused one is on neither.
            Assert.Equal(new[] { "tip1b" }, UserDataHelper.GetPrivateUserData().friends.ConvertAll(f => f.nickName));
            Assert.Equal(new[] { "tip1" }, first.Account.friends.ConvertAll(f => f.nick));
            Assert.Empty(second.Account.friends);
        }
        NGUITools.Destroy(alert.gameObject);
    }

    // the tips' rules: a toast puts its value in the tip's text and shows a repeated one once; the wait tip closes
    // itself after ten seconds; the tip window closes itself after five and runs its action; a tip held back while the
    // main UI loads shows after it; battle messages scroll, the newest first
    [Fact]
    public void TipsComeAndGoByTheirRules()
    {
        World.Login("tip2");
        // Empties the toast queue, so nothing from login shows before these.
        PopupTipInfoMsg.Clear();
        PopupTipInfoPopup toast = Placeholder.Create<PopupTipInfoPopup>(null, t => t.infoLvl = PopupTipInfoPopup.INFO_LVL.USER);
        // "%s" in the tip's text is replaced by "tip2b".
        PopupTipInfoMsg.SetMsg("FRIEND_REQ_FAIL", "%s", "tip2b");
        PopupTipInfoMsg.SetMsg("CHAT_FLUSH_SCREEN");
        PopupTipInfoMsg.SetMsg("CHAT_FLUSH_SCREEN");
        Assert.True(World.Until(() => toast.msgTxt.text == "tip2b 拒绝了你的请求"));
        Assert.True(World.Until(() => toast.msgTxt.text == "请不要刷屏"));
        // The repeated toast was queued once, and after both shows the queue is empty.
        Assert.Null(PopupTipInfoMsg.GetMsg(UserDataHelper.GetPrivateUserData()));
        NGUITools.Destroy(toast.gameObject);

        WaitTip wait = World.Window<WaitTip>();
        WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.OPEN_WAIT_TIP, null, true);
        // Five seconds in, the wait tip is still open. At twelve it is past its ten and closed.
        World.Step(5f);
        Assert.True(wait.transform.GetChild(0).gameObject.activeSelf);
        World.Step(7f);
        Assert.False(wait.transform.GetChild(0).gameObject.activeSelf);
        NGUITools.Destroy(wait.gameObject);

        bool closed = false;
        TipPopupWindow.SetTip("CONN_DISS", true, true, () => closed = true);
        Assert.Equal("与服务器的连接已断开", World.TipWindow.tip.text);
        // Three seconds in, the five-second tip window has not closed; at 6.5 it has, and its
        // action has run.
        World.Step(3f);
        Assert.False(closed);
        World.Step(3.5f);
        Assert.True(closed);

        bool shown = false;
        // While the main UI loads, the tip is held back; clearing the flag lets it show within one
        // second.
        LoadLinkModel.loadMainUI = true;
        new GameObject("tmp_tips").AddComponent<TempTips>().Process(() => shown = true);
        World.Step(1f);
        Assert.False(shown);
        LoadLinkModel.loadMainUI = false;
        Assert.True(World.Until(() => shown, 1f));

        warGUIHintMessage hints = Placeholder.Create<warGUIHintMessage>(null, h =>
        {
            // Three message slots, at y 0, 20 and 40.
            h.messageItem = new warGUItimeLapseHideTxt[3];
            for (int i = 0; i < 3; i++)
            {
                h.messageItem[i] = Placeholder.Create<warGUItimeLapseHideTxt>("Item" + i);
                h.messageItem[i].transform.parent = h.transform;
                h.messageItem[i].transform.localPosition = new Vector3(0, 20 * i, 0);
            }
        });
        hints.addMessage("first");
        hints.addMessage("second");
        // The newest message goes into the first slot, and the older one moves down.
        Assert.Equal("second", hints.messageItem[0].label.text);
        Assert.Equal("first", hints.messageItem[1].label.text);
        // The first slot has moved from y 0 to y 40 after two messages.
        Assert.Equal(new Vector3(0, 40, 0), hints.messageItem[0].transform.localPosition);
        World.Step(2.5f);
        // The message hides itself again within 2.5 seconds.
        Assert.False(hints.messageItem[0].gameObject.activeSelf);
        NGUITools.Destroy(hints.gameObject);
    }

    // J8: the lobby home shows the player's name, level, money and diamonds and the money bar; the head opens the
    // person panel (the home closes, the bar hides; a new home shows it again), the chat button hides the home under
    // the chat panel and closing the chat's world tab brings it back, and a panel's back button returns to a new home
    [Fact]
    public void LobbyHomeShowsThePlayerAndNavigates()
    {
        World.Login("home1");
        World.Prefab<LobbyHome>(LoadLinkModel.LOAD_MODEL.LOBBY);
        PersonResource bar = Placeholder.Create<PersonResource>();
        // The money bar stays hidden until a lobby home opens.
        Assert.False(bar.gameObject.activeSelf);

        LobbyHome home = LoadLinkModel.LoadModel(LoadLinkModel.LOAD_MODEL.LOBBY).GetComponent<LobbyHome>();
        Assert.Equal("home1", home.userName.text);
        // A new account starts at level 1 with 5000 money and 0 zjb.
        Assert.Equal("1", home.userLvl.text);
        Assert.Equal("5000", home.money.text);
        Assert.Equal("0", home.zjb.text);
        Assert.True(bar.gameObject.activeSelf);
        Assert.Equal("5000", bar.gameMoney.text);

        home.headImg.gameObject.SendMessage("OnClick");
        World.Step(0.1f);
        Assert.True(LoadLinkModel.isCurrentPanel(LoadLinkModel.LOAD_MODEL.PERSON_PANEL));
        Assert.False(home);
        Assert.False(bar.gameObject.activeSelf);

        home = LoadLinkModel.LoadModel(LoadLinkModel.LOAD_MODEL.LOBBY).GetComponent<LobbyHome>();
        Assert.True(bar.gameObject.activeSelf);
        home.OnOpenChatClick(null);
        Assert.True(LoadLinkModel.isCurrentPanel(LoadLinkModel.LOAD_MODEL.CHAT_PANEL));
        // The chat hides the home rather than destroying it, so the same home can come back.
        Assert.False(home.gameObject.activeSelf);
        ChatTab world = Placeholder.Create<ChatTab>();                      // the chat's world tab, open at first
        // Destroying the world tab stands for closing the chat.
        NGUITools.Destroy(world.gameObject);                                // the chat closes
        Assert.True(World.Until(() => home.gameObject.activeSelf));

        BackToLobbyHome back = Placeholder.Create<BackToLobbyHome>();
        back.back.SendMessage("OnClick");
        World.Step(0.1f);
        Assert.True(LoadLinkModel.isCurrentPanel(LoadLinkModel.LOAD_MODEL.LOBBY));
        // The back button's panel is destroyed when the new lobby home opens.
        Assert.False(back);
        LobbyHome back2 = Object.FindObjectOfType<LobbyHome>();
        Assert.Equal("home1", back2.userName.text);
        NGUITools.Destroy(back2.gameObject);
        NGUITools.Destroy(home.gameObject);
        NGUITools.Destroy(bar.gameObject);
    }

    // J9, J8: the server's pushes of the player's state update the user data and what the lobby home shows: money and
    // diamonds (RpcNotifyPersonInfo, after GM commands), the match score (RpcNotifyRoleExp), the attributes the client
    // asks for (RpcUserAttributeInfoBack: the level and experience the server holds), and what a battle won gives
    // without a new login: the money on the home, the level and experience, the record's win rate
    [Fact]
    public void StatePushesUpdateTheUserDataAndTheHome()
    {
        LobbyUserInfo me = World.Login("push1");
        LobbyHome home = Placeholder.Create<LobbyHome>();
        PersonResource bar = Placeholder.Create<PersonResource>();

        JALMENO.RPC.SystemAction.SendGMCommond("money", "8000");
        JALMENO.RPC.SystemAction.SendGMCommond("rmb", "300");
        // The zjb push is the later of the two commands, so once it shows, the money push has
        // landed too.
        Assert.True(World.Until(() => home.zjb.text == "300"));
        Assert.Equal("8000", home.money.text);
        Assert.Equal("300", bar.rmb.text);
        Assert.Equal(8000, me.GetMoney(GameValueDefine.GAME_COIN_TYPE.MONEY));

        JALMENO.RPC.SystemAction.SendGMCommond("score", "1225");
        Assert.True(World.Until(() => me.matchScore == 1225));

        // The server's own record is changed, so only the attribute reply can bring level 3 to the
        // client.
        Account("push1").level = 3;
        Account("push1").exp = 40;
        JALMENO.RPC.PersonAction.SendGetPersonAttribute(me.UID.ToString());
        Assert.True(World.Until(() => me.roleLevel == 3));
        Assert.Equal("push1", me.nickName);
        // 40 experience, level 3 starting at 0 and needing 300 to the next.
        Assert.Equal(new long[] { 40, 0, 300 }, new[] { me.currentExp, me.currentLvlExp, me.nextLvlExp });

        // A PVP win giving 300 experience and 120 money.
        World.BattleOver("push1", (int)GameValueDefine.PVP_PVE.PVP, 10000, 0, true, 2, 300, 120);
        Assert.True(World.Until(() => me.roleLevel == 4));                  // 340 experience of level 3's 300
        // 8000 + 120 money from the battle.
        Assert.Equal("8120", home.money.text);
        // 340 - 300 leaves 40 at level 4, which needs 400.
        Assert.Equal(new long[] { 40, 400 }, new[] { me.currentExp, me.nextLvlExp });
        // One battle won of one played.
        Assert.Equal("100%", me.winRate);
        NGUITools.Destroy(home.gameObject);
        NGUITools.Destroy(bar.gameObject);
    }

    // the settings panel as its prefab has it: window/full screen and high/low quality are radio pairs
    static SetUpModel SettingsPanel()
    {
        if (!Object.FindObjectOfType<RegKeyListener>()) new GameObject("RegKeyListener").AddComponent<RegKeyListener>();
        if (!Object.FindObjectOfType<RegAudioListener>()) new GameObject("RegAudioListener").AddComponent<RegAudioListener>();
        return Placeholder.Create<SetUpModel>(null, p =>
        {
            // Each pair shares one radio root, so checking one button unchecks the other. Full
            // screen and high quality start checked.
            p.screenMode.transform.parent = p.windowMode.transform;
            p.gameLowQuality.transform.parent = p.gameHighQuality.transform;
            p.windowMode.radioButtonRoot = p.screenMode.radioButtonRoot = p.windowMode.transform;
            p.gameHighQuality.radioButtonRoot = p.gameLowQuality.radioButtonRoot = p.gameHighQuality.transform;
            p.screenMode.isChecked = p.gameHighQuality.isChecked = true;
        });
    }

    /// <summary>
    /// Logs in with the same name and "pw" to get the server's account record; the error is
    /// ignored.
    /// </summary>
    static GameServer.Account Account(string name)
    {
        string error;
        return GameServer.Account.Login(name, "pw", out error);
    }
}
