/*
 * Shows one friend row with its online state and a popup menu. Awake keeps the prefab's label
 * colours and wires click and select. SetData either restores those colours or greys the row for
 * an offline user and writes how long ago they left. A click opens the shared menu for this row's
 * name and online flag, and losing selection closes the menu and drops the highlight.
 */
using UnityEngine;

public class SocialPrefab : MonoBehaviour
{
    public UITexture img;
    public UILabel userName;
    public UILabel userLvl;
    public UILabel userStatus;
    public UISprite bg;
    public GameObject highLight;
    /// <summary>
    /// Prefab colours are cached in Awake so that a reused row can be un-greyed.
    /// </summary>
    Color nameColor;
    Color lvlColor;
    Color statusColor;
    SocialPopupMenu menu;
    bool onLine; //是否在线
    void Awake()
    {
        nameColor = userName.color;
        lvlColor = userLvl.color;
        statusColor = userStatus.color;
        UIEventListener.Get(gameObject).onClick = OnPopupMenuClick;
        UIEventListener.Get(gameObject).onSelect = OnPopupMenu;
    }
    public void SetData(LobbyUserInfo data, SocialPopupMenu menu)
    {
        // A null menu keeps the one set by an earlier call.
        if (null != menu)
        {
            this.menu = menu;
        }
        // A grey name marks a row greyed by an earlier call; restoring the colours here lets a
        // recycled row show an online user.
        if (userName.color == Color.gray)
        {
            userName.color = nameColor;
            userLvl.color = lvlColor;
            userStatus.color = statusColor;
            img.shader = ResourcePath.Shader_Normal;            
        }
        if (!data.hasOnline)
        {
            img.enabled = false;
            img.shader = ResourcePath.Shader_Gray;
            img.enabled = true;
            userName.color = userLvl.color = userStatus.color = Color.gray;

            // offTime is divided as seconds: 700000 gives 1 week, 1300000 gives "> 1" week, 90000
            // gives 1 day, and anything under a day shows whole hours.
            long day = data.offTime / (60 * 60 * 24 * 7);
            if (day > 0)
            {
                userStatus.text = (day == 1 ? "1" : "> 1") + GameTip.GetTip("WEEK");
            }
            else
            {
                day = data.offTime / (60 * 60 * 24);
                if (day > 0)
                {
                    userStatus.text = day + GameTip.GetTip("DAY");
                }
                else
                {
                    userStatus.text = data.offTime / (60 * 60) + GameTip.GetTip("HOUR");
                }
            }
        }
        else
        {
            userStatus.text = GameTip.GetTip("ONLINE");
        }
        img.mainTexture = Resources.Load("GUI/Icon/Summoner/summoner_head_" + data.headImg) as Texture2D;
        userName.text = data.nickName;
        userLvl.text = "Lv" + data.roleLevel;
        onLine = data.hasOnline;
        bg.color = onLine ? Color.white : Color.gray;
    }

    void OnPopupMenuClick(GameObject obj)
    {
        // Needs a menu from SetData; since the menu is shared, it shows the state of whichever row
        // was clicked last.
        menu.gameObject.SetActive(true);
        menu.MenuStatus(onLine, userName.text);
    }

    void OnPopupMenu(GameObject obj, bool select)
    {
        if (!select)
        {
            menu.gameObject.SetActive(select);
        }
        highLight.SetActive(select);
    }
}
