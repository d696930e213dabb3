using UnityEngine;

[RequireComponent(typeof(NetworkView))]
public class SyncNetworkViewID : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		
	}

    public void OnNetworkLoadedLevel() 
	{
	}
}
