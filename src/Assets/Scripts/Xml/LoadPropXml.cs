/// <summary>
/// Feeds item definitions to PropItemHelper.InitXmlProp. Each root child is one item, and its
/// sixteen tagged texts, from Id to Operation, are passed unconverted, so a missing tag arrives as
/// null instead of stopping the load.
/// </summary>
public class LoadPropXml : AbsLoadConfig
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
                PropItemHelper.InitXmlProp(xmlItem.SearchForTextOfTag("Id"),
                    xmlItem.SearchForTextOfTag("Title"),
                    xmlItem.SearchForTextOfTag("Desc"),
                    xmlItem.SearchForTextOfTag("Icon"),
                    xmlItem.SearchForTextOfTag("SellPrice"),
                    xmlItem.SearchForTextOfTag("ItemClass"),
                    xmlItem.SearchForTextOfTag("GroupType"),
                    xmlItem.SearchForTextOfTag("EquipType"),
                    xmlItem.SearchForTextOfTag("ItemHole"),
                    xmlItem.SearchForTextOfTag("Stacked"),
                    xmlItem.SearchForTextOfTag("Level"),
                    xmlItem.SearchForTextOfTag("MaxLevel"),
                    xmlItem.SearchForTextOfTag("UseLevel"),
                    xmlItem.SearchForTextOfTag("UseRole"),
                    xmlItem.SearchForTextOfTag("CdId"),
                    xmlItem.SearchForTextOfTag("Operation"));
            }

        }
        catch (System.Exception e)
        {
            // Reached only for a malformed document or an exception from the helper; the error is
            // logged and load returns false.
            UnityEngine.Debug.LogError(e);
            return false;
        }
        return true;
    }
}
