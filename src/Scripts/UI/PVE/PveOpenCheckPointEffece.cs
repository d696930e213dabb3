/*
 * Plays the unlock effect over a newly opened PVE map. The event handler places this node at the
 * map's local x/y plus its parent's offset, keeping its own z. It then shows the child and hides
 * it after the particle system's start delay plus duration plus 0.25 seconds.
 */
using UnityEngine;

/// <summary>
/// 用于控制从挑战成功界面返回select模式界面解锁新的地图的效果
/// </summary>
public class PveOpenCheckPointEffece : UWindowNode
{
    /// <summary>
    /// 其他设置
    /// </summary>
    public GameObject child;
    public ParticleSystem ps;

    public override void OnAwake()
    {
    }

    public override void OnEnableIt()
    {
    }

    public override void OnDisableIt()
    {
    }

    /// <summary>
    /// 开启解锁地图的通知事件
    /// </summary>
    [DelegateRegAttribute(DelegateRegAttribute.InitType.AWAKE, LobbyEnum.LOBBY_MAP.PVE_OPEN_MAP_EFFECT)]
    void SetSelectStatus(Transform trans, Transform parent)
    {
        Vector3 pos = trans.localPosition;
        pos.x += parent.localPosition.x;
        pos.y += parent.localPosition.y;
        pos.z = this.transform.localPosition.z;
        this.transform.localPosition = pos;
        child.SetActive(true);
        Invoke("PlayOver", ps.startDelay + ps.duration + 0.25f);
    }

    void PlayOver()
    {
        child.SetActive(false);
    }
}
