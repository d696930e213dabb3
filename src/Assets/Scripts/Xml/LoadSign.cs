/// <summary>
/// Registers sign entries. Each root child's propId and cnt are parsed as integers and passed to
/// SignItem.Init in document order. A bad or missing value is logged and makes load return false.
/// </summary>
public class LoadSign : AbsLoadConfig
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
                SignItem.Init(int.Parse(xmlItem.SearchForTextOfTag("propId")), int.Parse(xmlItem.SearchForTextOfTag("cnt")));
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
