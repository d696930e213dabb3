/*
 * Child node that a UNodeInit of the same group sets up: Init scans its registered methods, runs
 * OnInit, then shows or hides it by isEnable.
 */
using UnityEngine;

public abstract class UNodeChildInit : AbsNode {
	
	public int group = 1;
	
	public bool isEnable = true;
	
	public override void OnAwake (){	
		
	}
	
	public abstract void OnInit();
	
	public void Init(){
		ScanRegMethod();
		OnInit();
		gameObject.SetActive(isEnable);
	}
}
