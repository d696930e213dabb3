/*
 * Reads equipment effect XML. For each root child, PropItemHelper.InitEquipEffect is called with
 * the parsed Id. The PropItem it returns gets the suite number and the float stats named by the
 * Attack, Drwm, SkillDg, MagicDr, CRI, HP and MP tags.
 */
using System;
using System.Timers;
using Mono.Xml;
using System.Xml.Schema;
using UnityEngine;
using System.Security;
using System.Globalization;

public class LoadEquipEffectXml : AbsLoadConfig {
	public override bool load(string txt)
	{
		try
		{
			SecurityParser sp = new SecurityParser();
    		sp.LoadXml(txt);
			foreach(SecurityElement b in sp.ToXml().Children)
			{
				PropItem pItem = PropItemHelper.InitEquipEffect(
					int.Parse(b.SearchForTextOfTag("Id"))
				);
				pItem.armorSuite = int.Parse(b.SearchForTextOfTag("Suite"));
				// Parsing with the invariant culture reads "1.5" as 1.5 whatever the device
				// locale, which a comma-decimal locale would otherwise misread.
				pItem.Attack = float.Parse(b.SearchForTextOfTag("Attack"), CultureInfo.InvariantCulture);
				pItem.Drwm = float.Parse(b.SearchForTextOfTag("Drwm"), CultureInfo.InvariantCulture);
				pItem.SkillDg = float.Parse(b.SearchForTextOfTag("SkillDg"), CultureInfo.InvariantCulture);
				pItem.MagicDr = float.Parse(b.SearchForTextOfTag("MagicDr"), CultureInfo.InvariantCulture);
				pItem.CRI = float.Parse(b.SearchForTextOfTag("CRI"), CultureInfo.InvariantCulture);
				pItem.hp = float.Parse(b.SearchForTextOfTag("HP"), CultureInfo.InvariantCulture);
				pItem.mp = float.Parse(b.SearchForTextOfTag("MP"), CultureInfo.InvariantCulture);
			}
		}catch(Exception e)
		{
			Debug.LogError(e);
			return false;
		}
		
		return true;
	}
}
