using UnityEngine;
using System;

/// <summary>
/// 关卡地图的说明数据
/// </summary>
public class PveRoomInfoSet : SavePanel
{
    /// <summary>
    /// 角色信息表格面板
    /// </summary>
    public RoomPlayerInfo[] playerInfos;

    /// <summary>
    /// 地图说明信息图片
    /// </summary>
    public UITexture mapImg;
    /// <summary>
    /// 房间名
    /// </summary>
    public UILabel roomNameLab;
    /// <summary>
    /// 地图名字
    /// </summary>
    public UILabel mapName;
    /// <summary>
    /// 匹配的时间
    /// </summary>
    public UILabel matchTime;

    /// <summary>
    /// 房间类型（pvp pve）
    /// </summary>
    public UILabel modeShowTxt;

    /// <summary>
    /// 随机关卡按钮
    /// </summary>
    public GameObject randomMap;

    /// <summary>
    /// 开始游戏按钮
    /// </summary>
    public GameObject startBtn;

    /// <summary>
    /// 返回按钮
    /// </summary>
    public GameObject backBtn;

    /// <summary>
    /// 改变英雄操作, 显示此处的按钮，点击执行操作
    /// </summary>
    public UITexture[] roomSelectHero;
    
    /// <summary>
    /// 允许更改角色的节点
    /// </summary>
    public GameObject selectHeroPanel;

    public override void OnAwake()
    {
    }

    public override void OnEnableIt()
    {
    }

    public override void OnDisableIt()
    {
    }

    public override Enum GetTargetMark()
    {
        // No target mark is returned, as in PveModelInfo.
        return null;
    }

    public override void ResumeNotify()
    {
    }
}
