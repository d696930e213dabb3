/*
 * Feeds battle item definitions to BattleItemEffectHelper.Init, one call per root child, passing
 * the id, type, cooldown, disposable, time and effects child-tag texts as raw strings so parsing
 * happens there. Exceptions are logged and turn into a false result.
 */
using System;
using System.Timers;
using Mono.Xml;
using System.Xml.Schema;
using UnityEngine;
using System.Security;

public class LoadBattleItemInfo : AbsLoadConfig {
	public override bool load(string txt)
	{
		try
		{
			SecurityParser sp = new SecurityParser();
    		sp.LoadXml(txt);
			foreach(SecurityElement b in sp.ToXml().Children)
			{
				BattleItemEffectHelper.Init(
					b.SearchForTextOfTag("id"),
					b.SearchForTextOfTag("type"),
					b.SearchForTextOfTag("cooldown"),
					b.SearchForTextOfTag("disposable"),
					b.SearchForTextOfTag("time"),
					b.SearchForTextOfTag("effects")
				);
			}
		}catch(Exception e)
		{
			Debug.LogError(e);
			return false;
		}
		
		return true;
	}
}
