/*
 * When the scene starts, subscribes to SpawnPlayerInGroup's group-login event, so a completed
 * login starts the warGUIcentre interface.
 */
using UnityEngine;

/// <summary>
/// 场景加载完成执行
/// </summary>
public class ScenesLoaded : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        if (SpawnPlayerInGroup.Instance)
            SpawnPlayerInGroup.Instance.OnNetWorkLoginGroupOk += OnNetWorkLoginGroupOk;
    }

    public virtual void OnNetWorkLoginGroupOk()
    {
        if (warGUIcentre.Instance)
            warGUIcentre.Instance.GUIStart();
    }
}
