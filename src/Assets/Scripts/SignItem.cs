/*
 * Builds a shared static list of prop-id and count pairs, appending one entry per Init call.
 */
using System.Collections.Generic;
using UnityEngine;

public class SignItem
{
	public int propId;
	public int cnt;

	public SignItem(){}
		
	public static List<SignItem> signItem = new List<SignItem>();

	/// <summary>
	/// Duplicate prop ids are added as separate entries, never merged.
	/// </summary>
	public static void Init(int propId, int cnt)
	{
		SignItem item = new SignItem (){propId = propId, cnt = cnt};
		signItem.Add (item);
	}
}
