/*
 * A rune inventory cell that becomes draggable after a half-second press. A drag before then
 * cancels the pending SetDrag, so the surrounding panel keeps scrolling. SetDrag hands dragging to
 * DragAction and disables panel dragging; drag start, stop and drop are sent out as window notify
 * events. Releasing the press restores panel dragging.
 */
using UnityEngine;

public class Rune : MonoBehaviour
{
    public UISprite icon;
    public UISprite iconOut;
    public UILabel number;
    public Color tweenToColor;
    /// <summary>
    /// The stack count from the packet; the count label is hidden during a drag only when this is
    /// above 1.
    /// </summary>
    private int numberCnt;

    private bool hasInitDrag;

    void Awake()
    {
        UIEventListener.Get(gameObject).onPress += OnPressRune;
        UIEventListener.Get(gameObject).onDrag += OnDragRune;
    }

    void OnPressRune(GameObject go, bool press)
    {
        if (press)
        {
            // Called by method name, so SetDrag must keep that name.
            Invoke("SetDrag", 0.5f);
        }
        else
        {
            CancelInvoke("SetDrag");
            CancelDrag();
        }
    }

    void OnDragRune(GameObject go, Vector2 vec)
    {
        // Movement before 0.5 s cancels the pending SetDrag, so the gesture stays a scroll.
        CancelInvoke("SetDrag");
    }

    private void ReadyDrag(GameObject obj, bool isDrag)
    {
        if (numberCnt > 1)
        {
            number.enabled = !isDrag;
        }
        if (isDrag)
        {
            WindowHelper.SendNotifyEvent(GameEnum.EVENT_PACKET.PACKET_DRAG, null, this);
        }
        else
        {
            WindowHelper.SendNotifyEvent(GameEnum.EVENT_PACKET.PACKET_DRAG_STOP);
        }
    }

    #region data
    public void SetData(RuneItem item)
    {
        // Reset first, so a rune missing from the packet list keeps 0. Stacks of 1 do not touch
        // the label.
        numberCnt = 0;
        System.Collections.Generic.List<PacketItem> packets = PacketItemHelper.GetPacketByType(GameValueDefine.PROP_GROUP_TYPE.RUNE);
        if (packets != null )
        {
            foreach (PacketItem packetItem in packets)
            {
                if (packetItem.propId == item.runeId)
                {
                    if (packetItem.number > 1)
                    {
                        number.text = packetItem.number.ToString();
                        number.enabled = true;
                    }
                    numberCnt = packetItem.number;
                    break;
                }
            }
        }
    }

    private void SetDrag()
    {
        // hasInitDrag prevents setting up twice, and CancelDrag clears it when the press is
        // released.
        if (!hasInitDrag)
        {
            hasInitDrag = true;
            DragAction da = GetComponent<DragAction>();
            if (da)
            {
                da.SetDrag(ReadyDrag, OnPutRune);
                // Forwards the current press, so dragging starts without pressing again.
                da.OnPressIt(da.gameObject, true);
            }


            // UIDragPanelContents must exist. Disabling it and removing OnDragRune stops panel
            // scrolling while the rune is dragged.
            GetComponent<UIDragPanelContents>().enabled = false;
            UIEventListener.Get(gameObject).onDrag -= OnDragRune;
        }
    }

    private void OnPutRune(GameObject target, GameObject rune)
    {
        WindowHelper.SendNotifyEvent(GameEnum.EVENT_PACKET.PACKET_SET_RUNE, null, target, rune);
    }

    private void CancelDrag()
    {
        if (hasInitDrag)
        {
            hasInitDrag = false;
            DragAction da = GetComponent<DragAction>();
            if (da)
            {
                da.CancelDrag();
            }

            GetComponent<UIDragPanelContents>().enabled = true;
            UIEventListener.Get(gameObject).onDrag += OnDragRune;
        }
    }
    #endregion
}
