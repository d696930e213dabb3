/*
 * Keeps a rolling stack of hint lines and a set of kill-honor banners. Awake records the items'
 * starting positions in reverse order and names each banner after its index. addMessage recycles
 * the oldest line as the newest, and addKillHonorMessage hides the hint lines and shows the single
 * banner matching a type.
 */
using UnityEngine;

public class warGUIHintMessage : warGUIScreenChange
{
	public warGUItimeLapseHideTxt[] messageItem;

	private Vector3[] allElementV3;

	private Vector3[] allElementV3_1;

	public warGUIKillHonorHideTxt[] KillHonor;

	/// <summary>
	/// Reversed capture: with items A, B, C at pA, pB, pC, slots become [pC, pB, pA]. Banners are
	/// renamed "0", "1", …, which addKillHonorMessage matches against.
	/// </summary>
	public override void Awake()
	{
		allElementV3 = new Vector3[messageItem.Length];
		int index = 0;
		int reverseIndex = messageItem.Length - 1;
		while (index < messageItem.Length)
		{
			allElementV3[reverseIndex] = messageItem[index].transform.localPosition;
			index++;
			reverseIndex--;
		}
		allElementV3_1 = new Vector3[KillHonor.Length];
		int honorIndex = 0;
		int honorReverseIndex = KillHonor.Length - 1;
		while (honorIndex < KillHonor.Length)
		{
			allElementV3_1[honorReverseIndex] = KillHonor[honorIndex].transform.localPosition;
			KillHonor[honorIndex].name = honorIndex.ToString();
			honorIndex++;
			honorReverseIndex--;
		}
	}

	public override void ScreenChangeUpdate(SetUpModel.displayModel mode)
	{
	}

	/// <summary>
	/// Rotates the array so the last item becomes index 0 and takes the new text. Continuing the
	/// example, the array becomes [C, A, B], placed at pC, pB and pA: the newest line sits where C
	/// started, and the others shift toward pA.
	/// </summary>
	public void addMessage(string hintTxt)
	{
		warGUItimeLapseHideTxt lastItem = messageItem[messageItem.Length - 1];
		for (int i = messageItem.Length - 1; i > 0; i--)
		{
			messageItem[i] = messageItem[i - 1];
		}
		messageItem[0] = lastItem;
		messageItem[0].SetHintTxt(hintTxt);
		for (int i = 0; i < messageItem.Length; i++)
		{
			messageItem[i].gameObject.transform.localPosition = allElementV3[i];
		}
	}

	/// <summary>
	/// type must be a valid index into KillHonor. The banners are never reordered, so each one is
	/// moved to the reversed slot: KillHonor[0] goes to the last banner's original position.
	/// </summary>
	public void addKillHonorMessage(int type, string hintTxt, string hintTxt2, string tt)
	{
		warGUItimeLapseHideTxt[] items = messageItem;
		foreach (warGUItimeLapseHideTxt item in items)
		{
			item.gameObject.SetActive(value: false);
		}
		warGUIKillHonorHideTxt[] killHonor = KillHonor;
		foreach (warGUIKillHonorHideTxt honor in killHonor)
		{
			if (honor.name == type.ToString())
			{
				honor.gameObject.SetActive(value: true);
			}
			else
			{
				honor.gameObject.SetActive(value: false);
			}
		}
		KillHonor[type].SetHintTxt(hintTxt, hintTxt2, tt);
		for (int k = 0; k < KillHonor.Length; k++)
		{
			KillHonor[k].gameObject.transform.localPosition = allElementV3_1[k];
		}
	}
}
