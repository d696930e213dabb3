/*
 * Loads activity data from XML and sends each root child one of two ways. Elements tagged "task"
 * give their task attributes to ActivityDataHelper.InitActivityXml, and every other element is
 * read as a point-reward entry for InitActivityAwardXml. Any failure is logged and makes load
 * return false.
 */
using System;
using System.Timers;
using Mono.Xml;
using System.Xml.Schema;
using UnityEngine;
using System.Security;

public class LoadActivityInfo : AbsLoadConfig {
	public override bool load(string txt)
	{
		try
		{
			SecurityParser sp = new SecurityParser();
    		sp.LoadXml(txt);
			foreach(SecurityElement b in sp.ToXml().Children)
			{
				if(b.Tag == "task"){
					ActivityDataHelper.InitActivityXml(
									int.Parse(b.Attribute("id")),
									int.Parse(b.Attribute("point")),
									int.Parse(b.Attribute("taskCnt")),
									int.Parse(b.Attribute("loop")),
									b.Attribute("desc")
					);
				}else{
					// Non-task elements must list the award element first and the drop element
					// second; fewer children or a missing attribute throws and ends the load.
					SecurityElement award = b.Children[0] as SecurityElement;
					SecurityElement drop = b.Children[1] as SecurityElement;
					
					ActivityDataHelper.InitActivityAwardXml(
						int.Parse(b.Attribute("point")),
						b.Attribute("desc"),
						int.Parse(award.Attribute("money")),
						int.Parse(award.Attribute("gold")),
						int.Parse(award.Attribute("exp")),
						award.Attribute("propId"),
						award.Attribute("propCnt"),
						int.Parse(drop.Attribute("dropId"))
					);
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
