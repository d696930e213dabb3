/*
 * Skill whose hurt step passes the computed damage straight into the target's HP loss, keeping the
 * attacker, hit nature, death-trigger and crit flags unchanged.
 */
#pragma warning disable 114
using UnityEngine;

/// <summary>
/// RS_Explosion
/// </summary>
public class RS_Explosion : RS_SkillBase
{
	public RS_Explosion()
	{

	}

	// Use this for initialization
    void Awake()
	{
        m_RSID = StaticData.RoleSkills.RS_Explosion;
    }

    public override void OnSkillHurt(RoleAttributeBase target, float hurtm, RoleAttributeBase role, StaticData.SkillHitAttribute nature, bool isTriggerDead, bool isCrist)
    {
        target.OnHurtHP(hurtm, role, nature, isTriggerDead, isCrist);
    }
    
    public override void PrintMe()
    {
    }
}
