/// <summary>
/// Tab whose data is its GEM_TYPE; SelectHero uses it to filter heroes.
/// </summary>
public class SelectHeroTab : TabBar
{
    public GameValueDefine.GEM_TYPE heroType;

    public override void OnAwakeTab()
    {

    }

    public override void OnCloseTab()
    {

    }

    public override object GetTabData()
    {
        return heroType;
    }

}
