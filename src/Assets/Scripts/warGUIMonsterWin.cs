/*
 * Panel of monster icons. It is hidden in Awake and parked at x = 150 in Start. showMonsterIcon
 * activates it, fills the icons and tweens it to x = -120 over one second. HideMonsterIcon tweens
 * it back but leaves it active.
 */
using UnityEngine;
/// <summary>
/// 怪物剩余信息
/// </summary>
public class warGUIMonsterWin : warGUIScreenChange
{
	public UIFilledSprite[] iconTeam;

	private static warGUIMonsterWin inst;

	public static warGUIMonsterWin Instance
	{
		get
		{
			return inst;
		}
	}

	public override void Awake()
	{
		inst = this;
		base.gameObject.SetActive(value: false);
	}

	private void Start()
	{
		base.transform.localPosition = new Vector3(150f, 110f, 498f);
	}

	public override void ScreenChangeUpdate(SetUpModel.displayModel mode)
	{
	}

	public void HideMonsterIcon()
	{
		TweenPosition.Begin(base.gameObject, 1f, new Vector3(150f, 110f, 498f));
	}

	/// <summary>
	/// Slots past the end of Monster have their parent hidden, and monsters past the last slot are
	/// ignored. A null array only logs a warning.
	/// </summary>
	public void showMonsterIcon(StaticData.MonsterPrefabID[] Monster)
	{
		if (Monster != null)
		{
			if (!base.gameObject.activeSelf)
			{
				base.gameObject.SetActive(true);
			}
			for (int i = 0; i < iconTeam.Length; i++)
			{
				if (i < Monster.Length)
				{
					iconTeam[i].transform.parent.gameObject.SetActive(true);
					iconTeam[i].spriteName = IconInfoHelper.GetIconList(0, (int)Monster[i]).iconName;
				}
				else
				{
					iconTeam[i].transform.parent.gameObject.SetActive(false);
				}
			}
			TweenPosition.Begin(base.gameObject, 1f, new Vector3(-120f, 110f, 498f));
		}
		else
		{
			UnityEngine.Debug.LogWarning("There is no moster id! No load ok!");
		}
	}
}
