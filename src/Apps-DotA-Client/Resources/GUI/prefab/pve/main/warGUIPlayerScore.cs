/*
 * Fills one scoreboard row from a PlayerInfo. Awake finds seven child labels by name and blanks
 * them, and setPlayerInf then writes rank, nick and counts into them by fixed index.
 */
using UnityEngine;

public class warGUIPlayerScore : MonoBehaviour {
    private UILabel[] playerInf = new UILabel[7];
    private GameObject myRoot;

    void Awake()
    {
        myRoot = this.gameObject;
        
        // Each named child must exist and carry a UILabel, because every lookup is dereferenced
        // without a check.
        playerInf[0] = myRoot.transform.FindChild("ID").GetComponent<UILabel>();
        playerInf[1] = myRoot.transform.FindChild("name").GetComponent<UILabel>();
        playerInf[2] = myRoot.transform.FindChild("scores").GetComponent<UILabel>();
        playerInf[3] = myRoot.transform.FindChild("kill").GetComponent<UILabel>();
        playerInf[4] = myRoot.transform.FindChild("Assist").GetComponent<UILabel>();
        playerInf[5] = myRoot.transform.FindChild("bekill").GetComponent<UILabel>();
        playerInf[6] = myRoot.transform.FindChild("Warpage").GetComponent<UILabel>();
        for (int i = 0; i < playerInf.Length; i++)
        {
            playerInf[i].text = string.Empty;
        }
    }

    public void setPlayerInf(PlayerInfo pinfo,int order)
    {
        // Index order: 0 rank, 1 nick, 2 score, 3 kills, 4 assists (HelpCount), 5 deaths, 6
        // MorphCount.
        playerInf[0].text = string.Empty + order;
        playerInf[1].text = pinfo.m_Nick;
        // Score is kills plus assists; for example, 4 kills and 3 assists show "7".
        playerInf[2].text = string.Empty + (pinfo.KillCount + pinfo.HelpCount);
        playerInf[3].text = string.Empty + pinfo.KillCount;
        playerInf[4].text = string.Empty + pinfo.HelpCount;
        playerInf[5].text = string.Empty + pinfo.DeadCount;
        playerInf[6].text = string.Empty + pinfo.MorphCount;
    }
}
