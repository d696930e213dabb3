using System.Timers;
using Mono.Xml;
using System.Xml.Schema;
using UnityEngine;
using System.Security;

public class LoadCjInitData : AbsLoadConfig {
	public override bool load(string txt)
	{
		return true;
	}
}
