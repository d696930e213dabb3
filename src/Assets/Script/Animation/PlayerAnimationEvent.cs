using UnityEngine;

public class PlayerAnimationEvent : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Takes no parameters and only tests the audio component shortcut.
	/// </summary>
	public void WalkAnimationEvent()
	{
		if(audio)
		{

		}
	}
}
