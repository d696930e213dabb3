/*
 * Context menu for one entry in the social list. MenuStatus must run first: it stores the
 * nickname, sets which buttons respond for an online or offline player, and moves the menu to the
 * pointer's height. The detail, delete and fight buttons then send their requests for that
 * nickname.
 */
using UnityEngine;

public class SocialPopupMenu : MonoBehaviour {

    public GameObject detail;
    public GameObject delete;
    public GameObject pk;
    public GameObject team;

    private string nick;

    private Vector3 menuPos;

    void Awake()
    {
        menuPos = this.transform.localPosition;
        UIEventListener.Get(detail).onPress = OnDetailClick;
        UIEventListener.Get(delete).onPress = OnDeleteClick;
        UIEventListener.Get(pk).onPress = OnPKClick;
        UIEventListener.Get(team).onPress = OnTeamClick;
    }

    /// <summary>
    /// Handlers are attached to onPress, so they act on press-down and ignore the release call
    /// where press is false.
    /// </summary>
    void OnDetailClick(GameObject obj, bool press)
    {
        if (press)
        {
            if (!string.IsNullOrEmpty(nick))
                RpcNetwork.RPC("RpcViewDetail", null, nick, false);
        }
    }

    void OnDeleteClick(GameObject obj, bool press)
    {
        if (press)
        {
            if (!string.IsNullOrEmpty(nick))
                JALMENO.RPC.PersonAction.SendDeleteFriend(nick);
        }
    }

    void OnPKClick(GameObject obj, bool press)
    {
        if (press)
        {
            if (!string.IsNullOrEmpty(nick))
                RpcNetwork.RPC("RpcF2FFight", null, nick);
        }
    }

    void OnTeamClick(GameObject obj, bool press)
    {
    }


    /// <summary>
    /// Delete is never disabled here, so it also works for offline players; the team label stays
    /// grey even when its collider is enabled.
    /// </summary>
    public void MenuStatus(bool online, string nick)
    {
        this.nick = nick;
        detail.collider.enabled = online;
        detail.GetComponentInChildren<UILabel>().color = online ? Color.white : Color.gray;

        pk.collider.enabled = online;
        pk.GetComponentInChildren<UILabel>().color = online ? Color.white : Color.gray;

        team.collider.enabled = online;
        team.GetComponentInChildren<UILabel>().color = Color.gray;

        Vector3 truePos = transform.position;
        // Only the vertical coordinate follows the mouse; x and z are kept from the menu's current
        // world position.
        Vector3 newPos = UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);
        newPos.x = truePos.x;
        newPos.z = truePos.z;

        transform.position = newPos;
    }
}
