public class LoadMonsterInfo : AbsLoadConfig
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
                MonsterInfoHelper.InitData(int.Parse(xmlItem.SearchForTextOfTag("id")),
                    xmlItem.SearchForTextOfTag("icon").Trim(),
                    xmlItem.SearchForTextOfTag("name").Trim(),
                    xmlItem.SearchForTextOfTag("nameshow").Trim(),
                    float.Parse(xmlItem.SearchForTextOfTag("hpupgrade")),
                    float.Parse(xmlItem.SearchForTextOfTag("mpupgrade")),
                    float.Parse(xmlItem.SearchForTextOfTag("apupgrade")),
                    float.Parse(xmlItem.SearchForTextOfTag("armorupgrade")),
                    float.Parse(xmlItem.SearchForTextOfTag("resupgrade")),
                    float.Parse(xmlItem.SearchForTextOfTag("dpbaseupgrade")),
                    float.Parse(xmlItem.SearchForTextOfTag("armorppupgrade")),
                    float.Parse(xmlItem.SearchForTextOfTag("resppupgrade")),
                    xmlItem.SearchForTextOfTag("rsupgrade").Trim(),
                    float.Parse(xmlItem.SearchForTextOfTag("consumechickenupgrade")),
                    float.Parse(xmlItem.SearchForTextOfTag("hpbase")),
                    float.Parse(xmlItem.SearchForTextOfTag("mpbase")),
                    float.Parse(xmlItem.SearchForTextOfTag("apbase")),
                    float.Parse(xmlItem.SearchForTextOfTag("asbase")),
                    float.Parse(xmlItem.SearchForTextOfTag("armor")),
                    float.Parse(xmlItem.SearchForTextOfTag("res")),
                    float.Parse(xmlItem.SearchForTextOfTag("skillap")),
                    float.Parse(xmlItem.SearchForTextOfTag("dpbase")),
                    float.Parse(xmlItem.SearchForTextOfTag("armorpp")),
                    float.Parse(xmlItem.SearchForTextOfTag("respp")),
                    float.Parse(xmlItem.SearchForTextOfTag("rsbase")),
                    float.Parse(xmlItem.SearchForTextOfTag("consumechickenhp")),
                    float.Parse(xmlItem.SearchForTextOfTag("dropcrystal")),
                    float.Parse(xmlItem.SearchForTextOfTag("attackrange")),
                    xmlItem.SearchForTextOfTag("skillid").Trim(),
                    float.Parse(xmlItem.SearchForTextOfTag("injuredpro")),
                    float.Parse(xmlItem.SearchForTextOfTag("injuredtick")),
                    float.Parse(xmlItem.SearchForTextOfTag("viewRange")),
                    float.Parse(xmlItem.SearchForTextOfTag("helpRange")),
                    float.Parse(xmlItem.SearchForTextOfTag("fightRange")),
                    float.Parse(xmlItem.SearchForTextOfTag("maxFollowDis")),
                    float.Parse(xmlItem.SearchForTextOfTag("mpresumeperbase"))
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
