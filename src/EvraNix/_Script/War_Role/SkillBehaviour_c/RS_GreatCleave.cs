/*
 * Cleave skill whose hurt step applies the computed damage to the target's HP, passing on
 * attacker, nature, death-trigger and crit flags.
 */
#pragma warning disable 114
using UnityEngine;

/// <summary>
/// RS_GreatCleave
/// </summary>
public class RS_GreatCleave : RS_SkillBase
{
	public RS_GreatCleave()
	{

	}

	// Use this for initialization
	void Awake()
    {
        
    }

    public override void OnSkillHurt(RoleAttributeBase target, float hurtm, RoleAttributeBase role, StaticData.SkillHitAttribute nature, bool isTriggerDead, bool isCrist)
    {
        target.OnHurtHP(hurtm, role, nature, isTriggerDead, isCrist);
    }
    
    public override void PrintMe()
    {
        print("this is RS_GreatCleave");
    }
}
