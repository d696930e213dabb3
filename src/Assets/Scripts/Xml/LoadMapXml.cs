/// <summary>
/// Registers maps from XML with MapInfoHelper. A child tagged pvp_mode only passes its define
/// attribute to InitPvpModeCnStr. Every other child is one map: its tagged texts are read, given
/// defaults where blank, and handed to InitData. A failure is logged and load returns false, and
/// maps read before it stay registered.
/// </summary>
public class LoadMapXml : AbsLoadConfig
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
                if (xmlItem.Tag == "pvp_mode")
                {
                    MapInfoHelper.InitPvpModeCnStr(xmlItem.Attribute("define"));
                    continue;
                }
                // Optional tags come back null when missing, so the call below tests them with
                // IsNullOrEmpty instead of parsing them.
                string pvpMode = xmlItem.SearchForTextOfTag("Pvp");
                string operation = xmlItem.SearchForTextOfTag("Pve");
                string pvpModeDesc = xmlItem.SearchForTextOfTag("ModeDesc");
                string pvpModeTarget = xmlItem.SearchForTextOfTag("PvpWinDesc");

                // Blank AI, Prop and Boss values become "False", "0" and "0" below.
                string ai = xmlItem.SearchForTextOfTag("AI");

                string prop = xmlItem.SearchForTextOfTag("Prop");
                
                string enemyBoss = xmlItem.SearchForTextOfTag("Boss");

                string propMoney =xmlItem.SearchForTextOfTag("PrizeMoney");

                string propExp =xmlItem.SearchForTextOfTag("PrizeExp");

                string propGood = xmlItem.SearchForTextOfTag("PrizeGoods");

                // A non-empty Pvp marks the map as PVP and is split on '#'. Pve gives NONE when
                // blank, PVE when its part before the first '.' is "1", and OFFICIAL otherwise:
                // "1.2" is PVE and "3" is OFFICIAL. Id, Name and Overtime are required, and a
                // blank Power becomes 0.
                MapInfoHelper.InitData(int.Parse(xmlItem.SearchForTextOfTag("Id").Trim()), xmlItem.SearchForTextOfTag("Name").Trim(),
                    string.IsNullOrEmpty(pvpMode) ? GameValueDefine.PVP_PVE.NONE : GameValueDefine.PVP_PVE.PVP,
                    string.IsNullOrEmpty(operation) ? GameValueDefine.PVP_PVE.NONE :
                        operation.Split('.')[0] == "1" ? GameValueDefine.PVP_PVE.PVE : GameValueDefine.PVP_PVE.OFFICIAL,
                    string.IsNullOrEmpty(pvpMode) ? null : pvpMode.Split('#'),
                    string.IsNullOrEmpty(pvpModeDesc) ? null : StringUtil.Split(pvpModeDesc, '#', true),
                    string.IsNullOrEmpty(pvpModeTarget) ? null : StringUtil.Split(pvpModeTarget, '#', false),
                    operation,
                    xmlItem.SearchForTextOfTag("Desc"),
                    xmlItem.SearchForTextOfTag("MinMap"), xmlItem.SearchForTextOfTag("PreviewIcon"),
                    int.Parse(xmlItem.SearchForTextOfTag("Overtime")),
                    string.IsNullOrEmpty(xmlItem.SearchForTextOfTag("Power")) ? 0 : int.Parse(xmlItem.SearchForTextOfTag("Power")),
                    xmlItem.SearchForTextOfTag("OpenLv"),
                    string.IsNullOrEmpty(ai) ? "False" : ai,
                    string.IsNullOrEmpty(prop) ? "0" : prop,
                    string.IsNullOrEmpty(enemyBoss) ? "0" : enemyBoss,
                    propMoney, propExp, propGood,
                    xmlItem.SearchForTextOfTag("passSkillLvl"),
                    xmlItem.SearchForTextOfTag("passHeroId")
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
