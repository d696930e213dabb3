/*
 * Reads star-strengthening levels into PropItemHelper.InitStrongStarCfg. For each root child,
 * StarLvl, NeedMaxCnt and NeedMoney become integers and ItemID stays text. SuccRate, AddSuccRate,
 * AttrRaisePer and AttackSpdT become invariant-culture floats.
 */
using System.Globalization;

public class LoadStrongStarXml : AbsLoadConfig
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
                // AttrRaisePer and AttackSpdT are trimmed before parsing. The trim throws on a
                // missing tag just as Parse would, so every numeric tag is required.
                PropItemHelper.InitStrongStarCfg(int.Parse(xmlItem.SearchForTextOfTag("StarLvl")), 
                    xmlItem.SearchForTextOfTag("ItemID"), 
                    float.Parse(xmlItem.SearchForTextOfTag("SuccRate"), CultureInfo.InvariantCulture), 
                    float.Parse(xmlItem.SearchForTextOfTag("AddSuccRate"), CultureInfo.InvariantCulture), 
                    int.Parse(xmlItem.SearchForTextOfTag("NeedMaxCnt")), 
                    int.Parse(xmlItem.SearchForTextOfTag("NeedMoney")), 
                    float.Parse(xmlItem.SearchForTextOfTag("AttrRaisePer").Trim(), CultureInfo.InvariantCulture), 
                    float.Parse(xmlItem.SearchForTextOfTag("AttackSpdT").Trim(), CultureInfo.InvariantCulture));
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
