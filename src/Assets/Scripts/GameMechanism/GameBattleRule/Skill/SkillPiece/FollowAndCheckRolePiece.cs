/*
 * A homing skill piece that flies toward m_TargetTransform in Update while a coroutine, every
 * checkInterval seconds, casts rays along the segment flown since the last check. A hit object
 * that carries an ObjAttribute is charged a skill hit through AccountSkillHit. In stand-alone
 * mode, hitting a role retargets the skill onto a random attackable monster near it via
 * GetRoleAttribute. In online mode the struck role goes into m_Skill.m_FollowRole and the piece is
 * marked exploded. Hitting anything without an ObjAttribute ends the follow skill and calls
 * ExplorsionMaxLong.
 */
using UnityEngine;
using System.Collections;
using Games.LogicObj;

/// <summary>
/// 跟踪与跟踪锁定
/// </summary>
public class FollowAndCheckRolePiece : FirePiece
{
    /// <summary>
    /// When true only the centre ray is cast; the four side rays offset by the piece's scale are
    /// skipped, so thin targets beside the path are missed.
    /// </summary>
    public bool IsSingle = false;
    // 查找跟踪距离
    public float m_checkDis = 30f;
    ArrayList playerList = new ArrayList();
    /// <summary>
    /// Candidate monsters near the struck role, cleared and rebuilt on each GetRoleAttribute call.
    /// </summary>
    ArrayList playerList2 = new ArrayList();
    /// <summary>
    /// Seconds between ray checks, and so also the span each check covers: at a speed of 20 the
    /// swept segment is about 2 units long.
    /// </summary>
    public float checkInterval = 0.1f;


    /// <summary>
    /// Reset runs before the coroutine starts, so the first check already sees the state that Reset
    /// sets.
    /// </summary>
    void OnEnable()
    {
        Reset();
        StartCoroutine(CheckRaycast());

    }

    void OnDisable()
    {


    }


    /// <summary>
    /// The loop runs while the object is active. Skipped iterations still re-sample m_LatePosition,
    /// so a check never sweeps a path left over from before init or before the explosion.
    /// </summary>
    IEnumerator CheckRaycast()
    {
        while (gameObject.activeSelf)
        {
            // Taken before the wait, so the ray runs from where the piece was to where it is after
            // flying for checkInterval.
            m_LatePosition = transform.position;
            yield return new WaitForSeconds(checkInterval);
            if (m_InitOk == false) continue;
            if (m_Exploded) continue;
            // A piece with a collider attached stops ray checking for good.
            if (collider) break;

            Vector3 dir = transform.position - m_LatePosition;
            float dis = Vector3.Distance(m_LatePosition, transform.position);
            // Each layer is a distinct bit, so adding the shifted values gives the same mask as
            // OR-ing them.
            int layers = (1 << LayerMask.NameToLayer("Sceneobject")) +
                (1 << LayerMask.NameToLayer("Player")) +
                (1 << LayerMask.NameToLayer("Monster")) +
                (1 << LayerMask.NameToLayer("DoorCollider"))
                + (1 << LayerMask.NameToLayer("SceneobjectTerrain"));
            RaycastHit hit;
            // The centre ray is cast first, then rays from points shifted left, right, up and down
            // by the local scale; the first ray that hits supplies hit, and if all five miss the
            // loop waits for the next interval.
            if (!Physics.Raycast(m_LatePosition, dir, out hit, dis, layers))
            {                
                if (IsSingle)
                    continue;
                if (!Physics.Raycast(m_LatePosition + transform.TransformDirection(Vector3.left) * transform.localScale.x, dir, out hit, dis, layers))
                {
                    if (!Physics.Raycast(m_LatePosition + transform.TransformDirection(Vector3.right) * transform.localScale.x, dir, out hit, dis, layers))
                    {
                        if (!Physics.Raycast(m_LatePosition + transform.TransformDirection(Vector3.up) * transform.localScale.y, dir, out hit, dis, layers))
                        {
                            if (!Physics.Raycast(m_LatePosition + transform.TransformDirection(Vector3.down) * transform.localScale.y, dir, out hit, dis, layers))
                            {
                                continue;
                            }
                        }
                    }
                }
            }

            // The component is read from the object that owns the collider, so colliders on child
            // objects without their own ObjAttribute fall to the else branch and end the skill.
            ObjAttribute oa = hit.collider.gameObject.GetComponent<ObjAttribute>();
            if (oa != null)
            {
                // Terrain is passed through, without a hit or an explosion, when the piece ignores
                // terrain.
                if (m_IsIgnoreTerrain && oa.m_ObjAttributeType == ObjAttributeType.OAT_Terrain)
                    continue;
                RoleAttributeBase role = oa.GetComponent<RoleAttributeBase>();
                // A role that cannot be attacked blocks the piece only if it is the locked target;
                // any other such role is flown through. Even when it is the target, execution
                // still falls through to AccountSkillHit below.
                if(role != null && role.CanBeAttack() == false)
                {
                    // 命中特殊目标
                    if(role.m_LookAtXSystem.m_HitPosition.transform != m_TargetTransform)
                    {
                        continue;
                    }
                    m_Skill.m_SkillControl.SendFollowSkillEnd((int)m_Skill.RSID);
                    ExplorsionMaxLong();
                    m_Exploded = true;
                }
                float pp = m_PenetrationP;
                // A changed return value is taken as "the hit registered"; an unchanged one means
                // the object took nothing and no hit logic runs.
                pp = oa.AccountSkillHit(m_Skill, m_PenetrationP, m_PenetrationPOld, 0, m_UpgradeForSkillParam, m_PieceID);
                if (pp != m_PenetrationP)
                {
                    // Stand-alone: a role hit hands the skill on to a nearby monster, and a
                    // non-role hit simply ends at max range.
                    if (ConfigSingle.stand_alone)
                    {
                        if (role != null)
                        {
                            GetRoleAttribute(role, hit.point);
                        }
                        else
                        {
                            ExplorsionMaxLong();
                        }
                    }
                    else
                    {
                        // Online: an eligible role is added to the follow list once only. A
                        // non-role object ends the follow skill. Either way the piece is marked
                        // exploded, which stops further checks and makes Update disable the
                        // component.
                        if (m_Skill.CheckSkillHitKind(role) && !m_Skill.m_FollowRole.Contains(role) && role.CanBeAttack())
                        {
                            m_Skill.m_FollowRole.Add(role);
                        }
                        if (role == null)
                        {
                            m_Skill.m_SkillControl.SendFollowSkillEnd((int)m_Skill.RSID);
                            ExplorsionMaxLong();
                        }
                        m_Exploded = true;
                    }
                    // Only this piece's first counted hit adds to the caster's combo; later hits
                    // just advance m_HitCombol.
                    if (m_EnableHitCombol && oa.m_EnableHitCombol)
                    {
                        if (m_HitCombol <= 0)
                        {
                            m_Skill.m_RoleAttribute.AddHitCombol();
                        }
                        ++m_HitCombol;
                    }
                    // Penetration is consumed only when the piece started with a positive
                    // penetration value.
                    if (m_PenetrationPOld > 0)
                        m_PenetrationP = pp;
                    // The first follow effect instance is removed once something is hit.
                    if(m_FollowEffectIns.Count > 0)
                        Spawner_c.Destroy(m_FollowEffectIns[0] as GameObject);
                    if (m_CollisionEffect != null)
                    {
                        m_CollisionEffectIns = Spawner_c.Spawn(m_CollisionEffect, hit.point, transform.rotation);
                    }
                    OnPieceHit();
                }
            }
            else
            {
                m_Skill.m_SkillControl.SendFollowSkillEnd((int)m_Skill.RSID);
                ExplorsionMaxLong();
            }
        }
    }

