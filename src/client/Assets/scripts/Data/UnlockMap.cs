/*
 * Parses one unlock record into a map id and a table of unlock values, one for each game mode.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

public class UnlockMap
{

    public UnlockMap() { }
    public int mapId { get; set; }
    /// <summary>
    /// 游戏模式开放状态，解锁程度
    /// </summary>
    public Dictionary<String, float> openGameMode = new Dictionary<string, float>();

    public void Split(String mapData) 
    {
        String[] map = StringUtil.Split(mapData, ',', true);

        // The map id is the first character's code minus 128; for example, a character with code
        // 131 gives map 3.
        mapId = map[0].ToCharArray()[0] - 128;

        String[] gameModes = StringUtil.Split(map[1], ':', true);

        foreach (String gm in gameModes)
        {
            String[] g = StringUtil.Split(gm, '_', true);
            // Each mode token has the form name_value. For example, "2_0.5" stores key "2" with
            // value 0.5, and the invariant culture keeps '.' as the decimal point in every locale.
            // A repeated name throws ArgumentException.
            openGameMode.Add(g[0], float.Parse(g[1], CultureInfo.InvariantCulture));
        }
    }
}
