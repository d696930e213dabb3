/// <summary>
/// Reads the firstNames, middleNames and secondNames texts from anywhere in the document and passes
/// them to RandomNick.Init. A parse error is logged and returns false.
/// </summary>
public class LoadRandomNickInfo : AbsLoadConfig
{
    public override bool load(string txt)
    {
        try
        {
            Mono.Xml.SecurityParser xmldoc = new Mono.Xml.SecurityParser();
            xmldoc.LoadXml(txt);
            RandomNick.Init(xmldoc.ToXml().SearchForTextOfTag("firstNames"),
                xmldoc.ToXml().SearchForTextOfTag("middleNames"),
                xmldoc.ToXml().SearchForTextOfTag("secondNames"));
        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.LogError(e);
            return false;
        }
        return true;
    }
}