    /// <summary>
    /// Outside PvP, this collects every attackable monster of the local player's group within
    /// m_checkDis of the struck role, from every MonsterSpawn, excluding that role itself and
    /// duplicates. It then picks one at random, ends this piece and discharges the skill at it from
    /// point. If no monster qualifies, nothing happens and the piece keeps flying.
    /// </summary>
    public override void GetRoleAttribute(RoleAttributeBase role, Vector3 point)
    {
        playerList.Clear();
        playerList2.Clear();
        if (Netbase.Singleton.m_IsPvPMode != GameValueDefine.PVP_PVE.PVP)
        {
            PlayerInfo local = m_Player.m_Player as PlayerInfo;
            foreach (MonsterSpawn spawn in MonsterSpawn.Instances.Values)
            {
                ArrayList attributeList = spawn.GetMonsterAttributeListWithMonsterGroup(local.m_GroupID);
                foreach (RoleAttributeBase roleattribute in attributeList)
                {
                    // Distance is measured between localPosition values, not world positions.
                    if (Vector3.Distance(role.transform.localPosition, roleattribute.transform.localPosition) <= m_checkDis &&
                        roleattribute.CanBeAttack() && roleattribute != role && !playerList2.Contains(roleattribute))
                    {
                        playerList2.Add(roleattribute);
                    }
                }
            }
            if (playerList2.Count > 0)
            {
                // The integer overload excludes the upper bound: with 3 candidates it returns 0, 1
                // or 2.
                int m = Random.Range(0, playerList2.Count);
                RoleAttributeBase target = playerList2[m] as RoleAttributeBase;
                ExplorsionMaxLong();
                m_Skill.DischargeSkillTarget(target, point);
            }
        }
    }

    /// <summary>
    /// In online mode the piece ends at max range when the skill use ends; stand-alone leaves it
    /// flying.
    /// </summary>
    public override void OnUseSkillEnd()
    {
        if (!ConfigSingle.stand_alone)
        {
            ExplorsionMaxLong();
        }
    }


    /// <summary>
    /// The piece is destroyed as soon as it loses its owner. Once exploded, the component disables
    /// itself so it stops moving and checking here.
    /// </summary>
    void Update()
    {
        if (m_Player == null)
        {
            Destroy(gameObject);
            return;
        }
        if (m_InitOk == false)
            return;
        if (m_Exploded == true)
        {
            enabled = false;
            return;
        }
        Vector3 dir = Vector3.forward;
        // The piece turns toward the target unless the target is the owner's own look-at target
        // point; in that case it keeps its current heading.
        if (m_TargetTransform != m_Player.m_LookAtXSystem.m_TargetPosition.transform)
            transform.LookAt(m_TargetTransform);
        // Translate works in local space, so forward means along the piece's current facing, at
        // m_PieceSpd units per second.
        transform.Translate(dir * Time.deltaTime * m_PieceSpd);
        Debug.DrawLine(transform.position, m_TargetTransform.position);
    }
}
