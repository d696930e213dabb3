/*
 * A piece that flies straight along m_FlyDirection and, at its first maximum-range call, turns
 * back and flies to the skill's release point instead of exploding. It ends for real at the second
 * ExplorsionMaxLong call, made when it reaches that point. While it is out and back, a coroutine
 * sweeps the path every checkInterval seconds with RaycastAll. Hits are processed nearest first so
 * penetration is used up in order, and the piece explodes at the first hit that drains it.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 直线飞行和回来
/// </summary>
public class LineFlyAndBackPiece : FirePiece
{
    /// <summary>
    /// When true only the centre ray is cast.
    /// </summary>
    public bool IsSingle = false;
    public Vector3 m_FlyDirection = Vector3.forward;
    /// <summary>
    /// Set while the check coroutine runs; Update does not move the piece until it is set, and not
    /// after the loop ends.
    /// </summary>
    bool startCheck;
    /// <summary>
    /// False on the outward leg, true on the way back; it also decides whether ExplorsionMaxLong
    /// really ends the piece.
    /// </summary>
    public bool m_backFly = false;
    public float checkInterval = 0.1f;

    /// <summary>
    /// The flag is cleared before base.Reset, so the outward leg is restored before anything else
    /// runs, and each Reset starts a check coroutine.
    /// </summary>
    protected override void Reset()
    {
        m_backFly = false;
        base.Reset();
        StartCoroutine(CheckRaycast());
    }

    /// <summary>
    /// Unlike the homing pieces, this loop also ends once the piece has exploded, and a collider on
    /// the piece only skips a check instead of ending the loop.
    /// </summary>
    IEnumerator CheckRaycast()
    {
        startCheck = true;
        while (gameObject.activeSelf && !m_Exploded)
        {
            m_LatePosition = transform.position;
            yield return new WaitForSeconds(checkInterval);
            if (m_InitOk == false) continue;
            if (m_Exploded) continue;
            if (collider) continue;

            RaycastHit[] hit = null;
            Vector3 dir = transform.position - m_LatePosition;
            float dis = Vector3.Distance(m_LatePosition, transform.position);
            int layers = (1 << LayerMask.NameToLayer("Sceneobject")) +
                (1 << LayerMask.NameToLayer("Player")) +
                (1 << LayerMask.NameToLayer("Monster")) +
                (1 << LayerMask.NameToLayer("DoorCollider"))
                + (1 << LayerMask.NameToLayer("SceneobjectTerrain"));
            // Pieces on the MagicPiece layer see only players, monsters and doors, so scenery and
            // terrain do not stop them.
            if (gameObject.layer == LayerMask.NameToLayer("MagicPiece"))
                layers = (1 << LayerMask.NameToLayer("Player")) +
                (1 << LayerMask.NameToLayer("Monster")) +
                (1 << LayerMask.NameToLayer("DoorCollider"));
            // RaycastAll returns every collider along the segment, not just the first one.
            hit = Physics.RaycastAll(m_LatePosition, dir, dis, layers);


            if (hit == null || hit.Length <= 0)
            {
                if (IsSingle)
                    continue;
                if (hit == null || hit.Length <= 0)
                {
                    // The fallback rays are offset left, right and down by the local scale; there
                    // is no upward ray here.
                    hit = Physics.RaycastAll(m_LatePosition + transform.TransformDirection(Vector3.left) * transform.localScale.x, dir, dis, layers);
                    if (hit == null || hit.Length <= 0)
                    {
                        hit = Physics.RaycastAll(m_LatePosition + transform.TransformDirection(Vector3.right) * transform.localScale.x, dir, dis, layers);
                        if (hit == null || hit.Length <= 0)
                        {
                            hit = Physics.RaycastAll(m_LatePosition + transform.TransformDirection(Vector3.down) * transform.localScale.y, dir, dis, layers);
                            if (hit == null || hit.Length <= 0)
                            {
                                continue;
                            }
                        }
                    }
                }
            }
            var hits = new List<RaycastHit>();
            hits.AddRange(hit);
            // RaycastAll gives no ordering, so hits are sorted by distance and the nearest object
            // uses up penetration first.
            hits.Sort(new Comparison<RaycastHit>((r1, r2) => r1.distance.CompareTo(r2.distance)));
            for (int i = 0; i < hits.Count; ++i)
            {
                ObjAttribute oa = hits[i].transform.GetComponent<ObjAttribute>();
                if (oa != null)
                {
                    // The returned value becomes the piece's penetration, so later hits in the
                    // same sweep see what remains.
                    m_PenetrationP = CheckHitObjAttribute(oa,hits[i].point);
                    if (m_PenetrationPOld >= 0 && m_PenetrationP <= 0 && m_PieceMaxLong > 0)
                    {
                        transform.position = hits[i].point;
                        transform.Translate(Vector3.back * 0.1f);
                        Explorsion(transform);
                        // After exploding, no farther hits in this sweep are processed.
                        break;
                    }
                }
            }

        }
        startCheck = false;
    }

    /// <summary>
    /// Charges one hit and returns the penetration left over. Ignored terrain returns the value
    /// unchanged, which counts as no hit.
    /// </summary>
    float CheckHitObjAttribute(ObjAttribute oa,Vector3 pos)
    {
        if (oa != null)
        {
            if (m_IsIgnoreTerrain && oa.m_ObjAttributeType == ObjAttributeType.OAT_Terrain)
                return m_PenetrationP;
            m_ColliderList.Add(oa);
            float pp = m_PenetrationP;
            pp = oa.AccountSkillHit(m_Skill, m_PenetrationP, m_PenetrationPOld, 0, m_UpgradeForSkillParam, m_PieceID);
            // A changed value means the hit counted; only then are the combo, penetration and
            // OnPieceHit updated.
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

                OnPieceHit();
            }
        }
        return m_PenetrationP;
    }

    /// <summary>
    /// The first call only switches the piece to the return leg; any later call runs the base
    /// end-of-range handling.
    /// </summary>
    protected override void ExplorsionMaxLong()
    {
        if (m_backFly == true)
        {
            base.ExplorsionMaxLong();
        }
        else
            m_backFly = true;
    }

    /// <summary>
    /// Unlike the other pieces, a missing owner only pauses the piece here and does not destroy it.
    /// </summary>
    void Update()
    {
        if (m_Player == null)
            return;
        if (m_InitOk == false)
            return;
        if (m_Exploded == true)
            return;
        if (startCheck == false)
            return;


        if (m_backFly == false)
            transform.Translate(m_FlyDirection * Time.deltaTime * m_PieceSpd);
        else
        {
            Vector3 dir = Vector3.forward;
            // The release point is read every frame, so the piece follows it if it moves.
            m_TargetTransform = m_Skill.m_realsePointTransform;
            transform.LookAt(m_TargetTransform);
            backLength = dir * Time.deltaTime * m_PieceSpd;
            transform.Translate(backLength);
            // The check runs after moving: when the step just taken is at least the distance still
            // left, the piece counts as home. For example, at speed 20 and a 0.02 s frame the step
            // is 0.4, so within 0.4 units it ends.
            if(backLength.magnitude >= (m_TargetTransform.position - transform.position).magnitude)
            {
                ExplorsionMaxLong();
            }
        }
    }

    /// <summary>
    /// The last return-leg step, kept for the arrival check.
    /// </summary>
    Vector3 backLength = Vector3.zero;
}
