#pragma warning disable 114
using UnityEngine;

/// <summary>
/// RS_FireWing
/// </summary>
public class RS_FireWing : RS_SkillBase
{
	public RS_FireWing()
	{
	}

	// Use this for initialization
    void Awake()
    {
        m_RSID = StaticData.RoleSkills.RS_FireWing;
    }
    
    public override void PrintMe()
    {
        print("this is RS_FireWing");
    }
}
