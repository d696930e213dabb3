/*
 * A straight-flying piece that moves along m_FlyDirection each frame until its first counted hit,
 * then stops where it is. Every frame it ray-checks, across all layers, the segment from its last
 * position. On that first counted hit, if the caster has the RS_FB_BossShield skill, the caster
 * creates piece 1015 at the struck object and sets its m_StepNow to 2. It explodes once
 * penetration is used up.
 */
using UnityEngine;

/// <summary>
/// 直线飞行中创建
/// </summary>
public class LineFlyAndCreatePiece : FirePiece
{
    public Vector3 m_FlyDirection = Vector3.forward;
    /// <summary>
    /// Set on the first counted hit; it stops movement and makes further hits be ignored.
    /// </summary>
    bool m_Trigger;
    void Update()
    {

        if (m_InitOk == false)
            return;
        if (m_Exploded == true)
            return;

        if (!m_Trigger)
            transform.Translate(m_FlyDirection * Time.deltaTime * m_PieceSpd);

        if (collider) return;
        RaycastHit hit;
        Vector3 dir = transform.position - m_LatePosition;
        float dis = Vector3.Distance(m_LatePosition, transform.position);
        // No layer mask is given, so rays can hit anything in their default layers. The centre ray
        // is tried first, then rays offset left, right, up and down by the local scale.
        if (!Physics.Raycast(m_LatePosition, dir, out hit, dis ))
        {
            if (!Physics.Raycast(m_LatePosition + transform.TransformDirection(Vector3.left) * transform.localScale.x, dir, out hit, dis ))
            {
                if (!Physics.Raycast(m_LatePosition + transform.TransformDirection(Vector3.right) * transform.localScale.x, dir, out hit, dis ))
                {
                    if (!Physics.Raycast(m_LatePosition + transform.TransformDirection(Vector3.up) * transform.localScale.y, dir, out hit, dis ))
                    {
                        if (!Physics.Raycast(m_LatePosition + transform.TransformDirection(Vector3.down) * transform.localScale.y, dir, out hit, dis ))
                        {
                            // On a miss the start point moves up, so the next frame sweeps only
                            // the new step.
                            m_LatePosition = transform.position;
                            return;
                        }
                    }
                }
            }
        }

        ObjAttribute oa = hit.collider.gameObject.GetComponent<ObjAttribute>();
        if (oa != null)
        {
            if (m_IsIgnoreTerrain && oa.m_ObjAttributeType == ObjAttributeType.OAT_Terrain)
                return;

            // Once triggered, a hit on an ObjAttribute object returns early, so only the first
            // counted hit does anything.
            if (m_Trigger)
                return;
            m_ColliderList.Add(oa);
            float pp = m_PenetrationP;
            pp = oa.AccountSkillHit(m_Skill, m_PenetrationP, m_PenetrationPOld, 0, m_UpgradeForSkillParam, m_PieceID);
            if (pp != m_PenetrationP)
            {
                // The owner is cast to MonsterAttribute here, so this branch expects a monster
                // caster.
                if (m_Player.m_SkillControl.IsHaveSkill(StaticData.RoleSkills.RS_FB_BossShield))
                {
                    m_Player.m_SkillControl.CreatePiece(1015, oa.transform.localPosition, transform.rotation);
                    ((MonsterAttribute)m_Player).m_StepNow = 2;
                }
                if (m_EnableHitCombol && oa.m_EnableHitCombol)
                {
                    if (m_HitCombol <= 0)
                    {
                        m_Skill.m_RoleAttribute.AddHitCombol();
                    }
                    ++m_HitCombol;
                }
                if (m_PenetrationPOld > 0)
                    m_PenetrationP = pp;
                if (m_CollisionEffect != null)
                {
                    m_CollisionEffectIns = Spawner_c.Spawn(m_CollisionEffect, hit.point, transform.rotation);
                }
                m_Trigger = true;
                OnPieceHit();
            }
        }
        // This fires when penetration has run out and a maximum range is set. The piece backs 0.1
        // units off along its own back axis before exploding.
        if (m_PenetrationPOld >= 0 && m_PenetrationP <= 0 && m_PieceMaxLong > 0)
        {
            transform.Translate(Vector3.back * 0.1f);
            Explorsion(transform);
        }

        // The next frame's ray starts here, so consecutive checks cover the path without gaps.
        m_LatePosition = transform.position;
    }
}
