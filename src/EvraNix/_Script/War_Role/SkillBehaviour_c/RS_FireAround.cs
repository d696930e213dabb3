#pragma warning disable 114
using UnityEngine;

/// <summary>
/// RS_FireAround
/// </summary>
public class RS_FireAround : RS_SkillBase
{
	public RS_FireAround()
	{
	}

	// Use this for initialization
    void Awake()
    {
        m_RSID = StaticData.RoleSkills.RS_FireAround;
    }
    
    public override void PrintMe()
    {
        print("this is RS_FireAround");
    }
}
