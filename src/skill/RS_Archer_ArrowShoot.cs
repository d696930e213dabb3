/*
 * Skill component that tags itself with its RoleSkills id on Awake.
 */
using static StaticData;
using UnityEngine;

public class RS_Archer_ArrowShoot : RS_SkillBase
{	
	void Awake()
	{	        
	    m_RSID = RoleSkills.RS_Archer_ArrowShoot;
	}    
}
