/*
 * Loads skill definitions into SkillItemHelper, one skill per child of the root. id, uselvl, mp,
 * hitKind, suite and role become integers and defaultskill becomes a bool. Timing and damage
 * values become invariant-culture floats, while operation and the up* upgrade fields pass as raw
 * strings. Any failed parse is logged and load returns false.
 */
using System.Globalization;

public class LoadSkillInfo : AbsLoadConfig
{
    public override bool load(string txt)
    {
        try
        {
            Mono.Xml.SecurityParser xmldoc = new Mono.Xml.SecurityParser();
            xmldoc.LoadXml(txt);
            System.Security.SecurityElement firstNode = xmldoc.ToXml();

            // The call is positional: it must keep InitData's order, and every non-string tag must
            // be present.
            foreach (System.Security.SecurityElement xmlItem in firstNode.Children)
            {
                // bool.Parse accepts only true or false in any letter case, with surrounding
                // whitespace allowed. A value of 1, 0 or blank throws and stops the load.
                SkillItemHelper.InitData(int.Parse(xmlItem.SearchForTextOfTag("id")), 
                    xmlItem.SearchForTextOfTag("name"), 
                    xmlItem.SearchForTextOfTag("key"), 
                    xmlItem.SearchForTextOfTag("icon"), 
                    xmlItem.SearchForTextOfTag("desc"), 
                    bool.Parse(xmlItem.SearchForTextOfTag("defaultskill")), 
                    int.Parse(xmlItem.SearchForTextOfTag("uselvl")),
                    float.Parse(xmlItem.SearchForTextOfTag("cdtime"), CultureInfo.InvariantCulture),
                    int.Parse(xmlItem.SearchForTextOfTag("mp")),
                    float.Parse(xmlItem.SearchForTextOfTag("hurtp"), CultureInfo.InvariantCulture),
                    float.Parse(xmlItem.SearchForTextOfTag("hurtm"), CultureInfo.InvariantCulture),
                    int.Parse(xmlItem.SearchForTextOfTag("hitKind")),
                    float.Parse(xmlItem.SearchForTextOfTag("penetrationForce"), CultureInfo.InvariantCulture),
                    float.Parse(xmlItem.SearchForTextOfTag("incantTime"), CultureInfo.InvariantCulture),
                    float.Parse(xmlItem.SearchForTextOfTag("dischargeTime"), CultureInfo.InvariantCulture),
                    float.Parse(xmlItem.SearchForTextOfTag("dischargePerTime"), CultureInfo.InvariantCulture),
                    xmlItem.SearchForTextOfTag("operation"),

                    float.Parse(xmlItem.SearchForTextOfTag("stuffup"), CultureInfo.InvariantCulture),
                    int.Parse(xmlItem.SearchForTextOfTag("suite")),
                    xmlItem.SearchForTextOfTag("upNeedMny"),
                    xmlItem.SearchForTextOfTag("upNeedRmb"),
                    xmlItem.SearchForTextOfTag("upDesc"),
                    xmlItem.SearchForTextOfTag("upmp"),
                    xmlItem.SearchForTextOfTag("upcd"),
                    xmlItem.SearchForTextOfTag("uphurt"),
                    xmlItem.SearchForTextOfTag("upeffect"),
                    float.Parse(xmlItem.SearchForTextOfTag("pieceCount"), CultureInfo.InvariantCulture),
                    float.Parse(xmlItem.SearchForTextOfTag("distance"), CultureInfo.InvariantCulture),
                    int.Parse(xmlItem.SearchForTextOfTag("role"))
                    );
            }

        }
        catch (System.Exception e)
        {
            // Logged with its stack trace; skills before the failing one stay registered.
            UnityEngine.Debug.LogError(e);
            return false;
        }
        return true;
    }
}
