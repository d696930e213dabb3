using UnityEngine;
using System.Collections.Generic;

public class CharacterEquipmentDate  {
	/// <summary>
	/// Values are explicit and not contiguous: weapon is 1, and 2 is unused.
	/// </summary>
	public enum Bodyparts :int {head = 3,upperbody =4, lowerbody = 5 ,weapon =1 }
	
	/// <summary>
	/// 加载XML的文件List  用ID对应id 获取
	/// </summary>
	public LoadXmlConfig.EquipmentConfig equipConfig;
	

	/// <summary>
	/// An int despite the description, and it defaults to 0.
	/// </summary>
	[HideInInspector]
	/// <summary>
	/// 装备效果强化等级  这个值 为true 时 装备效果将更华丽
	/// </summary>
	public int m_EquipmentEffectLevel =0;
	
	/// <summary>
	/// 装备自身贴图变化 用MaterialIndex 作为key识别
	/// </summary>
	public Dictionary<string,SkinnedMeshRenderer> m_MeshSkinneds = new Dictionary<string,SkinnedMeshRenderer>();
	
	/// <summary>
	/// 职业  英雄的装备差异 这个值不为空
	/// </summary>
	public StaticData.RoleAct m_EquipmentOccupation = StaticData.RoleAct.CannonMan;
	
	/// <summary>
	/// 装备部位
	/// </summary>
	public Bodyparts m_EquipmentBodyParts = Bodyparts.head;
	
	/// <summary>
	/// Fixed three gem slots.
	/// </summary>
	[HideInInspector]
	/// <summary>
	/// 强化 宝石 装备数组
	/// </summary>
	public int[] m_EquipmentGems = new int[3];
	
		
}
/// <summary>
/// 加载Xml文件的 静态类
/// </summary>
public class LoadXmlConfig {
	
	public LoadXmlConfig()
	{
	}
	public static int resLocation = 0;


	/// <summary>
	/// Keyed by the gem "name" tag, not an id.
	/// </summary>
	public static Dictionary<string , GemDisplayConfig > GemDisplayId = new Dictionary<string,GemDisplayConfig >();//宝石等级显示

	/// <summary>
	/// The key is the pack prefix plus the action name, and the value is the full pack name.
	/// </summary>
	public static Dictionary<string , string > AnimationAssetName = new Dictionary<string,string >();//动画名称 资源包名

	public static Dictionary<int , EquipmentConfig > EquipmentDate = new Dictionary<int,EquipmentConfig >();
	
	public class EquipmentConfig 
	{
		public int id;
		public string equipment;//装备资源名字
		public string mesh;
		public string material;
		public string texture;
	}
	
	public class GemDisplayConfig 
	{
		public string gemname;
		public string gemprefab;
		public string gemcolor;
		public GameValueDefine.GEM_COLOR DefineColor;
	}
	/// <summary>
	/// 获取 装备配置
	/// </summary>
	/// <returns>
	/// 装备 听过ID 返回  不存在返回null
	/// </returns>
	/// <param name='EquipmentID'>
	/// Equipment I.
	/// </param>
	public static EquipmentConfig GetEquipmentConfig(int EquipmentID)
	{
		// A missing id logs an error and returns null, so callers must check the result.
		if(EquipmentDate.ContainsKey(EquipmentID))
		{
			return EquipmentDate[EquipmentID];
		}else
		{
			Debug.LogError("There is no EquipmentConfig witch id is "+EquipmentID+" in the EquipmentDate Dic.");
			return null;
		}
	}
	/// <summary>
	/// 获取动画的 asset 加载名称 
	/// </summary>
	public static string GetAnimationAssetName(string animationname)
	{
		if(AnimationAssetName.ContainsKey(animationname))
		{
			return AnimationAssetName[animationname];
		}
		else
		{
			Debug.LogError("There is no animat witch name is "+animationname+" in the AnimationAssetName Dic.");
			// A missing name returns an empty string, not null.
			return string.Empty;
		}
	}
	/// <summary>
	/// 获取 装备 宝石 模型  这个id 作为配置的识别 也将作为  加载资源的名字
	/// </summary>
	/// <returns>
	/// The gem display asset name.
	/// </returns>
	/// <param name='gemid'>
	/// Gemid.
	/// </param>
	public static GemDisplayConfig GetGemDisplayAssetName(string gemid)
	{
		if(GemDisplayId.ContainsKey(gemid))
		{
			return GemDisplayId[gemid];
		}
		else
		{
			Debug.LogError("There is no GemDisplayConfig witch id is "+gemid+" in the GemDisplayId Dic.");
			return null;
		}
			
	}

	public static void LoadSkateConfig()
	{
	}
}

