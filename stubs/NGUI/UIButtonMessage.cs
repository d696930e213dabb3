// Stand-in for NGUI's UIButtonMessage: written from the game's calls.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
    public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnDoubleClick }

    public GameObject target;
    public string functionName;
    public Trigger trigger = Trigger.OnClick;
    public bool includeChildren;

    void OnClick() { if (enabled && trigger == Trigger.OnClick) Send(); }
    void OnDoubleClick() { if (enabled && trigger == Trigger.OnDoubleClick) Send(); }
    void OnHover(bool isOver)
    {
        if (enabled && ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut))) Send();
    }
    void OnPress(bool isPressed)
    {
        if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))) Send();
    }

    void Send()
    {
        if (string.IsNullOrEmpty(functionName)) return;
        // NGUI's Send stores gameObject into target when target is null; this stub leaves target
        // null and uses its own object only for this one send.
        GameObject go = target != null ? target : gameObject;
        if (includeChildren)
            go.BroadcastMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
        else
            go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
