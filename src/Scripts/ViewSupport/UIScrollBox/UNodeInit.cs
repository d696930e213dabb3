/*
 * In Awake, calls Init on each UNodeChildInit in this hierarchy that is active and has the same
 * group.
 */
using UnityEngine;

public sealed class UNodeInit : MonoBehaviour {

	public int group = 1;
	
	void Awake(){
		UNodeChildInit[] nodes=GetComponentsInChildren<UNodeChildInit>();
		foreach(UNodeChildInit node in nodes)
		{
			if(node.group == group)
				node.Init();
		}		
	}
}
