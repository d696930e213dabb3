/*
 * Cached detail of one team: header fields plus a member list. UpdateInfo rebuilds the list from a
 * string, and the On* methods then patch it in place. Members are separated by ';' and each is
 * parsed by TeamMemInfoData. A post of 512 marks the captain, matching TeamMemInfoData.IsCaptain.
 */
using System;
using System.Collections.Generic;

public class TeamInfoDataDetail
{
    public TeamInfoDataDetail()
    {
        // The detail counts as not yet loaded until UpdateInfo runs.
        getAlready = false;
    }

    public TeamInfoDataDetail(int teamId)
    {
        this.teamId = teamId;
        getAlready = false;
    }

    public TeamInfoDataDetail(int teamId,int teamType, string teamName,int score,string bulletin,int state,string mems)
    {
        this.teamId = teamId;
        UpdateInfo( teamName, teamType, score, bulletin, state, mems);
    }
    public int teamId { get; set; }
    public string teamName { get; set; }
    public int teamType { get; set; }
    public int teamScore { get; set; }
    public string bulletin { get; set; }
    public int state { get; set; }

    public bool getAlready { get; set; }//一个团体只getDetail 一次，后续的change在这里缓存
    public List<TeamMemInfoData> teamMems = new List<TeamMemInfoData>();

    public string teamlist { get; set; }

    public void UpdateInfo(string teamName, int teamType, int score, string bulletin, int state, string mems)
    {
        // Members are replaced, not merged; an empty string leaves the list empty.
        teamMems.Clear();

        this.teamName = teamName;
        this.teamType = teamType;
        teamScore = score;
        this.bulletin = bulletin;
        this.state = state;
        if (mems.Length > 0)
        {
            string[] memInfos = mems.Split(';');
            foreach (string memInfo in memInfos)
            {
                teamMems.Add(new TeamMemInfoData(memInfo));
            }
        }
        // Marks the detail as loaded, which also happens when the full constructor is used.
        getAlready = true;
    }

    public void OnJoinMem(string mem)
    {
        teamMems.Add(new TeamMemInfoData(mem));
    }
    public void OnKickOutMem(string nick)
    {
        // Removes only the first member with the nick; returning right after Remove stops the loop
        // from enumerating the changed list.
        foreach (TeamMemInfoData mem in teamMems)
        {
            if (mem.nick.Equals(nick))
            {
                teamMems.Remove(mem);
                return;
            }
        }
    }
    public void OnAppointPost(string nick,int post)
    {
        foreach (TeamMemInfoData mem in teamMems)
        {
            if (mem.nick.Equals(nick))
            {
                mem.post = post;
                return;
            }
        }
    }
    public void OnChangeCaptain(string nick)
    {
        // One pass demotes any member holding 512 to 0 and promotes the member with the given
        // nick. The demote check comes first, so the new captain ends at 512 even if they already
        // held it.
        foreach (TeamMemInfoData mem in teamMems)
        {
            if (mem.post.Equals(512))
            {
                //captain change post
                mem.post = 0;
            }

            if (mem.nick.Equals(nick))
            {
                mem.post = 512;
            }
        }
    }
}
