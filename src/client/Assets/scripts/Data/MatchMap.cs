/*
 * Holds match filters for map, PVP mode and win values. An empty collection means that filter is
 * random, which the three isRandom checks report.
 */
using System.Collections.Generic;

public class MatchMap
{
    public MatchMap() { }


    public List<int> mapId = new List<int>();
    /// <summary>
    /// none 随机
    /// </summary>
    public List<GameValueDefine.PVP_MODE> mapMode = new List<GameValueDefine.PVP_MODE>();
    public Dictionary<int, List<int>> mapWinValue = new Dictionary<int, List<int>>();


    public bool isRandomMapId()
    {
        return mapId.Count == 0;
    }
    public bool isRandomMode()
    {
        return mapMode.Count == 0;
    }
    public bool isRandomWinValue()
    {
        return mapWinValue.Count == 0;
    }
}
