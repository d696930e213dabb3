/*
 * Shows queued award entries as a grid of AwardInfo cells, then plays a finishing effect and
 * reports PlayFinished. A caller fills data, and optionally sets showGetBtn, before enabling. On
 * enable, one cell is built per entry and the grid is centred. The finish path then runs at once
 * or waits for the get button. A coroutine polls playEffectOver every half second; the effect pool
 * callback, the button path or WaitOver can set it. Disabling restores the node position and
 * removes the cells.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AwardPanelEffect : PlayEffect{
	
	public AwardInfo awardPropPrefab;
	
	public Transform awardNode;
	
	public int cellWidth;
	
	public int cellHeight;
	
	public int maxPerLine;
	
	public GameObject awardBtn;
	
	private int avgWidth;
	
	internal AwardPanelData data = new AwardPanelData();
	
	private int waitTime = 0;
	
	private bool playEffectOver = false;
	
	private Vector3 nodePostion;
	
	private bool isSameData = true;
	
	internal bool showGetBtn = false;

	public AudioClip[] awardAudio;
	
	public override void OnAwake(){
		// Half a cell width; the node shifts left by this much per extra column, which centres the
		// row.
		avgWidth = cellWidth/2;
		nodePostion = awardNode.localPosition;
	}	
	
	public override void OnEnableIt(){
		if(data.getType.Count == 0)
		{
			return;
		}	
		EffectEnum.ParticleSystemType tempType = data.getType[0];
		for(int i=0;i<data.count.Count;i++){
			AwardInfo prop=Instantiate(awardPropPrefab)as AwardInfo;
			prop.transform.parent=awardNode;
			// Column is i%maxPerLine and row is i/maxPerLine. With maxPerLine 4, cellWidth 100 and
			// cellHeight 80, entry 5 lands at (100, 80).
			prop.transform.localPosition=i==0 ? Vector3.zero :  new Vector3(i%maxPerLine*cellWidth,i/maxPerLine*cellHeight,0);
			prop.transform.localScale=Vector3.one;
			NGUITools.SetLayer(prop.gameObject, gameObject.layer);
			prop.SetAwardInfo(data.id[i],data.count[i],data.getType[i]);
			// One entry whose type differs from the first makes the whole set mixed.
			if(tempType != data.getType[i])
				isSameData = false;
		}
		
		// Prop awards stay hidden for two seconds before SetShow shows them.
		if(tempType == EffectEnum.ParticleSystemType.Award_Prop)
		{
			awardNode.gameObject.SetActive(false);
			Invoke("SetShow",2.0f);
		}
		else
		{
			SetShow();
		}
		if(tempType == EffectEnum.ParticleSystemType.Award_ZJB)
		{
			// Only getType[0] changes, so the pool effect played for the first type is the gold
			// one.
			data.getType[0] = EffectEnum.ParticleSystemType.Award_Gold;
		}
		// Worked example: 3 entries, maxPerLine 4, cellWidth 100 shifts x by -(3-1)*50 = -100.
		// When the count is an exact multiple of maxPerLine, y becomes nodePostion.y minus itself,
		// which is 0; otherwise y is unchanged.
		awardNode.localPosition = new Vector3(nodePostion.x - (Mathf.Min(data.id.Count, maxPerLine) - 1) * avgWidth,nodePostion.y - ((data.id.Count)%maxPerLine == 0 ? nodePostion.y : 0),nodePostion.z);
		if(showGetBtn)
		{
			awardBtn.SetActive(true);
			// Assignment rather than += replaces the earlier handler, so repeated enables do not
			// stack clicks.
			UIEventListener.Get(awardBtn).onClick = OnGetAwardBtnClick;		
		}
		else
		{
			// With no button, the finish path and data.Clear run inside this enable call.
			OnGetAwardBtnClick(null);
		}
		// Even when playEffectOver is already set, PlayFinished comes only after the first
		// half-second poll.
		StartCoroutine(PlayOverCheck());
	}
	
	public override void OnDisableIt(){	
		awardNode.localPosition = nodePostion;
		ContentListHelper.ClearAll(awardNode);
	}
	
	private IEnumerator PlayOverCheck()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.5f);//technology 因为设备物品特效比较多，动画比较复杂，改为0.5s检查一次时间完成状态
			if(playEffectOver)
			{
				playEffectOver = false;
				break;
			}
		}
		PlayFinished();
	}
	
	private void OnGetAwardBtnClick(GameObject obj)
	{
		// When all entries share a type, the pool effect for the first type plays and its callback
		// ends the wait. Mixed entries end the wait at once when shown with the button, or after
		// 2.5 seconds without it.
		if(isSameData)
		{
			EffectPools.Play(data.getType[0],() => playEffectOver=true);
		}
		else if(showGetBtn)
		{
			playEffectOver = true;
		}
		else
		{
			Invoke("WaitOver",2.5f);
		}	
		// Runs after the effect call has read getType[0], so the next enable starts from empty
		// data and default flags.
		data.Clear();
		showGetBtn = false;
		isSameData = true;
		awardBtn.SetActive(false);
		
		if(awardAudio.Length > 0)
        {
			// Only the first clip plays, whatever the array's length.
			NGUITools.PlaySound(awardAudio[0]);   		
		}
	}
	
	private void WaitOver()
	{
	    playEffectOver = true;
	}
	
	private void SetShow()
	{
		awardNode.gameObject.SetActive(true);
	} 
}
