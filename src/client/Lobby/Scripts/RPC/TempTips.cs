/*
 * Process starts a coroutine that polls every 0.25 s while loading or effect flags are set, waits
 * 0.15 s more, runs the callback, then destroys its GameObject.
 */
using UnityEngine;
using System.Collections;
using GCGame.Table;
using JALMENO.GUI;
using Effect;

public class TempTips : MonoBehaviour
{
	public delegate void DoTip();
	
	public void Process(DoTip tip)
	{
		StartCoroutine(Show(tip));
	}
	
	IEnumerator Show(DoTip tip)
	{
		while(LoadLinkModel.loadMainUI || UWindow.isPlayEffect || LoadLinkModel.noMainUI || EffectPools.isPlayEffect)
		{
			yield return new WaitForSeconds(0.25f);
		}
		
		yield return new WaitForSeconds(0.15f);
		tip();
		Destroy(gameObject);
	}
}
