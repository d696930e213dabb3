/*
 * Fills one event's detail panel from a GameEvent: name, start and end time, description, a
 * picture chosen by event type, and a ranking button shown only when the event has rankings. It
 * keeps the event and its owning GameEventsWnd for the click handlers, so InitEventInfo must run
 * first. The ranking button destroys the owning window and loads the ranking panel, handing the
 * event to GameEventTopsWnd.InitGameEventTops.
 */
using System;
using UnityEngine;

public class EventInfoWnd : MonoBehaviour
{
    public UILabel eventName;
    public UILabel eventStartTime;
    public UILabel eventEndTime;
    public GameObject eventTopsBtn;
    public UILabel eventDesc;
    [Serializable]
    public class EventType_Texture
    {
        public int type;
        public Texture2D texture;

        /// <summary>
        /// A matching entry whose texture is unset also returns null, so GetEventTexture keeps
        /// searching past it.
        /// </summary>
        public Texture2D GetTextureByType(int type)
        {
            if(this.type == type)
            {
                return texture;
            }

            return null;
        }

        public Texture2D GetTexture()
        {
            return texture;
        }
    }
    // 活动类型和贴图配置列表
    public EventType_Texture[] eventTextures;
    public UITexture eventTexture;
    private GameEvent gameEvent;
    private GameEventsWnd wnd;

    void Awake()
    {
        if(eventTopsBtn)
        {
            UIEventListener.Get(eventTopsBtn).onClick = OnShowEventTops;
        }
    }
    public void InitEventInfo(GameEventsWnd wnd, GameEvent gameEvent)
    {
        this.wnd = wnd;
        this.gameEvent = gameEvent;
        if(eventName)
        {
            eventName.text = gameEvent.name;
        }
        if(eventStartTime)
        {
            eventStartTime.text = gameEvent.startTime.ToString("yyyy-MM-dd HH:mm");
        }
        if(eventEndTime)
        {
            eventEndTime.text = gameEvent.endTime.ToString("yyyy-MM-dd HH:mm");
        }
        if(gameEvent.haveTops)
        {
            if(eventTopsBtn)
            {
                eventTopsBtn.SetActive(true);
            }
        }
        else
        {
            if(eventTopsBtn)
            {
                eventTopsBtn.SetActive(false);
            }
        }
        // 显示活动贴图
        Texture2D eTexture = GetEventTexture(gameEvent.type);
        // If no picture is found or the UI texture is unassigned, the picture already on screen
        // stays.
        if(eTexture != null && eventTexture != null)
        {
            eventTexture.mainTexture = eTexture;
        }
        if(eventDesc)
        {
            eventDesc.text = gameEvent.desc;
        }
    }
    /// <summary>
    /// 根据活动类型获取对应的贴图
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public Texture2D GetEventTexture(int type)
    {
        // Returns the first entry whose type matches. If none matches, it falls back to the first
        // entry's picture; for example, entries for types 1 and 3 asked for type 5 give the type-1
        // picture. With no entries configured it returns null.
        if(eventTextures == null || eventTextures.Length <= 0)
        {
            return null;
        }
        Texture2D texture = null;
        foreach (var item in eventTextures)
        {
            texture = item.GetTextureByType(type);
            if(texture != null)
            {
                return texture;
            }
        }
        return eventTextures[0].GetTexture();
    }

    public void OnShowDesc(GameObject go)
    {
        if(gameEvent != null && wnd != null)
        {
            wnd.ShowEventDesc(gameEvent.desc);
        }
    }
    public void OnShowEventTops(GameObject go)
    {
        // The event is held in a local so the load callback still has it after the owning window
        // is destroyed on the next line.
        GameEvent ge = gameEvent;
        NGUITools.Destroy(wnd.gameObject);
        Resources.UnloadUnusedAssets();
        LoadLinkModel.LoadModel(LoadLinkModel.LOAD_MODEL.EVENT_TOPS_PANEL, (obj) =>
        {
            obj.GetComponent<GameEventTopsWnd>().InitGameEventTops(ge);
        }, true, false);
    }
   
}
