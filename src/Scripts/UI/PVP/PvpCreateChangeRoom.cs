/*
 * Popup for setting up a PVP room: map, game mode, win condition and player count. The static
 * isCreate, set before the popup wakes, picks the mode. In create mode all selectors are live and
 * the create button sends a new room. Otherwise mode and player count are greyed out, and closing
 * sends a change request only if the map or win value moved from the values recorded by
 * setCurrentMap. Each dropdown builds label clones under a list node when selected and destroys
 * them when deselected, keeping the background scale and highlight position to restore.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PvpCreateChangeRoom : UWindowNode
{
    /// <summary>
    /// 创建房间按钮
    /// </summary>
    public GameObject createRoom;
    //地图信息
    public UITexture mapImg;
    public UILabel mapName;
    public GameObject beforeMap;
    public GameObject nextMap;

    //mapInfo显示
    MapInfo mapInfo;
    /// <summary>
    /// mapMode indexes mapInfo.ModeDesc and GetPvpModeDetail; winMode and winValue come from that
    /// mode's detail.
    /// </summary>
    int mapMode = 0;
    int winMode = 0;
    int winValue = 0;

    /// <summary>
    /// Values recorded by setCurrentMap so OnCloseClick can tell whether the room actually changed.
    /// </summary>
    int oldMapId = 0;
    int oldWinValue = 0;

    //房间人数
    int roomPlayerCnt = 6;

    UISprite modeBtnSprite;
    UISprite vsBtnSprite;
    string modeBtnOldSpriteName;
    string vsBtnSpriteName;

    //游戏模式
    public GameObject modeSelect;
    public GameObject modePopupListNode;
    public UILabel modeShowTxt;
    public Transform modeBG;
    /// <summary>
    /// Zero means no size is saved; the click handlers save the background scale on the first call
    /// and reset it to zero when the list closes.
    /// </summary>
    Vector3 modeBGScale = Vector3.zero;
    public Transform modeHighLight;
    Vector3 modeHighVec = Vector3.zero;
    //胜利条件
    public GameObject winSelect;
    public GameObject winPopupListNode;
    public UILabel winShowTxt;
    public Transform winBG;
    Vector3 winBGScale = Vector3.zero;
    public Transform winHighLight;
    Vector3 winHighVec = Vector3.zero;
    //玩法
    public GameObject vsSelect;
    public GameObject vsShowNode;
    public UILabel vsShowTxt;
    public Transform vsHighLight;
    Vector3 vsHighVec = Vector3.zero;

    public UILabel[] vsValuePress;
    public GameObject closePanel;

    //背景节点
    public Transform[] backgroups;

    public override void OnEnableIt()
    {
        modeSelect.SetActive(true);
        winSelect.SetActive(true);
        vsSelect.SetActive(true);
    }

    public override void OnDisableIt()
    {

    }

    //是否是创建房间
    public UILabel popupListLabel;
    public static bool isCreate = true;

    public override void OnDestroyIt()
    {
        // createRoom is inactive only in the non-create layout, where OnAwake shrank each
        // background by 30. This adds the 30 back, restores the button sprites and white text, and
        // re-enables the colliders OnAwake turned off.
        if (this.createRoom.activeSelf == false)
        {
            foreach (var v in this.backgroups)
                v.localScale = new Vector3(v.localScale.x, v.localScale.y + 30, v.localScale.z);
        }

        this.modeBtnSprite.spriteName = this.modeBtnOldSpriteName;
        this.vsBtnSprite.spriteName = this.vsBtnSpriteName;

        this.modeShowTxt.color = this.vsShowTxt.color = Color.white;
        this.modeSelect.collider.enabled = this.vsSelect.collider.enabled = true;
    }

    /// <summary>
    /// Everything starts hidden. OnEnableIt shows the three selectors again, and OnAwake shows
    /// createRoom only in create mode.
    /// </summary>
    public override void OnInitBeforeOnAwake()
    {
        WindowHelper.SendNotifyEvent((Enum)GameEnum.ACTIVE.OPEN_MASK_TIP, null, true);

        this.modeSelect.SetActive(false);
        this.winSelect.SetActive(false);
        this.vsSelect.SetActive(false);
        this.createRoom.SetActive(false);
    }

    public override void OnAwake()
    {
        //mode
        this.modeBtnSprite = modeSelect.transform.FindChild("BG").GetComponent<UISprite>();
        this.modeBtnOldSpriteName = this.modeBtnSprite.spriteName;

        //vs
        this.vsBtnSprite = vsSelect.transform.FindChild("BG").GetComponent<UISprite>();
        this.vsBtnSpriteName = this.vsBtnSprite.spriteName;

        UIEventListener.Get(this.beforeMap).onClick = this.OnChangeMap;
        UIEventListener.Get(this.nextMap).onClick = this.OnChangeMap;
        UIEventListener.Get(this.closePanel).onClick = this.OnCloseClick;

        // The win selector is wired in both modes; the mode and player-count selectors only when
        // creating.
        UIEventListener.Get(winSelect).onSelect = this.OnWinSelectClick;

        if (isCreate)
        {
            //modeselect初始化 (pvp 模式)
            UIEventListener.Get(modeSelect).onSelect = this.OnModeSelectClick;
            UIEventListener.Get(vsSelect).onSelect = this.OnVsSelectClick;

            UIEventListener.Get(this.createRoom).onClick = this.OnCreateRoomClick;

            foreach (var v in this.vsValuePress)
                UIEventListener.Get(v.gameObject).onPress = this.OnVsSelectPress;

            this.createRoom.SetActive(true);
        }
        else
        {
            // In the non-create layout the backgrounds shrink by 30, since the create button is
            // hidden; OnDestroyIt reverses this.
            foreach (var v in this.backgroups)
                v.localScale = new Vector3(v.localScale.x, v.localScale.y - 30, v.localScale.z);


            this.createRoom.SetActive(false);
            this.modeShowTxt.color = this.vsShowTxt.color = Color.gray;

            this.modeSelect.collider.enabled = this.vsSelect.collider.enabled = false;
            this.modeBtnSprite.spriteName = "bt-fjlj_hui";
            this.vsBtnSprite.spriteName = "bt-fjlj_hui";
        }
    }

    public void setCurrentMap(MapInfo map, int mapMode, int winMode, int winValue, int vsValue)
    {
        this.mapInfo = map;
        this.mapMode = mapMode;
        this.winMode = winMode;
        this.winValue = winValue;

        // Only the map id and win value are recorded, so OnCloseClick does not count a change of
        // mode alone.
        this.oldMapId = this.mapInfo.id;
        this.oldWinValue = winValue;

        this.mapName.text = this.mapInfo.name;
        this.mapImg.mainTexture = Resources.Load("GUI/Map/" + this.mapInfo.previewIcon) as Texture2D;

        this.modeShowTxt.text = this.mapInfo.ModeDesc[this.mapMode];
        // The win label is the number followed by element 1 of getPvpWinDesc. For example, a value
        // of 20 shows as "20" plus that suffix.
        this.winShowTxt.text = winValue + this.mapInfo.getPvpWinDesc(this.mapMode)[1];
        // vsValue is the room size and VS_VALUE is indexed by pairs. For example, 6 players read
        // VS_VALUE[2].
        this.vsShowTxt.text = GameValueDefine.VS_VALUE[(vsValue / 2) - 1];
        this.roomPlayerCnt = vsValue;
    }

    /// <summary>
    /// 发送修改房间信息(保持与buttonCreate一致) (发送修改房间信息)
    /// </summary>
    /// <param name="obj"></param>
    public void OnCloseClick(GameObject obj)
    {
        if (isCreate == false)
        {
            // When editing, nothing is sent if both map id and win value match what setCurrentMap
            // recorded.
            if (mapInfo.id != oldMapId || oldWinValue != winValue)
            {
                JALMENO.RPC.RoomAction.SendChangeRoom(string.Empty, string.Empty, mapInfo.id, mapMode, winMode, winValue, false, false);
            }
        }
        else
            WindowHelper.SendNotifyEvent((Enum)LobbyEnum.LOBBY_ROOM.QUICK_JOIN_ERROR, null, true);

        ModelPools.Destroy(this.gameObject);
    }

    public void OnCreateRoomClick(GameObject obj)
    {
        //创建一个房间
        JALMENO.RPC.RoomAction.SendCreateRoom(mapInfo.id, mapMode, winMode, winValue, false, roomPlayerCnt, (int)GameValueDefine.PVP_PVE.PVP);
    }

    /// <summary>
    /// 切换地图回调
    /// </summary>
    /// <param name="obj"></param>
    public void OnChangeMap(GameObject obj)
    {
        //先查找idx
        int mapIdx = MapInfoHelper.GetMapInfoIdx(GameValueDefine.PVP_PVE.PVP, mapInfo);

        //PVP地图
        List<MapInfo> lists = MapInfoHelper.GetMapInfoList(GameValueDefine.PVP_PVE.PVP);
        // The direction is chosen by comparing the clicked object's name with the previous-map
        // button's name.
        if (obj.name == this.beforeMap.name)
        {
            mapIdx--;

            // The index wraps. For example, previous from 0 with 4 maps gives 3, and next from 3
            // gives 0.
            mapIdx = mapIdx < 0 ? (lists.Count - 1) : mapIdx;
        }
        else
        {
            mapIdx++;

            mapIdx = mapIdx >= lists.Count ? 0 : mapIdx;
        }

        this.mapInfo = lists[mapIdx];
        this.mapName.text = this.mapInfo.name;
        this.mapImg.mainTexture = Resources.Load("GUI/Map/" + this.mapInfo.previewIcon) as Texture2D;

        // Changing map picks a random mode of the new map and that mode's default win value; the
        // player-count text is left unchanged.
        MapInfo.PVP_MapModeDetail selectDetail = this.mapInfo.GetRandomPvpModeDetail();
        this.mapMode = selectDetail.gameMode;
        this.winMode = selectDetail.winMode;
        this.winValue = selectDetail.GetDefaultModeValue();
        this.modeShowTxt.text = this.mapInfo.ModeDesc[this.mapMode];
        this.winShowTxt.text = this.winValue + this.mapInfo.getPvpWinDesc(this.mapMode)[1];
    }

    /// <summary>
    /// 默认选择地图信息
    /// </summary>
    public void SelectDefaultGuideInfo()
    {
        List<MapInfo> lists = MapInfoHelper.GetMapInfoList(GameValueDefine.PVP_PVE.PVP);

        // The first PVP map is applied through SendChangeRoom; mapMode, winMode and winValue on
        // this object are not updated here.
        this.mapInfo = lists[0];
        this.mapName.text = this.mapInfo.name;
        this.mapImg.mainTexture = Resources.Load("GUI/Map/" + this.mapInfo.previewIcon) as Texture2D;

        //根据select mapid 设置对应的模式,赢条件值
        MapInfo.PVP_MapModeDetail selectDetail = this.mapInfo.GetDefalutPvpModeDetail();

        JALMENO.RPC.RoomAction.SendChangeRoom(string.Empty, string.Empty,
            mapInfo.id,
            selectDetail.gameMode,
            selectDetail.winMode,
            selectDetail.GetDefaultModeValue(),
            false, false);
    }

    /// <summary>
    /// 模式选择点击回调
    /// </summary>
    public void OnModeSelectClick(GameObject obj, bool select)
    {
        // The background scale is saved once, before the first resize, because closing the list
        // restores it.
        if (this.modeBGScale == Vector3.zero)
            this.modeBGScale = this.modeBG.localScale;

        if (select)
        {
            int selectIdx = 0;

            for (int i = 0; i < this.mapInfo.ModeDesc.Length; i++)
            {
                GameObject go = Instantiate(popupListLabel.gameObject) as GameObject;
                UILabel node = go.GetComponent<UILabel>();
                //添加属性
                node.cachedTransform.parent = this.modePopupListNode.transform;
                node.cachedTransform.localScale = this.popupListLabel.cachedTransform.localScale;
                // Each cloned label sits 30 units below the previous one, the same step used to
                // move the highlight.
                node.cachedTransform.localPosition = new Vector3(0, -i * 30, this.popupListLabel.cachedTransform.localPosition.z);
                node.text = this.mapInfo.ModeDesc[i];
                UIEventListener.Get(node.gameObject).onPress = this.OnModeSelectPress;

                BoxCollider widget = NGUITools.AddWidgetCollider(node.gameObject);
                widget.center = new Vector3(0, 0.1f, 0);
                widget.size = new Vector3(8.6f, 1.2f, 2);

                // The currently shown mode is found by matching text; if none matches, the
                // highlight stays on row 0.
                if (this.modeShowTxt.text == node.text)
                {
                    selectIdx = i;
                }
            }

            // The background height grows with the entry count: y times n minus 5n. For example, y
            // 40 and three modes give 40*3-15 = 105.
            this.modeBG.localScale = new Vector3(this.modeBG.localScale.x, this.modeBG.localScale.y * this.mapInfo.ModeDesc.Length - this.mapInfo.ModeDesc.Length * 5, 1);
            Vector3 pos = this.modeHighLight.localPosition;
            // The highlight's original position is kept so deselecting can put it back before the
            // next open moves it again.
            this.modeHighVec = pos;
            pos.y -= selectIdx * 30;
            this.modeHighLight.localPosition = pos;
        }
        else
        {
            // Unity destroys objects at the end of the frame, so childCount does not drop during
            // this loop and every clone is removed.
            for (int i = 0; i < this.modePopupListNode.transform.childCount; i++)
            {
                GameObject.Destroy(this.modePopupListNode.transform.GetChild(i).gameObject);
            }

            this.modeBG.localScale = this.modeBGScale;
            this.modeBGScale = Vector3.zero;

            this.modeHighLight.localPosition = this.modeHighVec;
        }

        this.modePopupListNode.transform.parent.gameObject.SetActive(select);
    }

    public void OnModeSelectPress(GameObject obj, bool press)
    {
        // The handler acts on press down and ignores the release.
        if (press == false)
            return;

        UILabel target = obj.GetComponent<UILabel>();
        this.modeShowTxt.text = target.text;

        // The mode index is the first ModeDesc entry equal to the pressed text; it falls back to
        // 0.
        int selectIdx = 0;
        for (int i = 0; i < this.mapInfo.ModeDesc.Length; i++)
        {
            if (this.mapInfo.ModeDesc[i] == this.modeShowTxt.text)
            {
                selectIdx = i;
                break;
            }
        }
        //除了显示还需要设置mode传递到服务器
        this.mapMode = selectIdx;
        this.winMode = this.mapInfo.GetPvpModeDetail(mapMode).winMode;

        //根据模式设置赢模式
        int[] winValues = this.mapInfo.GetPvpModeDetail(mapMode).winModeValue;
        int winValuesIdx = 0;
        string winSuffix = this.mapInfo.getPvpWinDesc(this.mapMode)[1];
        // The current win value is kept if its text also fits the new mode, otherwise the first
        // value is used. For example, with values {10,20,30}, a shown 20 stays 20 and a shown 50
        // becomes 10.
        for (int i = 0; i < winValues.Length; i++)
        {
            if (this.winShowTxt.text == (winValues[i] + winSuffix))
            {
                winValuesIdx = i;
                break;
            }
        }
        this.winValue = winValues[winValuesIdx];
        this.winShowTxt.text = this.winValue + winSuffix;
    }

    /// <summary>
    /// 赢模式选择回调
    /// </summary>
    /// <param name="obj"></param>
    public void OnWinSelectClick(GameObject obj, bool select)
    {
        if (this.winBGScale == Vector3.zero)
            this.winBGScale = this.winBG.localScale;

        if (select)
        {
            //确定mapMode
            MapInfo.PVP_MapModeDetail modeDetail = this.mapInfo.GetPvpModeDetail(this.mapMode);
            //获取string
            string winDes = this.mapInfo.getPvpWinDesc(this.mapMode)[1];

            int selectIdx = 0;
            for (int i = 0; i < modeDetail.winModeValue.Length; i++)
            {
                GameObject go = Instantiate(popupListLabel.gameObject) as GameObject;
                UILabel node = go.GetComponent<UILabel>();
                //添加属性
                node.cachedTransform.parent = this.winPopupListNode.transform;
                node.cachedTransform.localScale = this.popupListLabel.cachedTransform.localScale;
                node.cachedTransform.localPosition = new Vector3(0, -i * 30, this.popupListLabel.cachedTransform.localPosition.z);
                node.text = modeDetail.winModeValue[i] + winDes;

                UIEventListener.Get(node.gameObject).onPress = this.OnWinSelectPress;
                BoxCollider widget = NGUITools.AddWidgetCollider(node.gameObject);
                widget.center = new Vector3(0, 0.1f, 0);
                widget.size = new Vector3(4.6f, 1.2f, 2);

                if (winShowTxt.text == node.text)
                {
                    selectIdx = i;
                }
            }

            //刷新BG
            this.winBG.localScale = new Vector3(this.winBG.localScale.x, this.winBG.localScale.y * modeDetail.winModeValue.Length - modeDetail.winModeValue.Length * 9, 1);
            Vector3 pos = this.winHighLight.localPosition;
            this.winHighVec = pos;
            pos.y -= selectIdx * 30;
            this.winHighLight.localPosition = pos;
        }
        else
        {
            for (int i = 0; i < this.winPopupListNode.transform.childCount; i++)
            {
                GameObject.Destroy(this.winPopupListNode.transform.GetChild(i).gameObject);
            }

            this.winBG.localScale = this.winBGScale;
            this.winBGScale = Vector3.zero;

            this.winHighLight.localPosition = this.winHighVec;
        }

        this.winPopupListNode.transform.parent.gameObject.SetActive(select);
    }

    public void OnWinSelectPress(GameObject obj, bool press)
    {
        if (press == false)
            return;

        UILabel target = obj.GetComponent<UILabel>();
        this.winShowTxt.text = target.text;

        // The pressed text is matched against each value plus the mode's suffix; if none match,
        // index 0 is used.
        int[] winValues = this.mapInfo.GetPvpModeDetail(mapMode).winModeValue;
        int selectIdx = 0;
        for (int i = 0; i < winValues.Length; i++)
        {
            if (this.winShowTxt.text == (winValues[i] + this.mapInfo.getPvpWinDesc(this.mapMode)[1]))
            {
                selectIdx = i;
                break;
            }
        }

        this.winValue = winValues[selectIdx];
    }

    /// <summary>
    /// 玩法选择回调
    /// </summary>
    /// <param name="obj"></param>
    public void OnVsSelectClick(GameObject obj, bool select)
    {
        // The player-count options are fixed labels in vsShowNode, so only the highlight moves; no
        // clones are made.
        this.vsShowNode.SetActive(select);

        if (select)
        {
            int vIdx = 0;
            for (int i = 0; i < this.vsValuePress.Length; i++)
            {
                if (this.vsShowTxt.text == this.vsValuePress[i].text)
                {
                    vIdx = i;
                    break;
                }
            }

            Vector3 pos = this.vsHighLight.localPosition;
            this.vsHighVec = pos;
            pos.y -= vIdx * 30;
            this.vsHighLight.localPosition = pos;
        }
        else
            this.vsHighLight.localPosition = this.vsHighVec;
    }

    public void OnVsSelectPress(GameObject obj, bool press)
    {
        if (press == false)
            return;

        UILabel target = obj.GetComponent<UILabel>();
        this.vsShowTxt.text = target.text;

        int selectIdx = 0;
        for (int i = 0; i < GameValueDefine.VS_VALUE.Length; i++)
        {
            // The match ignores case and falls back to index 0, which gives 2 players.
            if (this.vsShowTxt.text.Equals(GameValueDefine.VS_VALUE[i], StringComparison.InvariantCultureIgnoreCase))
            {
                selectIdx = i;
                break;
            }
        }

        // The room size is twice the index plus one. For example, index 2 gives 6 players, the
        // reverse of the lookup in setCurrentMap.
        this.roomPlayerCnt = (selectIdx + 1) * 2;
    }

    /// <summary>
    /// Registered at awake for the DESTROY event, so the popup can be removed without the close
    /// button.
    /// </summary>
    [DelegateRegAttribute(DelegateRegAttribute.InitType.AWAKE, GameEnum.ACTIVE.DESTROY)]
    void DestroyIt()
    {
        ModelPools.Destroy(this.gameObject);
    }
}
