/*
 * Runs a window's open sequence and holds back the UWindowNode components under it until that
 * sequence ends. Awake collects the nodes once and flags them so their own awake and enable wait.
 * WaitFinished then awakens each node, clears the flags, shows disableNode and lowers the mask
 * collider. Unity's first Awake and OnEnable only set flags and return. Closing through
 * WindowHelper plays the code-driven close animation, which deactivates the window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UWindow : MonoBehaviour {

	public GameObject disableNode;	
	
	public GameObject closeWindowBtn;
	
	public Animation openWindowAnimation;
	
	public Animation closeWindowAnimation;

	public AnimationTarget.PLAY_TARGET animationType;
	
	public AnimationTarget.EFFECT_STATE effect = AnimationTarget.EFFECT_STATE.CLOSE;

	public bool closeIsDestroy = true;
	
	private AnimationCode animationCode;
	internal string nodeName=string.Empty;
	private bool hasInitNodes=false;
	/// <summary>
	/// Static, so it is shared by every window: true from an open animation's start until its
	/// WaitFinished.
	/// </summary>
	public static bool isPlayEffect = false;

	private List<UWindowNode> windowNodes = new List<UWindowNode>();
	
	private bool firstRun=true;
	
	public void Awake(){		
		// disableNode stays hidden until WaitFinished shows it again.
		SetChildNodeDisable();
		if(!hasInitNodes)
		{
			// Includes inactive children, so hidden nodes are held back too.
			UWindowNode[] nodes=this.gameObject.GetComponentsInChildren<UWindowNode>(true);
			if(nodes!=null)
			{
				foreach(UWindowNode node in nodes)
				{
					// hasUWindow keeps a node's own Awake from initialising it, and firstRun makes
					// the node skip its first enable and disable.
					node.hasUWindow=true;
					node.firstRun=true;
					node.ScanMethod();
					windowNodes.Add(node);
				}
			}	
			hasInitNodes=true;
		}
	
		if(windowNodes.Count>0)
		{
			foreach(UWindowNode node in windowNodes)
			{
				// These flags keep each node's OnEnable waiting in WaitOnEnable until WaitFinished
				// clears them.
				node.hasAnmition = true;
				node.hasAwake = true;
				if(!firstRun)//technology init child nodes similar awake always happend before enable
					node.OnInitBeforeOnAwake();
			}
		}
		
		// firstRun is still true during Unity's own Awake, so the setup below runs only when Awake
		// is called again after the first enable.
		if(firstRun)
			return;
		
		effect = AnimationTarget.EFFECT_STATE.OPEN;
		if(closeWindowBtn)
			UIEventListener.Get(closeWindowBtn).onClick = OnCloseWindowClick;
		
		if(animationType == AnimationTarget.PLAY_TARGET.NONE)
		{
			// With no animation, nodes awaken after WaitFinished's short delay.
			AnimationFinished(false);
		}
		else
		{
			animationCode=GetComponent<AnimationCode>();
		
			if(openWindowAnimation)
				openWindowAnimation.playAutomatically = false;
			if(closeWindowAnimation)
				closeWindowAnimation.playAutomatically = false;
			
			if(animationCode)
			{
				// While this callback is set, OnEnable returns early and leaves the open sequence
				// to the AnimationCode.
				animationCode.InitAnimationOK=AnimationFinished;
				animationCode.InitAnimation();
			}else{
				AnimationFinished(false);
			}
		}
	}
	
	/// <summary>
	/// runCode is ignored; both AnimationFinished overloads lead to WaitFinished.
	/// </summary>
	private void AnimationFinished(bool runCode)
	{	
		StartCoroutine(WaitFinished());
	}
	
	void OnEnable(){
		if(firstRun)
		{
			if(windowNodes.Count>0)
			{
				foreach(UWindowNode node in windowNodes)
				{
					node.firstRun=false;
				}
			}
			firstRun=false;
			return;
		}
		if(animationCode && animationCode.InitAnimationOK!=null)
			return;
		
		isPlayEffect = true;
		// The mask collider is raised here and lowered at the end of WaitFinished.
		WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.OPEN_MASK_COLLIDER,null,true);
		PlayWindowAnimation(true);
	}
	
	void OnDisable(){
		SetChildNodeDisable();
	}
	
	void OnDestroy(){
	}
	
	public void SetChildNodeDisable(){
		if(disableNode && disableNode.activeSelf)
			disableNode.SetActive(false);
	}
	
	public void SetDelayPlayAnimation(float delayTime)
	{
	}
	
	public void OnCloseWindowClick (GameObject btn){
		WindowHelper.SetCurrentWindow(null);
	}
	
	public void OnClosePlayEffect()
	{
		PlayWindowAnimation(false);
	}
	
	/// <summary>
	/// Only the Code target does anything on close: it points InitAnimationOK at CloseWindow, so
	/// the finished animation deactivates the window.
	/// </summary>
	private void PlayWindowAnimation(bool isOpenWindow){
		switch(animationType)
		{
		case AnimationTarget.PLAY_TARGET.Animation:
			if(isOpenWindow)
			{			
				ActiveAnimation anim = ActiveAnimation.Play(openWindowAnimation, AnimationOrTween.Direction.Forward);	
				anim.onFinished = AnimationFinished;
			}else{
			}
			break;
		case AnimationTarget.PLAY_TARGET.Code:
			if(!isOpenWindow)
				animationCode.InitAnimationOK=CloseWindow;
			animationCode.PlayAnimation(isOpenWindow ? AnimationTarget.PLAY_TYPE.OPEN : AnimationTarget.PLAY_TYPE.CLOSE);
			break;			
		}
	}
	
	private void CloseWindow(bool runCode)
	{
		this.gameObject.SetActive(false);
	}
	
	 private void AnimationFinished(ActiveAnimation anim)
	 {
		StartCoroutine(WaitFinished());
	 }
	 
	 private IEnumerator WaitFinished()
	 {
		yield return new WaitForSeconds(0.05f);//technology delayAwake 保证组件恢复再进行唤醒方法
	 
		if(windowNodes.Count>0)
		{
			foreach(UWindowNode node in windowNodes)
			{
				// AwakeNow registers AWAKE delegates and runs OnAwake. Clearing the flags then
				// lets pending WaitOnEnable loops reach EnableDo within one more 0.05s poll.
				node.AwakeNow();
				node.hasAwake = false;
				node.hasAnmition = false;
			}
		}
		if(disableNode)
			disableNode.SetActive(true);
		effect = AnimationTarget.EFFECT_STATE.CLOSE;
		isPlayEffect = false;
		WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.OPEN_MASK_COLLIDER,null,false);	 
	 }	
	 
	public void RecvMessage(object msg)
	{
	    // Stored as the key that OnDestroyNow passes to ModelPools._Destroy.
	    nodeName = msg.ToString();
	}
	public void OnDestroyNow() {
		OnDestroy();
		foreach(UWindowNode node in windowNodes)
		{
			node.OnDestroyNow();
		}
		ModelPools._Destroy(nodeName);
	}
}
