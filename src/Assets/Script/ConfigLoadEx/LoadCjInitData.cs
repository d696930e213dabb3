/*
 * Builds CjDataHelper's lookup tables from XML. Each root child is a type with an id and name, and
 * each of its children is an entry stored both under its type and in a flat index by entry id.
 * Types are grouped into pages by rounding the id down to a multiple of 10000.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using Mono.Xml;
using System.Xml.Schema;
using UnityEngine;
using System.Security;

public class LoadCjInitData : AbsLoadConfig {
	public override bool load(string txt)
	{
		try
		{
			SecurityParser sp = new SecurityParser();
    		sp.LoadXml(txt);
			CjDataHelper helper = CjDataHelper.inst;
			foreach(SecurityElement type in sp.ToXml().Children)
			{
				int typeId = int.Parse(type.Attribute("id"));
				// Example: type 12345 gives page 10000; type 9999 gives page 0.
				int page = typeId / 10000 * 10000;
				if(!helper.cjData.ContainsKey(page))
				{
					helper.cjData.Add(page, new Dictionary<int, Dictionary<int, CjDataEasy>[]>());
				}
				Dictionary<int, CjDataEasy>[] lists = { new Dictionary<int, CjDataEasy>(), new Dictionary<int, CjDataEasy>() };
				// Each type gets two dictionaries, but only the first is filled here. A repeated
				// type id or entry id makes Add throw, which ends the load with false.
				helper.cjData[page].Add(typeId, lists);
				helper.cjNameIndex.Add(typeId, type.Attribute("name"));
				foreach(SecurityElement b in type.Children)
				{
					CjDataEasy cj = new CjDataEasy();
					cj.id = int.Parse(b.Attribute("id"));
					cj.name = b.Attribute("name");
					cj.text = b.Attribute("text");
					cj.title = b.Attribute("title");
					cj.point = b.Attribute("point");
					if(b.Children != null)
					{
						cj.itemsIsMore = 1;
						foreach(SecurityElement target in b.Children)
						{
							cj.items.Add(target.Attribute("key"), new string[] { string.Empty, target.Attribute("text") });
						}
					}
					lists[0].Add(cj.id, cj);
					helper.cjDataIndex.Add(cj.id, cj);
				}
			}
		}catch(Exception e)
		{
			Debug.LogError(e);
			return false;
		}
		
		return true;
	}
}
