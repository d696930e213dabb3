/*
 * Skill that sets its skill ID on Awake and, in its hurt step, applies the computed damage to the
 * target's HP with all flags passed through.
 */
#pragma warning disable 114
using UnityEngine;

/// <summary>
/// RS_LightPerfusion
/// </summary>
public class RS_LightPerfusion : RS_SkillBase
{
	public RS_LightPerfusion()
	{
	}

	// Use this for initialization
    void Awake()
    {
        m_RSID = StaticData.RoleSkills.RS_LightPerfusion;
    }
    
    public override void OnSkillHurt(RoleAttributeBase target, float hurtm, RoleAttributeBase role, StaticData.SkillHitAttribute nature, bool isTriggerDead, bool isCrist)
    {
        target.OnHurtHP(hurtm, role, nature, isTriggerDead, isCrist);
    }
    
    public override void PrintMe()
    {
        print("this is RS_LightPerfusion");
    }
}
