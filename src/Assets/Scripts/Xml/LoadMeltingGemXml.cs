/// <summary>
/// Registers melting-gem rows. Each root child passes its GemId, Group, Key and NeedMoney
/// attributes to MeltingGemItemHelper.InitXml as strings, with no conversion here. On failure only
/// the exception message is logged, and load returns false.
/// </summary>
public class LoadMeltingGemXml : AbsLoadConfig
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
                MeltingGemItemHelper.InitXml(xmlItem.Attribute("GemId"),xmlItem.Attribute("Group"),xmlItem.Attribute("Key"),xmlItem.Attribute("NeedMoney"));
            }
        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.LogError(e.Message);
            return false;
        }
        return true;
    }
}
