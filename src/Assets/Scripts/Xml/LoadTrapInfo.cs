/// <summary>
/// Loads trap definitions. Every child of the root is one trap, whose twenty-two tagged texts, from
/// Id through TrapType, are handed unconverted to TrapItemHelper.InitXmlTrap in a fixed order.
/// </summary>
public class LoadTrapInfo : AbsLoadConfig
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
                // Each of the three effects comes as a title, value and rate triple. Because every
                // argument is a string, swapping two tag names here still compiles but mislabels
                // the data, so keep this list in step with InitXmlTrap's parameters.
                TrapItemHelper.InitXmlTrap(xmlItem.SearchForTextOfTag("Id"),
                   xmlItem.SearchForTextOfTag("Name"),
                   xmlItem.SearchForTextOfTag("TrapIcon"),
                   xmlItem.SearchForTextOfTag("TrapName"),
                   xmlItem.SearchForTextOfTag("Desc"),
                   xmlItem.SearchForTextOfTag("Lev"),
                   xmlItem.SearchForTextOfTag("CDTime"),
                   xmlItem.SearchForTextOfTag("Effect1Title"),
                   xmlItem.SearchForTextOfTag("Effect1"),
                   xmlItem.SearchForTextOfTag("Effect1Rate"),
                   xmlItem.SearchForTextOfTag("Effect2Title"),
                   xmlItem.SearchForTextOfTag("Effect2"),
                   xmlItem.SearchForTextOfTag("Effect2Rate"),
                   xmlItem.SearchForTextOfTag("Effect3Title"),
                   xmlItem.SearchForTextOfTag("Effect3"),
                   xmlItem.SearchForTextOfTag("Effect3Rate"),
                   xmlItem.SearchForTextOfTag("CrystalValue"),
                   xmlItem.SearchForTextOfTag("LevGold"),
                   xmlItem.SearchForTextOfTag("UseMoJin"),
                   xmlItem.SearchForTextOfTag("GetTrapDesc"),
                   xmlItem.SearchForTextOfTag("NextLvlId"),
                   xmlItem.SearchForTextOfTag("TrapType"));
            }

        }
        catch (System.Exception e)
        {
            // Nothing is parsed here, so this catches only a malformed document or an exception
            // from the helper, and load then returns false.
            UnityEngine.Debug.LogError(e);
            return false;
        }
        return true;
    }
}
