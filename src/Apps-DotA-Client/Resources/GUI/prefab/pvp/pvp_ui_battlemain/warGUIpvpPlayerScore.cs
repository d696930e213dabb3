/*
 * Fills one PvP scoreboard row through labels assigned in the inspector and blanked in Start.
 * setPlayerInf writes the rank, the nick, kills plus assists as the score, then kills, assists,
 * deaths and MorphCount.
 */
using UnityEngine;



public class warGUIpvpPlayerScore : MonoBehaviour
{
    private GameObject myRoot;

    public UILabel IDLabel;
    public UILabel nameLabel;
    public UILabel scoresLabel;
    public UILabel killLabel;
    public UILabel assistLabel;
    public UILabel beKillLabel;
    public UILabel warPageLabel;

    void Start()
    {
        IDLabel.text = string.Empty;
        nameLabel.text = string.Empty;
        scoresLabel.text = string.Empty;
        killLabel.text = string.Empty;
        assistLabel.text = string.Empty;
        beKillLabel.text = string.Empty;
        warPageLabel.text = string.Empty;
    }

    public void setPlayerInf(PlayerInfo pinfo, int order)
    {
		// Any exception, such as one from a missing label, is logged, and the labels not yet
		// reached keep their previous text.
		try{
	        IDLabel.text = string.Empty + order;
	        nameLabel.text = pinfo.m_Nick;
	        scoresLabel.text = string.Empty + (pinfo.KillCount + pinfo.HelpCount);
	        killLabel.text = string.Empty + pinfo.KillCount;
	        assistLabel.text = string.Empty + pinfo.HelpCount;
	        beKillLabel.text = string.Empty + pinfo.DeadCount;
	        warPageLabel.text = string.Empty + pinfo.MorphCount;
		}catch{Debug.Log("++++++++++++++++++++++++ player inf label not find");}
    }
}
