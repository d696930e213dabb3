public class LoadSkillInfo : AbsLoadConfig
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
                SkillItemHelper.InitData(int.Parse(xmlItem.SearchForTextOfTag("id")), 
                    xmlItem.SearchForTextOfTag("name"), 
                    xmlItem.SearchForTextOfTag("key"), 
                    xmlItem.SearchForTextOfTag("icon"), 
                    xmlItem.SearchForTextOfTag("desc"), 
                    bool.Parse(xmlItem.SearchForTextOfTag("defaultskill")), 
                    int.Parse(xmlItem.SearchForTextOfTag("uselvl")),
                    float.Parse(xmlItem.SearchForTextOfTag("cdtime")),
                    int.Parse(xmlItem.SearchForTextOfTag("mp")),
                    float.Parse(xmlItem.SearchForTextOfTag("hurtp")),
                    float.Parse(xmlItem.SearchForTextOfTag("hurtm")),
                    int.Parse(xmlItem.SearchForTextOfTag("hitKind")),
                    float.Parse(xmlItem.SearchForTextOfTag("penetrationForce")),
                    float.Parse(xmlItem.SearchForTextOfTag("incantTime")),
                    float.Parse(xmlItem.SearchForTextOfTag("dischargeTime")),
                    float.Parse(xmlItem.SearchForTextOfTag("dischargePerTime")),
                    xmlItem.SearchForTextOfTag("operation"),

                    float.Parse(xmlItem.SearchForTextOfTag("stuffup")),
                    int.Parse(xmlItem.SearchForTextOfTag("suite")),
                    xmlItem.SearchForTextOfTag("upNeedMny"),
                    xmlItem.SearchForTextOfTag("upNeedRmb"),
                    xmlItem.SearchForTextOfTag("upDesc"),
                    xmlItem.SearchForTextOfTag("upmp"),
                    xmlItem.SearchForTextOfTag("upcd"),
                    xmlItem.SearchForTextOfTag("uphurt"),
                    xmlItem.SearchForTextOfTag("upeffect"),
                    float.Parse(xmlItem.SearchForTextOfTag("pieceCount")),
                    float.Parse(xmlItem.SearchForTextOfTag("distance")),
                    int.Parse(xmlItem.SearchForTextOfTag("role"))
                    );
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
