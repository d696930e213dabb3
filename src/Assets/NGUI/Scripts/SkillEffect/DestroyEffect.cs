/*
 * Destroys its own GameObject destime seconds after Start runs.
 */
using UnityEngine;

public class DestroyEffect : MonoBehaviour {
	public float destime = 0;
	
	void Start () {
		Destroy(this.gameObject,destime);
	}
	
	void Update () {
	
	}
}
