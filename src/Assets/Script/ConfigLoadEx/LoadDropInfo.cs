/*
 * Turns drop-table XML into DropItem lists. Each root child is one drop id with a DropKind, its
 * children become DropItems, and the finished list is handed to Drop.AddDropListInfo. A malformed
 * number or missing attribute is logged and makes load return false, though drop ids registered
 * earlier stay.
 */
using System;
using System.Timers;
using System.Collections.Generic;
using Mono.Xml;
using System.Xml.Schema;
using UnityEngine;
using System.Security;
using System.Globalization;

public class LoadDropInfo : AbsLoadConfig {
	public override bool load(string txt)
	{
		try
		{
			SecurityParser sp = new SecurityParser();
    		sp.LoadXml(txt);
			foreach(SecurityElement b in sp.ToXml().Children)
			{
				int dropId = int.Parse(b.Attribute("id"));
				int DropKind = int.Parse(b.Attribute("DropKind"));
				
				List<DropItem> list = new List<DropItem>();
				foreach(SecurityElement s in b.Children)
				{
					DropItem item = new DropItem();
					item.dropId = dropId;
					item.dropType = (Drop.GoodsType)(int.Parse(s.Attribute("droptype")));
					string[] itemids = s.Attribute("itemid").Split(',');
					string itemtimes = s.Attribute("itemtime");
					item.itemId = new int[itemids.Length];
					item.itemTime = new int[itemids.Length];
					item.itemId = Array.ConvertAll<string,int>(itemids, (string str) => { return int.Parse(str);});
					// itemid and itemtime are comma lists such as "101,102" and "30,60". Each is
					// split and parsed on its own, so each array takes the length of its own list.
					item.itemTime = Array.ConvertAll<string,int>(itemtimes.Split(','), (string str) => { return int.Parse(str);});
					item.itemName = s.Attribute("itemname");
					item.dropRate = float.Parse(s.Attribute("droprate"), CultureInfo.InvariantCulture);
					string tmpnum = s.Attribute("dropnum");
					// dropnum must be "min,max"; for example "1,3" gives min 1 and max 3, and a
					// single value throws at tmparr[1].
					string[] tmparr = tmpnum.Split(',');
					int numMin = int.Parse(tmparr[0]);
					int numMax = int.Parse(tmparr[1]);
					item.dropNumMax = numMax;
					item.dropNumMin = numMin;
					list.Add(item);
				}
				
				Drop.AddDropListInfo(dropId, DropKind, list);
			}
		}catch(Exception e)
		{
			Debug.LogError(e);
			return false;
		}
		
		return true;
	}
}
