/*
 * Static handle to the last instance to wake; SetButtonTarget aims the assigned button's messages
 * at the PlayerInPut GameObject, skipping an unassigned button.
 */
using UnityEngine;

public class SkillButtonInit_03 : MonoBehaviour {

	public UIButtonMessage skill03;



    private static SkillButtonInit_03 inst;
    public static SkillButtonInit_03 Skill03Button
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
        if (skill03 != null)
        {
			skill03.target = PlayerInPut.Instance.gameObject;
        }
    }
}
