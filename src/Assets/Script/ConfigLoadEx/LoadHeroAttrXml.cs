/*
 * Loads hero definitions from XML. Each root child's tags are read, the comma lists init_data and
 * inc_data are split into base and per-level stats, and everything is passed in one long
 * positional call to HeroAttrHelper.InitHeroAttr. Several arguments are fixed here rather than
 * read. Any parse error or short list is logged and makes load return false, keeping heroes
 * already registered.
 */
using System;
using System.Timers;
using Mono.Xml;
using System.Xml.Schema;
using UnityEngine;
using System.Security;
using System.Globalization;

public class LoadHeroAttrInfo : AbsLoadConfig {
	public override bool load(string txt)
	{
		try
		{
			SecurityParser sp = new SecurityParser();
    		sp.LoadXml(txt);
			foreach(SecurityElement b in sp.ToXml().Children)
			{
				int OpenLv = 0;
				// OpenLv is optional: an empty or absent tag leaves it at 0.
				if(!String.IsNullOrEmpty(b.SearchForTextOfTag("OpenLv")))
				{
					OpenLv = int.Parse(b.SearchForTextOfTag("OpenLv"));
				}
				
				// init_data needs seven values in the order HP, armour, armour piercing, crit,
				// shooting attack, MP, move speed level. For example, "100,5,2,0.1,20,50,3" gives
				// hpbs 100 and mddj 3; fewer values throw.
				string[] sinln = b.SearchForTextOfTag("init_data").Trim().Split(',');
				// inc_data also needs seven values but in a different order: the armour, piercing,
				// crit, shooting attack, MP and HP increments, then mhf_add.
				string[] sincrln = b.SearchForTextOfTag("inc_data").Trim().Split(',');
				
				int exp = 0;
				float hpbs = 0;//生命
				float mpbs = 0;//法力
				float shglbs = 0;//射击攻击力
				float hxglbs = 0;//护甲
				float cxglbs = 0;//穿甲
				float bjlbs = 0;//暴击
				float spsj = 1;	//射击速度
				float shgl_add = 0; //射击速度每级增加值
				float hxgl_add = 0; //护甲生命每级增加值
				float cxgl_add = 0;	//穿甲生命每级增加值
				float bjl_add = 0;	//暴击生命每级增加值
				float hp_add = 0;//生命每级增加值
				float mp_add = 0;//法力每级增加值
				float mhf_add = 0;
				float mddj = 0;//移动速度等级
				float mdhf = 0;//魔力恢复等级
				
				if(sinln != null)
				{
					hpbs = float.Parse(sinln[0], CultureInfo.InvariantCulture);
					hxglbs = float.Parse(sinln[1], CultureInfo.InvariantCulture);
					cxglbs = float.Parse(sinln[2], CultureInfo.InvariantCulture);
					bjlbs = float.Parse(sinln[3], CultureInfo.InvariantCulture);
					shglbs = float.Parse(sinln[4], CultureInfo.InvariantCulture);
					mpbs = float.Parse(sinln[5], CultureInfo.InvariantCulture);
					mddj = float.Parse(sinln[6], CultureInfo.InvariantCulture);
				}
				
				if(sincrln != null)
				{
					
					hxgl_add = float.Parse(sincrln[0], CultureInfo.InvariantCulture);
					cxgl_add = float.Parse(sincrln[1], CultureInfo.InvariantCulture);
					bjl_add = float.Parse(sincrln[2], CultureInfo.InvariantCulture);
					shgl_add = float.Parse(sincrln[3], CultureInfo.InvariantCulture);
					mp_add = float.Parse(sincrln[4], CultureInfo.InvariantCulture);
					hp_add = float.Parse(sincrln[5], CultureInfo.InvariantCulture);
					mhf_add = float.Parse(sincrln[6], CultureInfo.InvariantCulture);
				}
				
				// Arguments are positional and not grouped like the lists. The literal 0f, spsj
				// (1), mdhf (0) and exp (0) are constants here, not read from the XML.
				HeroAttrHelper.InitHeroAttr(
											int.Parse(b.SearchForTextOfTag("Id").Trim()),//id
											b.SearchForTextOfTag("Name"),//名称
											b.SearchForTextOfTag("PrefabName"),
											b.SearchForTextOfTag("Type").Trim(),//类型
											b.SearchForTextOfTag("Desc"),//描述
											float.Parse(b.SearchForTextOfTag("Attack_Spd").Trim(), CultureInfo.InvariantCulture),
											shglbs,
											mp_add,
											mpbs,
											hp_add,
											0f,
											hpbs,
											hxgl_add,
											hxglbs,
											cxgl_add,
											cxglbs,
											bjl_add,
											bjlbs,
											shgl_add,
											mddj,
											mhf_add,
											spsj,
											mdhf,
											b.SearchForTextOfTag("Equip"),//装备
											b.SearchForTextOfTag("Skill"),//技能
											int.Parse(b.SearchForTextOfTag("DefaultSkill").Trim()),//天性技能
											float.Parse(b.SearchForTextOfTag("RSBase").Trim(), CultureInfo.InvariantCulture),//复活基数
											exp,
											b.SearchForTextOfTag("Icon").Trim(),
											b.SearchForTextOfTag("Res").Trim(),
											b.SearchForTextOfTag("Star").Trim(),
											OpenLv);
			}
		}catch(Exception e)
		{
			Debug.LogError(e);
			return false;
		}
		
		return true;
	}
}
