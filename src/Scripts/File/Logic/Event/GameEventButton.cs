using UnityEngine;

public class GameEventButton : MonoBehaviour
{
    public UILabel eventNameLabel;
    public GameObject selectedEffect;
    public GameObject specialEffect;
    public GameEvent gameEvent;
    private GameEventsWnd wnd;

    private void Awake()
    {
        // Both effects start hidden until the window sets them.
        specialEffect.SetActive(false);
        selectedEffect.SetActive(false);
        UIEventListener.Get(gameObject).onClick = OnClickEvent;
    }

    /// <summary>
    /// 初始化活动按钮信息
    /// </summary>
    /// <param name="eventWnd"></param>
    /// <param name="gEvent"></param>
    public void InitEventInfo(GameEventsWnd eventWnd, GameEvent gEvent)
    {
        wnd = eventWnd;
        gameEvent = gEvent;
        SetEventName(gEvent.name);
    }
    /// <summary>
    /// 设置活动名称
    /// </summary>
    /// <param name="en"></param>
    public void SetEventName(string en)
    {
        eventNameLabel.text = en;
    }
    /// <summary>
    /// 设置当前选中状态
    /// </summary>
    /// <param name="selected"></param>
    public void SetSelected(bool selected)
    {
        selectedEffect.SetActive(selected);
    }
    /// <summary>
    /// 设置特殊活动
    /// </summary>
    /// <param name="special"></param>
    public void SetSpecial(bool special)
    {
        specialEffect.SetActive(special);
    }
    /// <summary>
    /// 活动被点击
    /// </summary>
    /// <param name="go"></param>
    private void OnClickEvent(GameObject go)
    {
        // Requires InitEventInfo to have set wnd first.
        wnd.OnClickEventButton(this);
    }
}
