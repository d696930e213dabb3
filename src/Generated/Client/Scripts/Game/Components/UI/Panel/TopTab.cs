/*
 * A ranking tab button whose GetTabData returns its TOP_UI type, MatchScore by default, for
 * UserDataTopList to read.
 */
using UnityEngine;
using GameLoader.Utils;

public class TopTab : TabBar
{
    public enum TOP_UI
    {
        MatchScore = 1,
        Integration = 2
    }

    public TOP_UI topType = TOP_UI.MatchScore;

    public override void OnAwakeTab()
    {
    }

    public override void OnCloseTab()
    {
    }

    public override object GetTabData()
    {
        return topType;
    }
}
