/// <summary>
/// Reads VIP privilege rows. An order element sets the amount that is passed with every later row
/// until the next order element. Every other child sends its seven attributes plus that amount to
/// VipDataHelper.InitXml.
/// </summary>
public class LoadVipData : AbsLoadConfig
{
    public override bool load(string txt)
    {
        try
        {
            Mono.Xml.SecurityParser xmldoc = new Mono.Xml.SecurityParser();
            xmldoc.LoadXml(txt);
            System.Security.SecurityElement firstNode = xmldoc.ToXml();
            // Rows that come before any order element get an empty amount.
            string amount = string.Empty;
            foreach (System.Security.SecurityElement xmlItem in firstNode.Children)
            {
                if (xmlItem.Tag == "order")
                {
                    amount = xmlItem.Attribute("amount");
                    continue;
                }
                VipDataHelper.InitXml(xmlItem.Attribute("purviewName"), xmlItem.Attribute("purviewType"), xmlItem.Attribute("vipData"), xmlItem.Attribute("vipDataType"),
                    xmlItem.Attribute("groupName"), xmlItem.Attribute("goupType"), xmlItem.Attribute("desc"),amount);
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
