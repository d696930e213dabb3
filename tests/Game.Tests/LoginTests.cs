/*
 * Tests of the client's login against a local game server. One fetches the server list and a token
 * through the SDK coroutines, clicks the chosen server's login button, and checks that the lobby
 * and gift panels open with the account's nickname and money. The other types refused credentials
 * into the login form and checks the error tip, that the button comes back, and that the user
 * stays offline.
 */
using System.Collections;
using UnityEngine;
using Xunit;

// J2: pick a server and log in, against the stand-in game server
public class LoginTests
{
    /// <summary>
    /// Unity runs a yielded IEnumerator to its end before resuming, so done is called only after
    /// the wrapped routine has finished.
    /// </summary>
    static IEnumerator Run(IEnumerator routine, System.Action done)
    {
        yield return routine;
        done();
    }

    [Fact]
    public void ServerListLoginReachesTheLobby()
    {
        World.Server();
        // Points both URLs at the local server's HTTP port so the server list and bulletin come
        // from it.
        StaticData.SERVERLIST_URL = "http://127.0.0.1:" + GameServer.Program.HTTP_PORT + "/GetServer";
        StaticData.EVENT_BULLETIN_URL = "http://127.0.0.1:" + GameServer.Program.HTTP_PORT + "/GetEventBulletin";
        UserDataHelper.ReNewUserData();
        LoadLinkModel.Clear();
        GameEvent_new.Clear();
        // Cleared so the wait below only passes once a new token has arrived.
        ServerListData.instance.tokenId = null;
        World.Lobby();
        CoroutineDelegate runner = Object.FindObjectOfType<CoroutineDelegate>();

        bool listed = false;
        // An empty action stops the login from going on to load scenes.
        SDKDelegate.loginOverAction = () => { }; // what SDKLoading does next: load the scenes
        runner.StartCoroutine(Run(SDKDelegate.LoginPlatform(), () => { }));
        runner.StartCoroutine(Run(SDKDelegate.GetServerList(null), () => listed = true));
        Assert.True(World.Until(() => listed && ServerListData.instance.tokenId != null));
        Assert.Equal("127.0.0.1", ServerListData.GetSelectServerInfo().serverAddress);

        ServerInfoWnd wnd = Placeholder.Create<ServerInfoWnd>();
        World.Step(0.5f);
        wnd.loginServer.SendMessage("OnClick");

        Assert.True(World.Until(() => LoadLinkModel.isCurrentPanel(LoadLinkModel.LOAD_MODEL.LOBBY)));
        Assert.True(World.Until(() => LoadLinkModel.isCurrentPanel(LoadLinkModel.LOAD_MODEL.GIFT_PANEL)));  // then the events' gift panel
        LobbyUserInfo user = UserDataHelper.GetPrivateUserData();
        Assert.True(user.hasOnline);
        Assert.Equal("testlogin!", user.nickName);
        Assert.Equal(5000, user.GetMoney(GameValueDefine.GAME_COIN_TYPE.MONEY));
    }
}

// J2: a login the server refuses takes the error path the code has: its tip, and the login button back
public class LoginRefusedTests
{
    [Theory]
    [InlineData("carol", "wrong", "LOGIN_PWD_ERROR")]
    [InlineData("dave", "", "LOGIN_NAME_EMPTY")]
    public void RefusedLoginShowsTheErrorAndGivesTheButtonBack(string name, string password, string error)
    {
        World.Server();
        World.Lobby();
        string ignored;
        GameServer.Account.Login("carol", "pw", out ignored);       // carol's first login set her password
        UserDataHelper.ReNewUserData();
        LoginGame login = Placeholder.Create<LoginGame>();
        login.inputNameText.text = name;
        login.inputPassText.text = password;

        login.loginBtn.SendMessage("OnClick");
        // The click disables the button at once, so a second click can't send another login before
        // the reply.
        Assert.False(login.loginBtn.collider.enabled);
        Assert.True(World.Until(() => login.loginBtn.collider.enabled));
        Assert.Equal(GameTip.GetTip(error), World.TipWindow.tip.text);
        Assert.False(UserDataHelper.GetPrivateUserData().hasOnline);
        // Removes the form so later tests don't find it.
        Object.Destroy(login.gameObject);
    }
}
