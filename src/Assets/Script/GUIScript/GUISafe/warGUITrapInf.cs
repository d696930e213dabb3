/*
 * Shows a trap's name in a colour chosen by its trap family and applies the same colour to a
 * background sprite.
 */
using UnityEngine;

public class warGUITrapInf : MonoBehaviour {
	
	public UILabel  m_trapName;
	public UILabel  m_trapContent;
	
	public UIFilledSprite m_trapColorBG;
	
	/// <summary>
	/// A shared palette indexed by TrapBgColor; the trailing numbers are 1-based positions, so
	/// index 4 is the entry marked 5.
	/// </summary>
	public static Color[] m_trapColorMark = new Color[]
	{
		new Color(1.0f,0.0f,1.0f),//1
        new Color(0.56f,0.0f,0.94f),//2
		new Color(0.09f,0.9f,0.0f),  //3
		new Color(0.9f,0.58f,0.0f),  //4
		new Color(0.0f,0.11f,1.0f)    //5
	};
	
	public void updateInf(StaticData.RoleTraps trapID)
	{
		Color colorTrap = TrapBgColor(trapID);
		
		// tempTrap is used for its name, so trapID must exist in the trap data.
		TrapItem tempTrap = TrapItemHelper.GetTrapInfoByXml((int)trapID);
		m_trapColorBG.color = colorTrap;
		
		m_trapName.color = colorTrap;
		m_trapName.text = tempTrap.name;
		
	}
	
	public static Color TrapBgColor(StaticData.RoleTraps trapID)
	{
		Color result = Color.white;
		// All three levels of a family share one colour: slow uses index 4, sting 3, top saw 1 and
		// wall sting 2. Any other id gets white, and index 0 is not chosen here.
		switch(trapID)
		{
		case StaticData.RoleTraps.RT_Slow:
			result = m_trapColorMark[4];
			break;
		case StaticData.RoleTraps.RT_Slow_02:
			result = m_trapColorMark[4];
			break;
		case StaticData.RoleTraps.RT_Slow_03:
			result = m_trapColorMark[4];
			break;
		case StaticData.RoleTraps.RT_Sting:
			result = m_trapColorMark[3];
			break;
		case StaticData.RoleTraps.RT_Sting_02:
			result = m_trapColorMark[3];
			break;
		case StaticData.RoleTraps.RT_Sting_03:
			result = m_trapColorMark[3];
			break;
		case StaticData.RoleTraps.RT_TopSaw:
			result = m_trapColorMark[1];
			break;
		case StaticData.RoleTraps.RT_TopSaw_02:
			result = m_trapColorMark[1];
			break;
		case StaticData.RoleTraps.RT_TopSaw_03:
			result = m_trapColorMark[1];
			break;
		case StaticData.RoleTraps.RT_WallSting:
			result = m_trapColorMark[2];
			break;
		case StaticData.RoleTraps.RT_WallSting_02:
			result = m_trapColorMark[2];
			break;
		case StaticData.RoleTraps.RT_WallSting_03:
			result = m_trapColorMark[2];
			break;
		default:
			break;
		}
		return result;
	}
}
