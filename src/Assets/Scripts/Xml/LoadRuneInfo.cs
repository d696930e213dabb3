/*
 * Parses rune XML. For each child of the root it reads id, target, buffid, bufftime and state as
 * integers; rate, effect and buffeffect as invariant-culture floats; and name, icon, desc and
 * skillids as text. It then registers them through RuneInfoHelper.InitRuneInfo.
 */
using System.Globalization;

public class LoadRuneInfo : AbsLoadConfig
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
                // Numeric tags are required: a missing one yields null, Parse throws, and the loop
                // ends with earlier runes already registered.
                int id = int.Parse(xmlItem.SearchForTextOfTag("id"));
                string name = xmlItem.SearchForTextOfTag("name");
                string icon = xmlItem.SearchForTextOfTag("icon");
                string desc = xmlItem.SearchForTextOfTag("desc");
                int target = int.Parse(xmlItem.SearchForTextOfTag("target"));
                float rate = float.Parse(xmlItem.SearchForTextOfTag("rate"), CultureInfo.InvariantCulture);
                float effect = float.Parse(xmlItem.SearchForTextOfTag("effect"), CultureInfo.InvariantCulture);
                int buffID = int.Parse(xmlItem.SearchForTextOfTag("buffid"));
                int buffTime = int.Parse(xmlItem.SearchForTextOfTag("bufftime"));
                float buffEffect = float.Parse(xmlItem.SearchForTextOfTag("buffeffect"), CultureInfo.InvariantCulture);
                int state = int.Parse(xmlItem.SearchForTextOfTag("state"));
                string changeSkills=xmlItem.SearchForTextOfTag("skillids");

                RuneInfoHelper.InitRuneInfo(id, name, icon, desc, target, rate, effect, buffID, buffTime, buffEffect, state,changeSkills);
            }
            
            
        }
        catch (System.Exception e)
        {
            // The error is logged and the partial load is reported as false.
            UnityEngine.Debug.LogError(e);
            return false;
        }
        return true;
    }
}
