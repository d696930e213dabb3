/*
 * Parses one team summary from a comma-separated string in the order name, type, captain ID,
 * captain name, score, member count.
 */
using System;
using static StaticData;
public class TeamInfoData
{
    public TeamInfoData(string team)
    {
        string[] args = team.Split(',');
        // A short or malformed string stops parsing at the bad field; fields set before it keep
        // their values and the rest stay at their defaults.
        try
        {
            name = args[0];
            type = int.Parse(args[1]);
            captainId = long.Parse(args[2]);
            captainName = args[3];
            score = int.Parse(args[4]);
            memNum = int.Parse(args[5]);
        }
        catch { }
    }

    public string name { get; set; }
    public int type { get; set; }
    public long captainId { get; set; }
    public string captainName { get; set; }
    public int score { get; set; }
    public int memNum { get; set; }
}
