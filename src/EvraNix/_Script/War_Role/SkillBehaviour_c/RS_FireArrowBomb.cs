/*
 * Fire arrow bomb skill that sets its own skill ID on Awake and prints its name for PrintMe.
 * Everything else comes from RS_SkillBase.
 */
#pragma warning disable 114
using UnityEngine;

/// <summary>
/// RS_FireArrowBomb
/// </summary>
public class RS_FireArrowBomb : RS_SkillBase
{
	public RS_FireArrowBomb()
	{
	}

	// Use this for initialization
    void Awake()
    {
        m_RSID = StaticData.RoleSkills.RS_FireArrowBomb;
    }
    
    public override void PrintMe()
    {
        print("this is RS_FireArrowBomb");
    }
}
