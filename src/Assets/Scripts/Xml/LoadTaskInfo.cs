/// <summary>
/// Builds task entries. For each root child, the Id, Name, Type, Dest, Count, Desc and Award texts
/// go unconverted to TaskInfoHelper.InitXmlTask, so a missing tag reaches the helper as null. Only
/// a malformed document or a helper exception makes load log and return false.
/// </summary>
public class LoadTaskInfo : AbsLoadConfig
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
                TaskInfoHelper.InitXmlTask(xmlItem.SearchForTextOfTag("Id"),
                    xmlItem.SearchForTextOfTag("Name"),
                    xmlItem.SearchForTextOfTag("Type"),
                    xmlItem.SearchForTextOfTag("Dest"),
                    xmlItem.SearchForTextOfTag("Count"),
                    xmlItem.SearchForTextOfTag("Desc"),
                    xmlItem.SearchForTextOfTag("Award"));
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
