/*
 * Fills one player's row on the PvP top bar: showPage turns on exactly one of four backgrounds,
 * chosen by camp and by whether the row is the local player, then writes the nickname and score.
 */
using UnityEngine;

public class warGUITopPVP : MonoBehaviour {
    public UnityEngine.GameObject Bg_Blue;
    public UnityEngine.GameObject BG_Blue_me;
    public UnityEngine.GameObject Bg_Red;
    public UnityEngine.GameObject BG_Red_me;

    public UILabel Name;
    public UILabel Point;

    public string userId;
	void Awake() {}

    public void showPage(PlayerInfo value)
    {
        // Any camp other than red takes the blue branch.
        if (value.m_Camp == PlayerCamp.playerCamp.PC_Red)
        {
            // Matching objid against RoleInfo.SelfObjID picks the "me" background for the local
            // player's own row.
            if (value.objid == RoleInfo.SelfObjID)
            {
                BG_Red_me.SetActive(true);
                Bg_Red.SetActive(false);
            }
            else
            {
                Bg_Red.SetActive(true);
                BG_Red_me.SetActive(false);
            }
            Bg_Blue.SetActive(false);
            BG_Blue_me.SetActive(false);
        }
        else
        {
            if (value.objid == RoleInfo.SelfObjID)
            {
                BG_Blue_me.SetActive(true);
                Bg_Blue.SetActive(false);
            }
            else
            {
                Bg_Blue.SetActive(true);
                BG_Blue_me.SetActive(false);
            }
            Bg_Red.SetActive(false);
            BG_Red_me.SetActive(false);
        }

        Name.text = value.m_Nick;


        Point.text = value.Score+ string.Empty ;
    }

}
