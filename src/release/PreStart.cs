using UnityEngine;

/// <summary>
/// 游戏启动进来预加载脚本
/// </summary>
public class PreStart : MonoBehaviour
{
    void Awake()
    {
        // Pool base objects load in Awake, before any Start in the scene.
        ModelPools.LoadBaseObject();
    }

    // Use this for initialization
    void Start()
    {
        LogData.LogStart(StaticData.talkingDataAppId, CurrentBundleVersion.channelId);
        Application.LoadLevelAsync("SDKLoadControl");
    }
}