public class LoadGemDisplayConfig:AbsLoadConfig{
	private static Dictionary<string, int> uk;
	/// <summary>
	/// Loads the GemDisplayConfig form Xml Native Asset . 
	/// Id 作为  id 识别 and asset name
	/// </summary>
	/// <returns>
	/// false 加载路径不可 用 表格读取异常或者 加载 TextAsset 失败
	/// </returns>
	/// 
	public LoadGemDisplayConfig()
	{
	}
	public override  bool load (string gemtxt)
	{
		// Parses only while the dictionary is empty, so later calls return true without reloading.
		// Entries added before an exception remain, so later calls skip loading.
		if(LoadXmlConfig.GemDisplayId.Count == 0)
		{
			try 
			{
				Mono.Xml.SecurityParser xmlDoc = new Mono.Xml.SecurityParser ();
				xmlDoc.LoadXml (gemtxt);
				foreach(System.Security.SecurityElement node in xmlDoc.ToXml().Children)
				{
					
					LoadXmlConfig.GemDisplayConfig Gem_Display_Date = new LoadXmlConfig.GemDisplayConfig();
					
					Gem_Display_Date.gemname = node.SearchForTextOfTag("name");
					Gem_Display_Date.gemprefab = node.SearchForTextOfTag("Perfab");
					Gem_Display_Date.gemcolor = node.SearchForTextOfTag("Color");
					
					// Matching is case-sensitive. Any other color leaves DefineColor at the enum
					// default.
					switch (Gem_Display_Date.gemcolor)
					{
					case "red" :
						Gem_Display_Date.DefineColor = GameValueDefine.GEM_COLOR.RED;
						break;
					case "blue" :
						Gem_Display_Date.DefineColor = GameValueDefine.GEM_COLOR.BLUE;
						break;
					case "green" :
						Gem_Display_Date.DefineColor = GameValueDefine.GEM_COLOR.GREEN;
						break;
					case "yellow" :
						Gem_Display_Date.DefineColor = GameValueDefine.GEM_COLOR.YELLOW;
						break;
					case "orange" :
						Gem_Display_Date.DefineColor = GameValueDefine.GEM_COLOR.ORANGE;
						break;
					case "purple" :
						Gem_Display_Date.DefineColor = GameValueDefine.GEM_COLOR.PURPLE;
						break;
					}
					// On a duplicate name, the first entry is kept.
					if(!LoadXmlConfig.GemDisplayId.ContainsKey(Gem_Display_Date.gemname))
					{
						LoadXmlConfig.GemDisplayId.Add(Gem_Display_Date.gemname,Gem_Display_Date);
					}
				}
			}catch(System.Exception e){
				Debug.LogError(e.Message);
				return false;
			}		
		}		
		return true;
	}
}

public class LoadAnmationAssetConfig:AbsLoadConfig{
	
	/// <summary>
	/// Loads the AnmationAssetConfig form Xml Native Asset .
	/// 使用  try 来方式来识别 解析失败 可能 asset 被 变化 或者 表格有异常
	/// </summary>
	/// <returns>
	/// false 加载路径不可 用 表格读取异常或者 加载 TextAsset 失败
	/// </returns>
	/// 
	public LoadAnmationAssetConfig()
	{
	}
	public override  bool load (string anitxt)
	{
		// Loads only while the dictionary is empty. Entries added before a failure remain.
		if(LoadXmlConfig.AnimationAssetName.Count == 0)
		{
			try 
			{
				Mono.Xml.SecurityParser xmlDoc = new Mono.Xml.SecurityParser (); 
				xmlDoc.LoadXml (anitxt);
				foreach(System.Security.SecurityElement node in xmlDoc.ToXml().Children)
			  {
					string animationname = node.Attribute("name");
					// "Hero_Idle" gives "Hero_", so child "run" maps "Hero_run" to "Hero_Idle". A
					// name without "_" is used whole plus "_".
					string namesplit = animationname.Split(new char[]{'_'})[0]+"_";//截取资源包名字 前缀

					// Add throws on a duplicate key, which makes load return false with the
					// earlier entries kept.
					foreach(System.Security.SecurityElement actnode  in node.Children)
					{
						/// 这对  名称加前缀  在加载动画资源时调用
						LoadXmlConfig.AnimationAssetName.Add(namesplit+actnode.Attribute("name"),animationname);
					}
				}
			}catch(System.Exception e){
				Debug.LogError(e.Message);
				return false;
			}	
		}			
		return true;
	}
}
public class LoadEquipmentDate:AbsLoadConfig{
	
	/// <summary>
	/// Loads the EquipmentDate form Xml Native Asset .
	/// 使用  try 来方式来识别 解析失败 可能 asset 被 变化 或者 表格有异常
	/// </summary>
	/// <returns>
	/// false 加载路径不可 用 表格读取异常或者 加载 TextAsset 失败
	/// </returns>
	/// 
	public LoadEquipmentDate()
	{
	}
	public override  bool load (string equiptxt)
	{
		if(LoadXmlConfig.EquipmentDate.Count == 0)
		{
		try {
				Mono.Xml.SecurityParser xmlDoc = new Mono.Xml.SecurityParser (); 
				xmlDoc.LoadXml (equiptxt);
				foreach(System.Security.SecurityElement node in xmlDoc.ToXml().Children)
				{
					LoadXmlConfig.EquipmentConfig Equipment_item = new LoadXmlConfig.EquipmentConfig();
					// A missing or non-numeric id throws, so the whole load returns false.
					Equipment_item.id = int.Parse(node.Attribute("id"));
					Equipment_item.equipment = node.Attribute("name");
					Equipment_item.mesh = node.Attribute("mesh");
					Equipment_item.material = node.Attribute("material");
					Equipment_item.texture = node.Attribute("texture");
					
						// On a duplicate id, the first entry is kept.
						if(!LoadXmlConfig.EquipmentDate.ContainsKey(Equipment_item.id))
						{
							LoadXmlConfig.EquipmentDate.Add(Equipment_item.id,Equipment_item);
						}
				}
				
			}catch(System.Exception e){
				Debug.LogError(e.Message);
				return false;
			}
	}			
		return true;
	}
}
