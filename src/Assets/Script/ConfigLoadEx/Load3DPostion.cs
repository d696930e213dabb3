/*
 * Reads each child element of the XML root and passes its id, position and scale attributes,
 * unparsed, to Position3DHelper; any exception is logged and load returns false.
 */
using System;
using System.Timers;
using Mono.Xml;
using System.Xml.Schema;
using UnityEngine;
using System.Security;

public class Load3DPostion : AbsLoadConfig {

	public override bool load(string txt)
	{
		try
		{
			SecurityParser sp = new SecurityParser();
    		sp.LoadXml(txt);
			foreach(SecurityElement b in sp.ToXml().Children)
			{
				Position3DHelper.Init3DShowPosition(
											b.Attribute("id"),
											b.Attribute("position"),
											b.Attribute("scale"));
			}
		}catch(Exception e)
		{
			Debug.LogError(e);
			return false;
		}
		
		return true;
	}
}
