/*
 * Flies a projectile piece along a fixed local direction and applies hits by sweeping, on a timer,
 * the segment it covered since the last sample. OnEnable calls Reset and starts the sampling
 * coroutine, whose startCheck flag, together with the base class's init signal through OnInitOk,
 * gates movement in Update. OnInitOk spawns buffed follow effects when the owner has the power-up
 * buff, otherwise the normal ones. Hits found by the sweep are handed in distance order to
 * CheckHitObjAttribute, which updates the remaining penetration value. When that value falls to
 * zero, the piece moves to the hit point and explodes.
 */
using UnityEngine;
using System.Collections;

public class LineFlyPiece_Buff : FirePiece
{
    /// <summary>
    /// Spawned in place of m_FollowEffect while the owner has the power-up buff. Each entry uses
    /// the anchor at the same index of m_FollowEffectTransform.
    /// </summary>
    public GameObject[] m_FollowEffect_Buff;
    public GameObject m_CollisionEffect_Buff;
    /// <summary>
    /// Translate defaults to local space, so this direction turns with the piece; Update scales it
    /// by m_PieceSpd per second.
    /// </summary>
    public Vector3 m_FlyDirection = Vector3.forward;
    /// <summary>
    /// Seconds between raycast sweeps. Each sweep covers roughly speed times this: at speed 20 and
    /// 0.1 s, about 2 units.
    /// </summary>
    public float checkInterval = 0.1f;

    /// <summary>
    /// True casts one centre ray per sweep; false tries left, right and bottom offset rays instead.
    /// </summary>
    public bool IsSingle = false;
    /// <summary>
    /// Set while CheckRaycast runs; Update moves the piece only when it is true.
    /// </summary>
    bool startCheck = false;

    void OnEnable()
    {
        Reset();
        StartCoroutine(CheckRaycast());
    }
    void OnDisable()
    {
        ClearSpawns();
    }

    /// <summary>
    /// m_InitOk is set first so the sweep and Update start acting from this point; DoTriggerHit
    /// runs before any follow effect is spawned.
    /// </summary>
    protected override void OnInitOk()
    {
        m_InitOk = true;

        DoTriggerHit();

        if (m_Player.m_BuffControl.m_BuffList.ContainsKey(StaticData.BuffIDs.Buff_PowerUp))
        {
            for (int i = 0; i < m_FollowEffect_Buff.Length; i++)
            {
                if (m_FollowEffect_Buff[i] != null)
                {
                    // Without configured anchors, or with an empty slot, the effect is spawned at
                    // and parented to the piece itself.
                    if (m_FollowEffectTransform.Length <= 0 || m_FollowEffectTransform[i] == null)
                    {
                        GameObject effect = null;
                        effect = Spawner_c.Spawn(m_FollowEffect_Buff[i], transform.position, transform.rotation, transform);
                        m_FollowEffectIns.Add(effect);
                    }
                    else
                    {
                        GameObject effectt = Spawner_c.Spawn(m_FollowEffect_Buff[i], m_FollowEffectTransform[i].position, m_FollowEffectTransform[i].rotation, m_FollowEffectTransform[i]);
                        m_FollowEffectIns.Add(effectt);
                    }


                }
            }
        }
        else
        {
            for (int i = 0; i < m_FollowEffect.Length; i++)
            {
                if (m_FollowEffect[i] != null)
                {
                    if (m_FollowEffectTransform.Length <= 0 || m_FollowEffectTransform[i] == null)
                    {
                        GameObject effect = null;
                        effect = Spawner_c.Spawn(m_FollowEffect[i], transform.position, transform.rotation, transform);
                        m_FollowEffectIns.Add(effect);
                    }
                    else
                    {
                        GameObject effectt = Spawner_c.Spawn(m_FollowEffect[i], m_FollowEffectTransform[i].position, m_FollowEffectTransform[i].rotation, m_FollowEffectTransform[i]);
                        m_FollowEffectIns.Add(effectt);
                    }


                }
            }

            // Only the unbuffed branch calls OnPieceFollow.
            OnPieceFollow();
 
        }
    }

