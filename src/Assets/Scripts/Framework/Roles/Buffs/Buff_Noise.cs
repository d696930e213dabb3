/*
 * Silence buff. It tags itself with the silence effect kind and adds a no-skill content. It sets
 * no duration here.
 */
using UnityEngine;

public class Buff_Noise : BuffBase
{

    public Buff_Noise()
    {

    }

	// Use this for initialization
	void Awake () 
    {
        m_BuffID = StaticData.BuffIDs.Buff_Noise;
        m_BuffEffectKind = StaticData.BuffEffectKind.BK_Silence;

        BuffContent_Base mbc_shock = new BuffContent_NoSkill(this);
        m_BuffContentList.Add(mbc_shock);
	}

}
