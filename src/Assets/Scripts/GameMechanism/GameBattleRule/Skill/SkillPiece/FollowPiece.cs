/*
 * A homing skill piece that steers toward m_TargetTransform each frame, while a coroutine sweeps
 * the path flown every checkInterval seconds with up to five parallel rays. Every object it hits
 * that carries an ObjAttribute is recorded in m_ColliderList and charged through AccountSkillHit,
 * which may use up penetration. Once penetration runs out, the piece explodes just in front of the
 * hit point. Unlike the check-role variant, it does no retargeting and sends no follow-end
 * message.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 跟踪
/// </summary>
public class FollowPiece : FirePiece
{
    /// <summary>
    /// When true only the centre ray is cast, with no side rays.
    /// </summary>
    public bool IsSingle = false;
    /// <summary>
    /// Seconds between ray checks; the path flown in that time is what each check sweeps.
    /// </summary>
    public float checkInterval = 0.1f;

    void OnEnable()
    {
        Reset();
        StartCoroutine(CheckRaycast());
    }


    /// <summary>
    /// Each check sweeps from the position before the wait to the position after it. The loop keeps
    /// running after an explosion but skips work, and it quits for good if the piece has a
    /// collider.
    /// </summary>
    IEnumerator CheckRaycast()
    {
        while (gameObject.activeSelf)
        {
            m_LatePosition = transform.position;
            yield return new WaitForSeconds(checkInterval);
            if (m_InitOk == false) continue;
            if (m_Exploded) continue;
            if (collider) break;

            Vector3 dir = transform.position - m_LatePosition;
            float dis = Vector3.Distance(m_LatePosition, transform.position);
            int layers = (1 << LayerMask.NameToLayer("Sceneobject")) +
                (1 << LayerMask.NameToLayer("Player")) +
                (1 << LayerMask.NameToLayer("Monster")) +
                (1 << LayerMask.NameToLayer("DoorCollider"))
                + (1 << LayerMask.NameToLayer("SceneobjectTerrain"));
            RaycastHit hit;
            // Side rays start from points offset by localScale in the piece's left, right, up and
            // down directions; the first ray that hits is used.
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
            ObjAttribute oa = hit.collider.gameObject.GetComponent<ObjAttribute>();
            if (oa != null)
            {
                if (m_IsIgnoreTerrain && oa.m_ObjAttributeType == ObjAttributeType.OAT_Terrain)
                    continue;
                // Every processed object is recorded, including those that end up taking no hit.
                m_ColliderList.Add(oa);
                float pp = m_PenetrationP;
                pp = oa.AccountSkillHit(m_Skill, m_PenetrationP, m_PenetrationPOld, 0, m_UpgradeForSkillParam, m_PieceID);
                // A return value different from the current penetration means the hit counted, and
                // only then are the combo, penetration and effects updated.
                if (pp != m_PenetrationP)
                {
                    // Only the first counted hit adds to the caster's combo.
                    if (m_EnableHitCombol && oa.m_EnableHitCombol)
                    {
                        if (m_HitCombol <= 0)
                        {
                            m_Skill.m_RoleAttribute.AddHitCombol();
                        }
                        ++m_HitCombol;
                    }
                    // Penetration is consumed only if the piece began with a positive value.
                    if (m_PenetrationPOld > 0)
                        m_PenetrationP = pp;
                    if (m_CollisionEffect != null)
                    {
                        m_CollisionEffectIns = Spawner_c.Spawn(m_CollisionEffect, hit.point, transform.rotation);
                    }
                    OnPieceHit();
                }
            }
            // This explodes when penetration has run out and a maximum range is set. It is checked
            // even after a miss on an ObjAttribute-less object, using that hit. The piece is
            // placed at the hit point and backed 0.1 units along its own back axis, so the
            // explosion sits just outside the surface.
            if (m_PenetrationPOld >= 0 && m_PenetrationP <= 0 && m_PieceMaxLong > 0)
            {
                transform.position = hit.point;
                transform.Translate(Vector3.back * 0.1f);
                Explorsion(transform);
            }
        }
    }

    /// <summary>
    /// A piece without an owner is destroyed; an exploded one disables itself so movement stops.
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
        // With no target the piece keeps flying along its own forward axis.
        if (m_TargetTransform != null)
        {
            transform.LookAt(m_TargetTransform);
            // Translate moves in local space, so the world direction to the target is converted
            // into local space first; right after LookAt this is roughly local forward.
            dir = transform.InverseTransformDirection(Vector3.Normalize(m_TargetTransform.position - transform.position));
        }
        transform.Translate(dir * Time.deltaTime * m_PieceSpd);
    }
}
