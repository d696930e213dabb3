using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PackXmlConfig
{
    public List<string> xmlContent = new List<string>();

    private static PackXmlConfig config = new PackXmlConfig();

	/// <summary>
	/// 将打包的文件加载配置表
	/// </summary>
	/// <param name='loadFile'>
	/// Load file.
	/// </param>
	/// <param name='type'>
	/// Type.
	/// </param>
    public static void SetXmlContent(string loadFile, string type)
    {
        // Entries are stored as "type,file", with type first.
        config.xmlContent.Add(type + "," + loadFile);
    }

	/// <summary>
	/// 得到load文件的列表
	/// </summary>
	/// <returns>
	/// The xml content.
	/// </returns>
    public static List<string> GetXmlContent()
    {
        // Draining read: returns a copy and clears the list, so a second call is empty until more
        // files are added.
        List<string> list = config.xmlContent.ToList<string>();
        config.xmlContent.Clear();
        return list;
    }
}
