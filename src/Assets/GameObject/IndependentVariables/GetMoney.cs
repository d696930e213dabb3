/*
 * Awake and the trigger handler are empty; AutoDelete destroys this component's whole GameObject.
 */
using UnityEngine;

public class GetMoney : MonoBehaviour {

    void Awake()
    {
		
    }

    void AutoDelete()
    {
        Destroy(gameObject);
    }
	
	
	void OnTriggerEnter(Collider other)
    {
        
	}
}
