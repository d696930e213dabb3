/*
 * Holds three static configuration strings for the loading code: the file name of a server IP
 * config, an inline XML list of GUI asset bundles each tagged with a type code, and an inline XML
 * table that maps drop keys to prefab bundle paths. The XML is kept as concatenated string
 * literals with no methods here, so any reading or validation happens wherever the strings are
 * used.
 */
using UnityEngine;

/// <summary>
/// All members are public static and writable, so any code can replace a list before it is read. In
/// the drop table the 'prop' and 'bossBox' keys share the same bundle path, and each files entry
/// carries only a name and a type attribute.
/// </summary>
public class GUIXml 
{
    /// <summary>
    /// 下载server-IP地址的配置文件名称
    /// </summary>
	static public string VER_XML = "server-ip-config.xml"; 

    /// <summary>
    /// 强读资源文件XML
    /// </summary>
	static public string XML =  "<?xml version='1.0' encoding='utf-8' ?>"+"<configs>"
                  + "<files name = 'GUI/ConfigXML.unity3d' type = 'p' />"
                  + "<files name = 'GUI/GUI_Res_Pic.unity3d' type = 'r' />"				
				
                  + "<files name = 'GUI/Font.unity3d' type = 'r' />" 

                  + "<files name = 'GUI/GUI_LobbyAudio.unity3d' type = 'r' />"
                  + "<files name = 'GUI/GUI_Effect.unity3d' type = 'r' />" 
                  + "<files name = 'GUI/GUI_Material.unity3d' type = 'r' />" 
                  + "<files name = 'GUI/GUI_Amination.unity3d' type = 'r' />" 
                  + "<files name = 'GUI/GUI_MapPreview.unity3d' type = 'r' />" 
                  + "<files name = 'GUI/UIFrame.unity3d' type = 'f' />" 
                  + "<files name = 'GUI/Lobby.unity3d' type = 's' />"
	              + "<files name = 'GUI/Model/gamehall_clt_prefab.unity3d' type = 's3d' />"+"</configs>";

    /// <summary>
    /// 怪物掉落XML
    /// </summary>
    static public string Drop_List_XML = "<?xml version='1.0' encoding='utf-8' ?>" + "<configs>"
     	+ "<drop><key>money</key><path>dropsceneobj/pve_money_01_prefab.unity3d</path></drop>"
		+ "<drop><key>prop</key><path>dropsceneobj/box_01_prefab.unity3d</path></drop>"
		+ "<drop><key>blood</key><path>dropsceneobj/pve_blood_prefab.unity3d</path></drop>"
		+ "<drop><key>equip</key><path>dropsceneobj/pve_equip_prefab.unity3d</path></drop>"
		+ "<drop><key>gem</key><path>dropsceneobj/pve_gem_prefab.unity3d</path></drop>"
		+ "<drop><key>magic</key><path>dropsceneobj/pve_magic_prefab.unity3d</path></drop>"
		+ "<drop><key>key</key><path>dropsceneobj/key_prefab.unity3d</path></drop>"
		+ "<drop><key>farm</key><path>dropsceneobj/sack_prefab.unity3d</path></drop>"
		+ "<drop><key>reagent</key><path>dropsceneobj/reagent_prefab.unity3d</path></drop>"
		+ "<drop><key>nucleus</key><path>dropsceneobj/nucleus_prefab.unity3d</path></drop>"
		+ "<drop><key>bossBox</key><path>dropsceneobj/box_01_prefab.unity3d</path></drop>"
		+ "<drop><key>thewBottle</key><path>dropsceneobj/thewbottle_prefab.unity3d</path></drop>"
		+ "<drop><key>trapBottle</key><path>dropsceneobj/trapbottle_prefab.unity3d</path></drop>"
		+ "<drop><key>cristalEnergy</key><path>dropsceneobj/cristalenergy_prefab.unity3d</path></drop>"
		+ "<drop><key>thewInfinite</key><path>dropsceneobj/thewinfinite_prefab.unity3d</path></drop>" + "</configs>";
}
