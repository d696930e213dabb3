/*
 * Loads monster definitions from XML into MonsterInfoHelper. Each child of the root is one
 * monster, and its integer id, trimmed text fields and many float stats are read by tag and passed
 * in a single InitData call. Floats are parsed with the invariant culture, so "0.5" reads the same
 * on any device locale. A missing or malformed tag makes a Parse or Trim throw; the error is
 * logged and load returns false, while monsters read before it remain registered.
 */
using System.Globalization;

public class LoadMonsterInfo : AbsLoadConfig
{
    public override bool load(string txt)
    {
        try
        {
            Mono.Xml.SecurityParser xmldoc = new Mono.Xml.SecurityParser();
            xmldoc.LoadXml(txt);
            // ToXml gives the root element, and its direct children are the rows. A tag lookup
            // inside a row also searches that row's nested elements.
            System.Security.SecurityElement firstNode = xmldoc.ToXml();

            // The arguments are positional. They must follow InitData's parameter order, because
            // swapping two float tags still compiles but changes their meaning.
            foreach (System.Security.SecurityElement xmlItem in firstNode.Children)
            {
                // Every stat is required: a missing tag gives null, and float.Parse throws on
                // null. Only icon, name, nameshow, rsupgrade and skillid stay as text; they are
                // trimmed, and the trim also throws if the tag is absent.
                MonsterInfoHelper.InitData(int.Parse(xmlItem.SearchForTextOfTag("id")),
                    xmlItem.SearchForTextOfTag("icon").Trim(),
                    xmlItem.SearchForTextOfTag("name").Trim(),
                    xmlItem.SearchForTextOfTag("nameshow").Trim(),
                    float.Parse(xmlItem.SearchForTextOfTag("hpupgrade"), CultureInfo.InvariantCulture),
                    float.Parse(xmlItem.SearchForTextOfTag("mpupgrade"), CultureInfo.InvariantCulture),
                    float.Parse(xmlItem.SearchForTextOfTag("apupgrade"), CultureInfo.InvariantCulture),
                    float.Parse(xmlItem.SearchForTextOfTag("armorupgrade"), CultureInfo.InvariantCulture),
                    float.Parse(xmlItem.SearchForTextOfTag("resupgrade"), CultureInfo.InvariantCulture),
                    float.Parse(xmlItem.SearchForTextOfTag("dpbaseupgrade"), CultureInfo.InvariantCulture),
                    float.Parse(xmlItem.SearchForTextOfTag("armorppupgrade"), CultureInfo.InvariantCulture),
                    float.Parse(xmlItem.SearchForTextOfTag("resppupgrade"), CultureInfo.InvariantCulture),
                    xmlItem.SearchForTextOfTag("rsupgrade").Trim(),
                    float.Parse(xmlItem.SearchForTextOfTag("consumechickenupgrade"), CultureInfo.InvariantCulture),
                    float.Parse(xmlItem.SearchForTextOfTag("hpbase"), CultureInfo.InvariantCulture),
                    float.Parse(xmlItem.SearchForTextOfTag("mpbase"), CultureInfo.InvariantCulture),
                    float.Parse(xmlItem.SearchForTextOfTag("apbase"), CultureInfo.InvariantCulture),
                    float.Parse(xmlItem.SearchForTextOfTag("asbase"), CultureInfo.InvariantCulture),
                    float.Parse(xmlItem.SearchForTextOfTag("armor"), CultureInfo.InvariantCulture),
                    float.Parse(xmlItem.SearchForTextOfTag("res"), CultureInfo.InvariantCulture),
                    float.Parse(xmlItem.SearchForTextOfTag("skillap"), CultureInfo.InvariantCulture),
                    float.Parse(xmlItem.SearchForTextOfTag("dpbase"), CultureInfo.InvariantCulture),
                    float.Parse(xmlItem.SearchForTextOfTag("armorpp"), CultureInfo.InvariantCulture),
                    float.Parse(xmlItem.SearchForTextOfTag("respp"), CultureInfo.InvariantCulture),
                    float.Parse(xmlItem.SearchForTextOfTag("rsbase"), CultureInfo.InvariantCulture),
                    float.Parse(xmlItem.SearchForTextOfTag("consumechickenhp"), CultureInfo.InvariantCulture),
                    float.Parse(xmlItem.SearchForTextOfTag("dropcrystal"), CultureInfo.InvariantCulture),
                    float.Parse(xmlItem.SearchForTextOfTag("attackrange"), CultureInfo.InvariantCulture),
                    xmlItem.SearchForTextOfTag("skillid").Trim(),
                    float.Parse(xmlItem.SearchForTextOfTag("injuredpro"), CultureInfo.InvariantCulture),
                    float.Parse(xmlItem.SearchForTextOfTag("injuredtick"), CultureInfo.InvariantCulture),
                    float.Parse(xmlItem.SearchForTextOfTag("viewRange"), CultureInfo.InvariantCulture),
                    float.Parse(xmlItem.SearchForTextOfTag("helpRange"), CultureInfo.InvariantCulture),
                    float.Parse(xmlItem.SearchForTextOfTag("fightRange"), CultureInfo.InvariantCulture),
                    float.Parse(xmlItem.SearchForTextOfTag("maxFollowDis"), CultureInfo.InvariantCulture),
                    float.Parse(xmlItem.SearchForTextOfTag("mpresumeperbase"), CultureInfo.InvariantCulture)
                    );
            }

        }
        catch (System.Exception e)
        {
            // Logging the whole exception also records its stack trace.
            UnityEngine.Debug.LogError(e);
            return false;
        }
        return true;
    }
  
}
