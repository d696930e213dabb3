using UnityEngine;

/// <summary>
/// Faces LookTarget every frame and does nothing while it is unset.
/// </summary>
public class RelaseArr : MonoBehaviour {
	
	public Transform LookTarget;


    void Start()
    {
        


    }
	// Update is called once per frame
	void Update () {
        if (LookTarget)
            transform.LookAt(LookTarget);
	}
}
