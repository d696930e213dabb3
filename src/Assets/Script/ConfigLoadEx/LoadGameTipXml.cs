/*
 * Registers each root child's name and msg attributes with GameTip.InitTipXml; an exception is
 * logged and makes load return false.
 */
using System;
using System.Timers;
using Mono.Xml;
using System.Xml.Schema;
using UnityEngine;
using System.Security;


public class LoadGameTip : AbsLoadConfig {
	public override bool load(string txt)
	{
		try
		{
			SecurityParser sp = new SecurityParser();
    		sp.LoadXml(txt);
			foreach(SecurityElement b in sp.ToXml().Children)
			{
				GameTip.InitTipXml(
					b.Attribute("name"),
					b.Attribute("msg")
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