    IEnumerator CheckRaycast()
    {
        float t = 0;
        float delt = 0;

        startCheck = true;

        while (this.gameObject.activeSelf)
        {
            // Sampled before the wait, so after it the segment from m_LatePosition to the current
            // position spans exactly the movement during the interval.
            m_LatePosition = transform.position;
            yield return new WaitForSeconds(checkInterval);

            if (m_InitOk == false)
                continue;

            if (m_Exploded == true)
                continue;

            // Sweeping happens only when the piece has no collider of its own.
            if (collider != null)
                continue;

            RaycastHit[] hit = null;

            // dir is not normalized, but dis limits each ray to the travelled length.
            Vector3 dir = transform.position - m_LatePosition;
            float dis = Vector3.Distance(m_LatePosition, transform.position);

            Debug.DrawLine(m_LatePosition, transform.position, Color.red);

            Vector3 revise = Vector3.zero;

            //Check player and monster collider
            int layers = 1 << LayerMask.NameToLayer("Sceneobject") | 1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("Monster") |1<<LayerMask.NameToLayer("DoorCollider") | 1 << LayerMask.NameToLayer("SceneobjectTerrain");
            if (gameObject.layer == LayerMask.NameToLayer("MagicPiece"))
            {
                layers = 1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("Monster") | 1 << LayerMask.NameToLayer("DoorCollider");
            }
            
            if (IsSingle)
            {
                // Point Check
                hit = Physics.RaycastAll(m_LatePosition,
                                            dir, dis, layers);
                if (hit == null || hit.Length <= 0)
                    continue;
            }
            else
            {
                //Left Check
                hit = Physics.RaycastAll(m_LatePosition + transform.TransformDirection(Vector3.left) * transform.localScale.x,
                                            dir, dis, layers);
                if (hit == null || hit.Length <= 0)
                {
                    //Right Check
                    hit = Physics.RaycastAll(m_LatePosition + transform.TransformDirection(Vector3.right) * transform.localScale.x,
                                                dir, dis, layers);
                    if (hit == null || hit.Length <= 0)
                    {
                        // Bottom Check
                        hit = Physics.RaycastAll(m_LatePosition + transform.TransformDirection(Vector3.down) * transform.localScale.y,
                                                    dir, dis, layers);
                        if (hit == null || hit.Length <= 0)
                        {
                           
                            continue;
                        }
                    }
                }
            }


            System.Collections.Generic.List<RaycastHit> hits = new System.Collections.Generic.List<RaycastHit>(); // must sort by raycast point distance
            hits.AddRange(hit);
            // RaycastAll gives no distance order. Nearest-first order matters because penetration
            // is spent hit by hit and the loop stops at the explosion.
            hits.Sort((RaycastHit r1, RaycastHit r2) => { return r1.distance.CompareTo(r2.distance); });

            for (int i = 0; i < hits.Count; i++)
            {
                ObjAttribute oa = hits[i].transform.GetComponent<ObjAttribute>();
                if (oa != null)
                {
                    m_PenetrationP = CheckHitObjAttribute(oa, hits[i].point);

                    // The piece explodes when penetration falls from non-negative to zero or below
                    // and m_PieceMaxLong is positive. For example, old 1 and new 0 snaps the piece
                    // to the hit point, backs it 0.1 units along its local back axis, explodes it,
                    // and skips farther hits.
                    if (m_PenetrationPOld >= 0 && m_PenetrationP <= 0
                        && m_PieceMaxLong > 0)
                    {
                        transform.position = hits[i].point;

                        transform.Translate(Vector3.back * 0.1f);
                        Explorsion(transform);
                        break;
                    }
                }
                
            }
        }
        startCheck = false;
    }

    /// <summary>
    /// Terrain is passed over unchanged when m_IsIgnoreTerrain is set. Otherwise the object is
    /// recorded, and AccountSkillHit returns a new value. Any change from the current value counts
    /// as a hit.
    /// </summary>
    float CheckHitObjAttribute(ObjAttribute oa, Vector3 pos)
    {
        if (oa != null)
        {
            {
                if (m_IsIgnoreTerrain && oa.m_ObjAttributeType == ObjAttributeType.OAT_Terrain)
                {
                    return m_PenetrationP;
                }
                m_ColliderList.Add(oa);
                float damage = m_PenetrationP;
                damage = oa.AccountSkillHit(m_Skill, m_PenetrationP, m_PenetrationPOld, 0, m_UpgradeForSkillParam, m_PieceID);

                if (damage != m_PenetrationP)
                {
                    if (m_EnableHitCombol && oa.m_EnableHitCombol)
                    {
                        // The owner's AddHitCombol fires only on this piece's first combo hit;
                        // later hits only raise the piece's own counter.
                        if (m_HitCombol <= 0)
                            m_Skill.m_RoleAttribute.AddHitCombol();
                        m_HitCombol++;
                    }

                    // When the previous penetration is zero or less, the new value is dropped and
                    // m_PenetrationP is returned unchanged.
                    if (m_PenetrationPOld > 0)
                        m_PenetrationP = damage;

                    if (m_CollisionEffect != null)
                    {
                        m_CollisionEffectIns = Spawner_c.Spawn(m_CollisionEffect, pos, transform.rotation);
                    }
                    
                    OnPieceHit();
                }
            }
        }
        return m_PenetrationP;
    }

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

        // Moves only after the owner exists, init has completed, the piece has not exploded and
        // the sweep is running.
        transform.Translate(m_FlyDirection * Time.deltaTime * m_PieceSpd);
    }
}
