/// <summary>
/// Registers titles from attributes. Each root child's type and score are parsed as integers and
/// passed with its title text to TitleDefine.InitTitle. A missing or non-numeric value is logged
/// and returns false.
/// </summary>
public class LoadTitle : AbsLoadConfig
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
                TitleDefine.InitTitle(int.Parse(xmlItem.Attribute("type")), int.Parse(xmlItem.Attribute("score")),xmlItem.Attribute("title"));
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
