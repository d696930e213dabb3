using UnityEngine;
using System.Collections.Generic;
using System.Security;
using Mono.Xml;

/// <summary>
/// 快捷键 一键布防数据
/// <para>文件模式 ./Config/OneKeyTrapData/trap1.xml 已地图mapID作为索引</para>
/// </summary>
public class OneKeyTrapData
{
	public static List<TrapObject> lstTrap = new List<TrapObject>();
    public static int index = 1;

	/// <summary>
	/// 设置一键布防置数据
	/// </summary>
	/// <param name="mapId">Map identifier.</param>
	public static void SetOneKeyTrapData(int mapId)
    {
        // Static state: every call empties lstTrap and resets index to 1, even when the map has no
        // file.
        lstTrap.Clear();
        index = 1;

		// This is a Resources path without extension, so mapId 3 loads
		// Config/OneKeyTrapData/trap3. If the file is missing, lstTrap stays empty.
		string path = "Config/OneKeyTrapData/trap" + mapId;

		TextAsset textAsset = Resources.Load(path) as TextAsset;
		
		if (null == textAsset) 
		{  
            return;  
		}

		SecurityParser doc = new SecurityParser();  
		doc.LoadXml(textAsset.text);

        //<trap id="" grid="" trapID="" idx="" gPart="" rotate=""/> 角度&九宫格位置
        foreach (SecurityElement node in doc.ToXml().Children)
        {
            // int.Parse throws on a missing or non-numeric attribute. That stops the load, and the
            // nodes already added stay in lstTrap.
            int id = int.Parse(node.Attribute("id"));
            string grid = node.Attribute("grid");
            int trap = int.Parse(node.Attribute("trapID"));
            int idx = int.Parse(node.Attribute("idx"));

			int gPart = int.Parse(node.Attribute("gPart"));
			int rotate = int.Parse(node.Attribute("rotate"));
			
			// Entries keep file order. mParent is not set by this constructor and stays null.
			lstTrap.Add(new TrapObject(id, grid, trap, idx, gPart, rotate));
        }
    }
}

/// <summary>
/// 陷阱对象
/// </summary>
public class TrapObject
{
    /// <summary>
    /// 陷阱id(地图中的索引,用于控制xml的复用)
    /// </summary>
    public int mId;
    /// <summary>
    /// 父节点(用于一键布防时,获得父节点下的所有九宫格)
    /// </summary>
    public string mParent;
    /// <summary>
    /// 对象所在的网格
    /// </summary>
    public string mGrid;
    /// <summary>
    /// 对象id(陷阱对象的ID)
    /// </summary>
    public int mTrapId;
    /// <summary>
    /// 对象索引(用于一键布防(九宫格位置))
    /// </summary>
    public int mIdx;

    //ver1.1 记录陷阱的部位,九宫格位置,旋转角度
    public int mGridPart;
    public int mRotate;

    public TrapObject(int id, string grid, int trapId, int idx, int gpart, int rotate)
    {
        this.mId = id;
        this.mGrid = grid;
        this.mTrapId = trapId;
        this.mIdx = idx;
        this.mGridPart = gpart;
        this.mRotate = rotate;
    }
}
