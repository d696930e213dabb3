/*
 * Static access to the last instance to wake; SetButtonTarget sends the assigned button's messages
 * to the PlayerInPut GameObject and does nothing without a button.
 */
using UnityEngine;

public class SkillButtonInit_02 : MonoBehaviour {

	public UIButtonMessage skill02;



    private static SkillButtonInit_02 inst;
    public static SkillButtonInit_02 Skill02Button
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
        if (skill02 != null)
        {
			skill02.target = PlayerInPut.Instance.gameObject;
        }
    }
}
