/// <summary>
/// Parses the text as XML without keeping any of it. It reports true if parsing works, and false
/// after logging the error otherwise.
/// </summary>
public class LoadServerIPConfigXml : AbsLoadConfig
{
    public override bool load(string txt)
    {
        try
        {
            Mono.Xml.SecurityParser xmldoc = new Mono.Xml.SecurityParser();
            xmldoc.LoadXml(txt);
        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.LogError(e);
            return false;
        }
        return true;
    }
}
