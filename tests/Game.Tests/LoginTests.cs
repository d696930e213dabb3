using System.Collections;
using UnityEngine;
using Xunit;

// J2: pick a server and log in, against the stand-in game server
public class LoginTests
{
    static IEnumerator Run(IEnumerator routine, System.Action done)
    {
        yield return routine;
        done();
    }

    [Fact]
    public void ServerListLoginReachesTheLobby()
    {
        World.Server();
        StaticData.SERVERLIST_URL = "http://127.0.0.1:" + GameServer.Program.HTTP_PORT + "/GetServer";
        StaticData.EVENT_BULLETIN_URL = "http://127.0.0.1:" + GameServer.Program.HTTP_PORT + "/GetEventBulletin";
        UserDataHelper.ReNewUserData();
        LoadLinkModel.Clear();
        ServerListData.instance.tokenId = null;
        World.Lobby();
        CoroutineDelegate runner = Object.FindObjectOfType<CoroutineDelegate>();

        bool listed = false;
        SDKDelegate.loginOverAction = () => { }; // what SDKLoading does next: load the scenes
        runner.StartCoroutine(Run(SDKDelegate.LoginPlatform(), () => { }));
        runner.StartCoroutine(Run(SDKDelegate.GetServerList(null), () => listed = true));
        Assert.True(World.Until(() => listed && ServerListData.instance.tokenId != null));
        Assert.Equal("127.0.0.1", ServerListData.GetSelectServerInfo().serverAddress);

        ServerInfoWnd wnd = Placeholder.Create<ServerInfoWnd>();
        World.Step(0.5f);
        wnd.loginServer.SendMessage("OnClick");

        Assert.True(World.Until(() => LoadLinkModel.isCurrentPanel(LoadLinkModel.LOAD_MODEL.LOBBY)));
        LobbyUserInfo user = UserDataHelper.GetPrivateUserData();
        Assert.True(user.hasOnline);
        Assert.Equal("testlogin!", user.nickName);
        Assert.Equal(5000, user.GetMoney(GameValueDefine.GAME_COIN_TYPE.MONEY));
    }
}
