/*
 * A straight-flying piece that stops at its first counted hit. Five seconds later it charges that
 * object again and explodes on it. Each frame Update moves the piece and ray-checks the segment
 * flown since the last frame. The explosion passes through EplorsionHurt into CheckTirggerPlayer,
 * which damages every role of the caster's group within m_EffectRange. Obstacles along the line to
 * each role reduce penetration, and distance adds attenuation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Games.LogicObj;
/// <summary>
///  直线飞行爆炸
/// </summary>
public class LineFlyAndExplosionPiece : FirePiece
{
    public Vector3 m_FlyDirection = Vector3.forward;
    /// <summary>
    /// 延时爆炸时间
    /// </summary>
    public float m_ExplosionTime = 0;
    /// <summary>
    /// 爆炸表现
    /// </summary>
    public GameObject m_ExplTip;
    /// <summary>
    /// Spawned explosion effect, parented to the piece so it follows the piece's transform.
    /// </summary>
    public GameObject m_ExplTipIns;
    /// <summary>
    /// Set on the first counted hit; it freezes movement and makes later hits return early.
    /// </summary>
    private bool m_Trigger;
    /// <summary>
    /// A piece without an owner is returned through Spawner_c instead of being destroyed directly.
    /// </summary>
    void Update()
    {
        if (m_Player == null)
        {
            Spawner_c.Destroy(gameObject);
            return;
        }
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
        // The centre ray comes first, then rays offset left, right, up and down by the local
        // scale. No layer mask is given, so any collider in the default raycast layers can be hit.
        if (!Physics.Raycast(m_LatePosition, dir, out hit, dis))
        {
            if (!Physics.Raycast(m_LatePosition + transform.TransformDirection(Vector3.left) * transform.localScale.x, dir, out hit, dis))
            {
                if (!Physics.Raycast(m_LatePosition + transform.TransformDirection(Vector3.right) * transform.localScale.x, dir, out hit, dis))
                {
                    if (!Physics.Raycast(m_LatePosition + transform.TransformDirection(Vector3.up) * transform.localScale.y, dir, out hit, dis))
                    {
                        if (!Physics.Raycast(m_LatePosition + transform.TransformDirection(Vector3.down) * transform.localScale.y, dir, out hit, dis))
                        {
                            // On a total miss the start point advances, so the next frame sweeps
                            // only the new step.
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

            if (m_Trigger)
                return;
            m_ColliderList.Add(oa);
            float pp = m_PenetrationP;
            pp = oa.AccountSkillHit(m_Skill, m_PenetrationP, m_PenetrationPOld, 0, m_UpgradeForSkillParam, m_PieceID);
            if (pp != m_PenetrationP)
            {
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
                // The delayed explosion is started once, because m_Trigger blocks any later hit
                // from reaching here.
                StartCoroutine(ExplosionSkill(oa));
            }
        }

        m_LatePosition = transform.position;
    }

    /// <summary>
    /// After a fixed 5-second wait the held object is charged again with penetration values of 100,
    /// and the piece explodes at that object's transform.
    /// </summary>
    IEnumerator ExplosionSkill(ObjAttribute oa)
    {
        yield return new WaitForSeconds(5f);
        oa.AccountSkillHit(m_Skill, 100, 100, 0, m_UpgradeForSkillParam, m_PieceID);
        Explorsion(oa.transform);
    }

    /// <summary>
    /// The m_Exploded guard makes a second call do nothing. A null position falls back to the piece
    /// itself, and the piece jumps to the explosion pose before the area check.
    /// </summary>
    public override void EplorsionHurt(Transform expos)
    {
        if (m_Exploded)
            return;
        m_Exploded = true;
        if (expos == null)
            expos = transform;
        transform.position = expos.position;
        transform.rotation = expos.rotation;

        CheckTirggerPlayer(expos);
    }

    /// <summary>
    /// This spawns the explosion effect and fires OnPieceExplosion. It then gathers the players of
    /// the caster's group and the monsters of that group from spawn 0, and tests each one against
    /// the explosion point.
    /// </summary>
    protected override void CheckTirggerPlayer(Transform ctpos)
    {
        if (m_Player == null)
        {
            Spawner_c.Destroy(gameObject);
            return;
        }
        if (m_ExplTip != null)
        {
            m_ExplTipIns = Spawner_c.Spawn(m_ExplTip, ctpos.position, ctpos.rotation);
            m_ExplTipIns.transform.parent = transform;
        }
        OnPieceExplosion();

        List<RoleAttributeBase> objlist = new List<RoleAttributeBase>();
        objlist.AddRange(SpawnPlayerInGroup.Instance.GetRoleAttributesInGroup(m_Player.m_Player.m_GroupID));
        // Monsters are added only when spawn 0 exists and returns a list for the group; otherwise
        // only players are checked.
        if (MonsterSpawn.GetInstance(0) && MonsterSpawn.GetInstance(0).GetMonsterAttributeListWithMonsterGroup(m_Player.m_Player.m_GroupID) != null)
        {
            RoleAttributeBase[] monlist = (RoleAttributeBase[])MonsterSpawn.GetInstance(0).GetMonsterAttributeListWithMonsterGroup(m_Player.m_Player.m_GroupID).ToArray(typeof(RoleAttributeBase));
            objlist.AddRange(monlist);
        }

        foreach (RoleAttributeBase roleattribute in objlist)
        {
            // Entries whose objects have been destroyed are skipped by Unity's null test.
            if (!roleattribute)
                continue;
            float dis = 0f;
            Transform TagTransform = roleattribute.transform;
            // A role's hit check point, when set, stands in for its root for both the distance and
            // the line check.
            if (roleattribute.m_HitCheckPoint != null)
                TagTransform = roleattribute.m_HitCheckPoint;
            dis = Vector3.Distance(TagTransform.position, ctpos.position);
            // The range is strict: a role exactly m_EffectRange away is not hit.
            if (dis < m_EffectRange)
            {
                if (m_Skill.m_PenetrationP > 0)
                {
                    float tagPenetrationP = m_Skill.m_PenetrationP;
                    // Every collider on the line from the explosion to the role reduces
                    // penetration, except the caster's own object. The role's own collider does
                    // not reduce it and only moves the effect point onto its surface.
                    RaycastHit[] hits = Physics.RaycastAll(ctpos.position, TagTransform.position - ctpos.position, dis);
                    Vector3 hitPoint = TagTransform.position;
                    foreach (RaycastHit hit in hits)
                    {
                        if (hit.collider.gameObject == m_Player.gameObject)
                        {
                            continue;
                        }
                        if (hit.collider.gameObject == roleattribute.gameObject)
                        {
                            hitPoint = hit.point;
                        }
                        else
                        {
                            ObjAttribute oa = hit.collider.gameObject.GetComponent<ObjAttribute>();
                            if (oa != null)
                            {
                                tagPenetrationP = oa.OnAccountPenetration(tagPenetrationP);
                            }
                            oa = null;
                        }
                    }
                    if (tagPenetrationP > 0)
                    {
                        // Attenuation grows linearly with distance: with dis 6, minimum 2,
                        // m_RangeAttenuation 0.5 and range 10, it is (6-2)*0.5/10 = 0.2.
                        float attenuation = (dis - m_EffectRangeAttenuationMin) * m_RangeAttenuation / m_EffectRange;
                        // A changed return value means the role took the hit; the combo, effect
                        // and OnPieceExplosionHit follow only then.
                        if (tagPenetrationP != roleattribute.AccountSkillHit(m_Skill, tagPenetrationP, m_PenetrationPOld, attenuation, m_UpgradeForSkillParam, m_PieceID))
                        {
                            if (m_EnableHitCombol && roleattribute.m_EnableHitCombol)
                            {
                                // Only the first counted hit of this piece adds to the caster's
                                // combo.
                                if (m_HitCombol <= 0)
                                {
                                    m_Skill.m_RoleAttribute.AddHitCombol();
                                }
                                ++m_HitCombol;
                            }
                            if (m_ExplosionCollisionEffect != null)
                            {
                                m_ExplosionCollisionEffectIns = Spawner_c.Spawn(m_ExplosionCollisionEffect, hitPoint, TagTransform.rotation);
                            }
                            OnPieceExplosionHit();
                        }
                    }
                }
            }
        }

    }
}
