/*
 * Barrage skill that sets its skill ID on Awake and exposes a discharge-start effect slot. Firing
 * and hitting come from RS_SkillBase.
 */
#pragma warning disable 114
using UnityEngine;

/// <summary>
/// RS_LethalBarrage
/// </summary>
public class RS_LethalBarrage : RS_SkillBase
{
    public GameObject m_StartDischargeEffect;
	public RS_LethalBarrage()
	{
	}

	// Use this for initialization
    void Awake()
    {
        m_RSID = StaticData.RoleSkills.RS_LethalBarrage;
    }
    
    public override void PrintMe()
    {
        print("this is RS_LethalBarrage");
    }
}
