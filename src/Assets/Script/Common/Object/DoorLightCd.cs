/*
 * DoorBoom forwards to vibration() on the WallCon component of the assigned Door object.
 */
using UnityEngine;

public class DoorLightCd : MonoBehaviour {
	
	public GameObject Door;

	void Start () {
	
	}
	
	void Update () {
	
	}
	
	public void DoorBoom()
	{
		Door.GetComponent<WallCon>().vibration();
	}
		

}
