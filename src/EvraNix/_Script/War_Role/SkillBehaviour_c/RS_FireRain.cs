/*
 * Fire rain skill that, on enabling, broadcasts OnEnableSkill to this object and all its children
 * before the base enabling runs. A missing receiver is not an error.
 */
#pragma warning disable 114
using UnityEngine;

/// <summary>
/// RS_FireRain
/// </summary>
public class RS_FireRain : RS_SkillBase
{
    public GameObject m_TargetEffect;
    protected GameObject sphereEffect;
	public RS_FireRain()
	{
	}

	// Use this for initialization
    void Awake()
    {
        m_RSID = StaticData.RoleSkills.RS_FireRain;
    }

    public override void EnableSkill()
    {
        BroadcastMessage("OnEnableSkill", SendMessageOptions.DontRequireReceiver);
        base.EnableSkill();
    }
    
    public override void PrintMe()
    {
        print("this is RS_FireRain");
    }
}
