/*
 * A friend row showing name, level and online state, whose button sends an invite through
 * RoomAction using the displayed name.
 */
using UnityEngine;
using JALMENO.RPC;

public class InvokeFriend : MonoBehaviour
{
    public UITexture playerImg;
    public UILabel playerName;
    public UILabel playerLvl;
    public UICheckbox select;
    public GameObject invokeBtn;

    bool isOnline;

    void Awake()
    {
        UIEventListener.Get(invokeBtn).onClick = OnInvokeClick;
    }

    void OnInvokeClick(GameObject obj)
    {
        // The name label is the only identifier sent, so SetData must run before the button is
        // clicked.
        RoomAction.SendInvokeFriend(false, playerName.text);
    }

    #region data
    public void SetData(string name, int lvl, bool isOnline)
    {
        playerName.text = name;
        playerLvl.text = lvl.ToString();
        this.isOnline = isOnline;
    }
    #endregion
}
