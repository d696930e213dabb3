/*
 * Maps drop type names to prefab names in Drop.m_DropXMLList, reading the trimmed type and prefab
 * child-tag texts of each root child.
 */
using System;
using System.Timers;
using Mono.Xml;
using System.Xml.Schema;
using UnityEngine;
using System.Security;

public class LoadDropPrefabInfo : AbsLoadConfig {
	public override bool load(string txt)
	{
		try
		{
			SecurityParser sp = new SecurityParser();
    		sp.LoadXml(txt);
			foreach(SecurityElement b in sp.ToXml().Children)
			{
				string type = b.SearchForTextOfTag("type").Trim();
				string prefab = b.SearchForTextOfTag("prefab").Trim();
				// When a type repeats, the first prefab read is kept and later ones are ignored.
				if(!(Drop.m_DropXMLList.ContainsKey(type)))
				{	
					Drop.m_DropXMLList.Add(type,prefab);
				}
			}
		}catch(Exception e)
		{
			Debug.LogError(e);
			return false;
		}
		return true;
	}
	
	public static string Data2Xml()
	{
		string xml = string.Empty;
		return xml;
	}
}
