/*
 * A tab button whose GetTabData returns its inspector-set InfoType, Info by default, to the
 * content it opens.
 */
using UnityEngine;
using GameLoader.Utils;

public class PersonInfoTab : TabBar
{
    public enum InfoType
    {
        Info,
        Hero
    }

    public InfoType type = InfoType.Info;

    public override void OnAwakeTab()
    {
    }

    public override void OnCloseTab()
    {
    }

    public override object GetTabData()
    {
        return type;
    }
}
