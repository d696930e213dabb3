using System;
using System.Timers;
using Mono.Xml;
using System.Xml.Schema;
using UnityEngine;
using System.Security;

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
				pItem.Attack = float.Parse(b.SearchForTextOfTag("Attack"));
				pItem.Drwm = float.Parse(b.SearchForTextOfTag("Drwm"));
				pItem.SkillDg = float.Parse(b.SearchForTextOfTag("SkillDg"));
				pItem.MagicDr = float.Parse(b.SearchForTextOfTag("MagicDr"));
				pItem.CRI = float.Parse(b.SearchForTextOfTag("CRI"));
				pItem.hp = float.Parse(b.SearchForTextOfTag("HP"));
				pItem.mp = float.Parse(b.SearchForTextOfTag("MP"));
			}
		}catch(Exception e)
		{
			Debug.LogError(e);
			return false;
		}
		
		return true;
	}
}
