/// <summary>
/// Reads level-up XML. Each child of the root has its lv parsed as an integer and passed, with the
/// raw pvp, pve, hero, trap and task texts, to LvlUpInfoHelper.InitXmlData. Errors are logged and
/// make load return false.
/// </summary>
public class LoadLvlUpInfoXml : AbsLoadConfig
{
    public override bool load(string txt)
    {
        try
        {
            Mono.Xml.SecurityParser xmldoc = new Mono.Xml.SecurityParser();
            xmldoc.LoadXml(txt);
            System.Security.SecurityElement firstNode = xmldoc.ToXml();

            foreach (System.Security.SecurityElement xmlItem in firstNode.Children)
            {
                LvlUpInfoHelper.InitXmlData(int.Parse(xmlItem.SearchForTextOfTag("lv")), xmlItem.SearchForTextOfTag("pvp"), xmlItem.SearchForTextOfTag("pve"), xmlItem.SearchForTextOfTag("hero"), xmlItem.SearchForTextOfTag("trap"), xmlItem.SearchForTextOfTag("task"));
            }
        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.LogError(e);
            return false;
        }
        return true;
    }
}
