/*
 * Monster variant that only adds an assignable m_HelpSkill skill field.
 */
using UnityEngine;

public class MonsterAttribute_UseHelpSkill : MonsterAttribute
{
    public RS_SkillBase m_HelpSkill;
}
