/*
 * Row that shows one team's name, captain, score and member count from TeamInfoData, and keeps the
 * captain ID for its talk button.
 */
using UnityEngine;

public class TeamInfoContent : MonoBehaviour {

    public UILabel teamName;
    public UILabel captainName;
    public UILabel score;
    public UILabel memNum;
    public GameObject btnTalk2Captain;
    long captainId;

    public void Awake()
    {
        // Assignment replaces any earlier click handler on the button with Talk2Captain.
        UIEventListener.Get(btnTalk2Captain).onClick = Talk2Captain;
    }

    public void SetData(TeamInfoData data)
    {
        teamName.text = data.name;
        captainName.text = data.captainName;
        score.text = data.score.ToString();
        memNum.text = data.memNum.ToString();
        captainId = data.captainId;
    }

    void Talk2Captain(GameObject go)
    {
    }
}
