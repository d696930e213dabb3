/*
 * Loads the hero portrait for a hero id into the _head texture, choosing the red or blue variant
 * by the local player's camp.
 */
using UnityEngine;

public class warGUIHeadShow : MonoBehaviour
{
	public UITexture _head;

	private static warGUIHeadShow inst;

	private string headimgstr1 = "_head_red";

	private string headimgstr2 = "_head_blue";

	private int value;

	public static warGUIHeadShow Instance
	{
		get
		{
			return inst;
		}
	}

	private void Awake()
	{
		inst = this;
	}

	/// <summary>
	/// Loads from the path GUI/Icon/ + the hero's iconName + the camp suffix; a camp that is
	/// neither blue nor red uses the bare iconName. If the loaded asset is not a Texture2D, the as
	/// cast assigns null.
	/// </summary>
	public void ShowHeadIcon(int _vocat)
	{
		string text = string.Empty;
		HeroAttrDefault heroAttr = HeroAttrHelper.GetHeroAttr(_vocat);
		PlayerInfo localPlayerInfo = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
		if (localPlayerInfo.m_Camp == PlayerCamp.playerCamp.PC_Blue)
		{
			text = headimgstr2;
		}
		else if (localPlayerInfo.m_Camp == PlayerCamp.playerCamp.PC_Red)
		{
			text = headimgstr1;
		}
		_head.mainTexture = (Resources.Load("GUI/Icon/" + heroAttr.iconName + text) as Texture2D);
	}
}
