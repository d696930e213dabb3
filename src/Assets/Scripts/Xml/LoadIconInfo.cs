/// <summary>
/// Parses icon XML and, for each child of the root, passes the trimmed integer Type and Id with the
/// Name and IconName texts to IconInfoHelper.InitXml. Any error is logged and load returns false.
/// </summary>
public class LoadIconInfo : AbsLoadConfig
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
                IconInfoHelper.InitXml(int.Parse(xmlItem.SearchForTextOfTag("Type").Trim()), int.Parse(xmlItem.SearchForTextOfTag("Id").Trim()), xmlItem.SearchForTextOfTag("Name"), xmlItem.SearchForTextOfTag("IconName"));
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
