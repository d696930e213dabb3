/*
 * Lets a placed trap fire at roles that enter its trigger collider. Awake fills unset references
 * from the same GameObject and enables the component only for traps the local account owns, per
 * IsAccountSkillHit. On each trigger entry, the first skill whose CheckCanUseSkill returns SR_OK
 * is fired at the entering role if CheckSkillHitKind accepts it.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// TrapBrain的基类(陷阱的大脑,用于自动攻击怪兽)
/// 现在大脑挂载的逻辑是当陷阱种下去会产生攻击范围碰撞
/// 大脑侦听碰撞, 并检查是否能攻击怪兽
/// </summary>
public class TrapBrainBase : MonoBehaviour
{
    public TrapAttributeComponent m_TrapAttribute;  //陷阱的信息

    public RoleSkillControl m_SkillControl;     //技能控制器

    private void Awake()
    {
        if (null == m_TrapAttribute)
        {
            m_TrapAttribute = gameObject.GetComponent<TrapAttributeComponent>();
        }

        if (null == m_SkillControl)
        {
            m_SkillControl = gameObject.GetComponent<RoleSkillControl>();
        }

        // A TrapAttributeComponent must be assigned or present on this GameObject, or this call
        // fails.
        if (m_TrapAttribute.IsAccountSkillHit())
        {
            enabled = true;
        }
        else
        {
            enabled = false;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Checked again because Unity still sends trigger messages to disabled components.
        if (!m_TrapAttribute.IsAccountSkillHit())
        {
            return;
        }

        RoleAttributeBase otherAttribute = other.gameObject.GetComponent<RoleAttributeBase>();

        if (otherAttribute == null)
        {
            return;
        }

        RS_SkillBase skill = GetAttackSkill();

        //通常一个陷阱只有一个技能
        if (null != skill && skill.CheckSkillHitKind(otherAttribute))
        {
            skill.FireDown(otherAttribute);
        }
    }

    /// <summary>
    /// 获得角色的信息,选择技能是否使用此技能 
    /// 找到第一个可以使用的技能做为攻击技能
    /// </summary>
    /// <returns></returns>
    private RS_SkillBase GetAttackSkill()
    {
        RS_SkillBase[] arySkills = m_SkillControl.GetSkills();

        if (arySkills == null)
        {
            return null;
        }

        if (arySkills.Length > 0)
        {
            // Skills are tried in GetSkills order; the first usable one wins even if later ones
            // could also fire.
            foreach (RS_SkillBase skill in arySkills)
            {
                if (skill.CheckCanUseSkill() == GameEnum.SkillReturn.SR_OK)
                {
                    return skill;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// 获得可以使用的所有技能
    /// </summary>
    /// <returns></returns>
    private RS_SkillBase[] GetMultiAttackSkills()
    {
        RS_SkillBase[] arySkills = m_SkillControl.GetSkills();
        System.Collections.ArrayList arySkillsTmp = new System.Collections.ArrayList();

        //检查技能是否还有CD
        foreach (RS_SkillBase tmp in arySkills)
        {
            if (tmp.CheckCanUseSkill() == GameEnum.SkillReturn.SR_OK)
            {
                arySkillsTmp.Add(tmp);
            }
        }

        // Returns an empty array when no skill is usable.
        return (RS_SkillBase[])arySkillsTmp.ToArray(typeof(RS_SkillBase));
    }
}
