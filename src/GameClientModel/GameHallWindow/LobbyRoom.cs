/*
 * A lobby room row that shows a room's name, map, mode and player count and asks to join when
 * clicked. A static flag shared by all rows blocks further clicks for one second after any join
 * request. A wait tip is opened before the request is sent.
 */
using UnityEngine;
using JALMENO.RPC;

public class LobbyRoom : MonoBehaviour
{
    public UILabel roomName;
    public UILabel userLvl;
    public UILabel mapName;
    public UILabel hard;
    public UILabel number;

    public UISprite bg;
    public UISprite fb;

    /// <summary>
    /// Static, so one row's click locks every row, and Awake on any new row clears the lock.
    /// </summary>
    private static bool waitClick = false;
    private string roomId;

    void Awake()
    {
        waitClick = false;
        if (fb)
        {
            fb.enabled = false;
        }
        if (bg)
        {
            bg.enabled = false;
        }
        UIEventListener.Get(gameObject).onClick = OnEntryGame;
    }

	// 优化UI性能相关
    void Start()
    {
        NGUITools.Destroy(GetComponent<UIPanel>());
    }

    void OnDisabled()
    {
        fb.enabled = bg.enabled = false;
    }

    void OnEntryGame(GameObject obj)
    {
        if (waitClick)
            return;

        waitClick = true;

        WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.OPEN_WAIT_TIP, null, true);

        // roomId is null until SetData has run.
        LobbyAction.SendJoinRoom(roomId, string.Empty, "0", string.Empty);

        // Called by method name; WaitClickClose lifts the lock after one second.
        Invoke("WaitClickClose", 1f);
    }

    void WaitClickClose()
    {
        waitClick = false;
    }

    #region data
    public void SetData(HallRoomData roomData, bool showBG)
    {
        MapInfo mapInfo = MapInfoHelper.GetMapInfo(GameValueDefine.PVP_PVE.PVP,roomData.mapId);

        roomId = roomData.roomId;
        roomName.text = roomData.roomName;
        if (userLvl)
        {
            userLvl.text = roomData.roomerLvl.ToString();
        }
        mapName.text = mapInfo.name;
        hard.text = MapInfoHelper.GetPvpModeDefineCn((GameValueDefine.PVP_MODE)roomData.gameMode);
        // For example, 3 players with a limit of 8 shows "3/8".
        number.text = roomData.roomNum + "/" + roomData.roomNumLimit;

        if (bg)
        {
            bg.enabled = showBG;
        }
    }

    public void select(bool isEnable)
    {


    }

    #endregion
}
