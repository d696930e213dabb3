/*
 * One member row in the team panel, showing the nick, level, battle power and a localized post
 * name. A static field tracks the selection so that only the last clicked row shows its highlight.
 * Clicks are passed on to the owning TeamPanel.
 */
using UnityEngine;

public class TeamMemInfoContent : MonoBehaviour
{
    public UILabel nick;
    public UILabel lv;
    public UILabel battlePower;
    public UILabel position;
    public GameObject select;
    private TeamPanel teamPanel;

    public TeamMemInfoData memInfo;

    private static TeamMemInfoContent selected = null;

    private void Awake()
    {
        select.SetActive(false);
        // This assignment replaces any earlier click handler on this object.
        UIEventListener.Get(gameObject).onClick = ShowTeamMemFunction;
    }

    public void SetData(TeamPanel teamPanel, TeamMemInfoData memInfo)
    {
        this.teamPanel = teamPanel;
        this.memInfo = memInfo;
        nick.text = memInfo.nick;
        lv.text = memInfo.lv.ToString();
        battlePower.text = memInfo.battlePoint.ToString();
        // The post number is cast to StaticData.TeamPosition, and that enum name is used as the
        // tip key.
        position.text = GameTip.GetTip(((StaticData.TeamPosition)memInfo.post).ToString());
    }

    private void ShowTeamMemFunction(GameObject go)
    {
        // Clicking the selected row again unselects and reselects it, then notifies the panel
        // again.
        if (selected)
        {
            selected.UnSelect();
        }
        selected = this;
        Select();
        if (teamPanel)
        {
            teamPanel.ShowTeamMemFunction(go.GetComponent<TeamMemInfoContent>());
        }
    }

    private void UnSelect()
    {
        select.SetActive(false);
    }

    private void Select()
    {
        select.SetActive(true);
    }

    public int GetPosition()
    {
        return memInfo.post;
    }

    public string GetNick()
    {
        return memInfo.nick;
    }
}
