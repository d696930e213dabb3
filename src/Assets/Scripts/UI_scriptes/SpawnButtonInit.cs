/*
 * Static handle to the last instance to wake; SetButtonTarget aims the assigned button's messages
 * at the SpawnPlayerInGroup GameObject, skipping an unassigned button.
 */
using UnityEngine;

public class SpawnButtonInit : MonoBehaviour {

	public UIButtonMessage SpawnButton;

    private static SpawnButtonInit inst;
    public static SpawnButtonInit SpawnButtonIn
    {
        
        get
        {
			return inst;
            
        }
    }

    void Awake()
    {
        inst = this;
    }

    public void SetButtonTarget()
    {
        if (SpawnButton != null)
        {
			SpawnButton.target = SpawnPlayerInGroup.Instance.gameObject;
        }
    }
}
