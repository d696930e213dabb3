/*
 * Heals allies and drains enemies. Targets in the same camp as the caster get HP and MP raised by
 * the hurt amount plus its buffRegain share. Other targets lose MP only.
 */
#pragma warning disable 114
using UnityEngine;

/// <summary>
/// RS_MagicHurt
/// </summary>
public class RS_MagicHurt : RS_SkillBase
{
	public RS_MagicHurt()
	{
	}

	// Use this for initialization
    void Awake()
    {
        
    }
    
    public override void OnSkillHurt(RoleAttributeBase target, float hurtm, RoleAttributeBase role, StaticData.SkillHitAttribute nature, bool isTriggerDead, bool isCrist)
    {
        if (target.m_Player.m_Camp == role.m_Player.m_Camp)
        {
            // For example, hurtm 100 with buffRegain 0.2 becomes 120. It is then passed negated to
            // both HP and MP.
            hurtm += hurtm * buffRegain;
            target.OnHurtHP(-hurtm, role, nature, isTriggerDead, isCrist);
            target.OnHurtMP(-hurtm, role, nature, isTriggerDead, isCrist);
        }
        else
        {
            // Enemies lose MP only, at the unscaled amount.
            target.OnHurtMP(hurtm, role, nature, isTriggerDead, isCrist);
        }
    }
    
    public override void PrintMe()
    {
        print("this is RS_MagicHurt");
    }
}
