/*
 * One team member's data, built either from separate fields or by parsing a comma-separated entry.
 */
using System;
using static StaticData;
public class TeamMemInfoData
{
    public TeamMemInfoData(string nick, int lv, int battlePoint, int post,int state,int outDay)
    {
        this.nick = nick;
        this.lv = lv;
        this.battlePoint = battlePoint;
        this.post = post;
        this.state = state;
        this.outDay = outDay;
    }
    public TeamMemInfoData(string memInfo)
    {
        // Entry order is nick, level, battle points, post, then an optional out-day and an
        // optional state, which differs from the field constructor's order of state before outDay.
        // A parse failure leaves that field and the later ones at their defaults.
        string[] args = memInfo.Split(',');
        try
        {
            nick = args[0];
            lv = int.Parse(args[1]);
            battlePoint = int.Parse(args[2]);
            post = int.Parse(args[3]);
            if (args.Length > 4)
                outDay = int.Parse(args[4]);

            if (args.Length > 5)
                state = int.Parse(args[5]);
        }
        catch (Exception) { }
    }

    public string nick { get; set; }
    public int lv { get; set; }
    public int battlePoint { get; set; }
    public int post { get; set; }
    public int state { get; set; }
    public int outDay { get; set; }

    public bool IsCaptain()
    {
        // 512 is the captain post, the same value TeamInfoDataDetail.OnChangeCaptain assigns.
        return post == 512;
    }
}
