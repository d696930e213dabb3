/*
 * Shows one kill icon at a time. Start hides every icon, then UpdateInf hides the icon stored in
 * oldKill, shows the icon picked by the KillType value and plays its animation. It stores that
 * icon so a later call or hide can turn it off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class warGUIKillIcon : warGUIScreenChange
{
	public enum KillType
	{
		kill,
		help,
		kick,
		firstblood,
		DoubleKill,
		Triplekill,
		Dominate,
		SuperMan
	}

	private static warGUIKillIcon inst;

	private GameObject oldKill;

	public GameObject[] killIconItem = new GameObject[9];

	public static warGUIKillIcon Instance
	{
		get
		{
			return inst;
		}
	}

	public override void Awake()
	{
		inst = this;
	}

	private void Start()
	{
		for (int i = 0; i < killIconItem.Length; i++)
		{
			killIconItem[i].gameObject.SetActive(value: false);
		}
	}

	public override void ScreenChangeUpdate(SetUpModel.displayModel mode)
	{
		base.transform.localPosition = new Vector3(0f, -240f, 0f);
	}

	public void UpdateInf(KillType newValue)
	{
		// The enum value is the array index, so enum order must match the array order; for
		// example, firstblood (3) shows killIconItem[3].
		if ((int)newValue < killIconItem.Length)
		{
			if (oldKill != null)
			{
				warGUI.showGameObj(oldKill, false);
			}
			oldKill = killIconItem[(int)newValue];
			warGUI.showGameObj(oldKill, true);
			oldKill.animation.Play();
		}
		else
		{
			Debug.Log("killIcon type not find");
		}
	}

	private IEnumerator hindKillIcon(GameObject obj)
	{
		// After one second, hides the given icon and clears oldKill.
		yield return new WaitForSeconds(1f);
		warGUI.showGameObj(obj, false);
		oldKill = null;
	}

	private void HideKillIcon()
	{
		warGUI.showGameObj(oldKill, false);
		oldKill = null;
	}
}
