/*
 * Static access to the last instance to wake; SetButtonTarget points the assigned button's
 * messages at the PlayerInPut GameObject, skipping an unassigned button.
 */
using UnityEngine;

public class SkillButtonInit_01 : MonoBehaviour {

	public UIButtonMessage skill01;



    private static SkillButtonInit_01 inst;
    public static SkillButtonInit_01 Skill01Button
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
        if (skill01 != null)
        {
			skill01.target = PlayerInPut.Instance.gameObject;
        }
    }
}
