/*
 * Parses achievement XML: for each child of the root, the Id, Name, Desc, Type, Icon and BG
 * child-tag texts go to AchievementItemHelper.InitXmlData, with Id and Type parsed as integers. A
 * parse error stops the loop, keeps entries already registered, and makes load return false.
 */
using System;
using System.Timers;
using Mono.Xml;
using System.Xml.Schema;
using UnityEngine;
using System.Security;

public class LoadAchievementXml : AbsLoadConfig {
	public override bool load(string txt)
	{
		try
		{
			SecurityParser sp = new SecurityParser();
    		sp.LoadXml(txt);
			foreach(SecurityElement b in sp.ToXml().Children)
			{
				AchievementItemHelper.InitXmlData(
											int.Parse(b.SearchForTextOfTag("Id")),
											b.SearchForTextOfTag("Name"),
											b.SearchForTextOfTag("Desc"),
											int.Parse(b.SearchForTextOfTag("Type")),
											b.SearchForTextOfTag("Icon"),
											b.SearchForTextOfTag("BG")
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
