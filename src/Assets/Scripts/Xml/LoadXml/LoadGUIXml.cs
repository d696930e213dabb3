/// <summary>
/// Registers UI XML entries by passing each root child's name and type attributes to
/// PackXmlConfig.SetXmlContent. On failure only the exception message is logged, and load returns
/// false.
/// </summary>
public class LoadGUIXml : AbsLoadConfig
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
                PackXmlConfig.SetXmlContent(xmlItem.Attribute("name"), xmlItem.Attribute("type"));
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
