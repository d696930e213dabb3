/*
 * Flies a projectile straight ahead and, when it strikes an allowed role, sticks to that role
 * until the role is gone or dead, then explodes. OnEnable clears the hit state and starts
 * CheckRaycast. Every checkInterval seconds, CheckRaycast sweeps the segment the piece has just
 * travelled. Update moves the piece until CheckHitObjAttribute records a hit and sets m_Trigger.
 * After that, Update only watches the bound role. The held effect that PieceHitEffect spawns on
 * the target is destroyed by DoExplosionPiece or ExplorsionMaxLong.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LineFlyHoldPiece : FirePiece
{
    /// <summary>
    /// The direction is in local space because Translate uses the piece's own rotation. Update
    /// moves the piece along it at m_PieceSpd units per second.
    /// </summary>
    public Vector3 m_FlyDirection = Vector3.forward;
    /// <summary>
    /// Seconds between sweeps. Each sweep covers only the distance travelled during one interval.
    /// </summary>
    public float checkInterval = 0.1f;

    public GameObject holdPieceEffect;
    /// <summary>
    /// Live instance of holdPieceEffect, parented to the target's attachment point. It is released
    /// through Spawner_c.Destroy when the piece explodes or reaches maximum range.
    /// </summary>
    public GameObject holdPieceEffectIns;
    /// <summary>
    /// Index into the target role's assistTrans that selects the attachment point. If the array is
    /// too short, the role's own transform is used instead.
    /// </summary>
    public StaticData.TransPart holdTransPrat = StaticData.TransPart.Mid;
    public StaticData.SkillHitKind m_PieceHitKind;

    /// <summary>
    /// When true, only the centre ray is cast. Otherwise a centre miss falls back to left, right
    /// and bottom offset rays, in that order.
    /// </summary>
    public bool IsSingle = false;
    /// <summary>
    /// True while CheckRaycast is running. Update does not move the piece while it is false.
    /// </summary>
    bool startCheck = false;
    int pieceId = 0;
    /// <summary>
    /// Set by the first hit that counts. It ends the sweep loop and switches Update from moving the
    /// piece to watching role.
    /// </summary>
    bool m_Trigger = false;
    public RoleAttributeBase role;

    void OnEnable()
    {
        // Reset must run first. A stale m_Trigger would otherwise make the loop break on its first
        // pass.
        Reset();
        StartCoroutine(CheckRaycast());
    }

    void OnDisable()
    {
        ClearSpawns();
    }

    IEnumerator CheckRaycast()
    {
        startCheck = true;

        // The loop also ends through break once the piece has exploded or has struck a role.
        while (this.gameObject.activeSelf)
        {
            // This position is sampled before the wait. After the wait, the segment from here to
            // the current position is the one swept.
            m_LatePosition = transform.position;
            yield return new WaitForSeconds(checkInterval);

            if (!m_InitOk)
                continue;

            if (m_Exploded || m_Trigger)
                break;

            // A piece that has its own collider skips raycasting but keeps looping.
            if (collider!=null)
                continue;

            RaycastHit[] hit = null;

            Vector3 dir = transform.position - m_LatePosition;
            float dis = Vector3.Distance(m_LatePosition, transform.position);

            Vector3 revise = Vector3.zero;

            //Check player and monster collider
            int layers = 1 << LayerMask.NameToLayer("Sceneobject") | 1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("Monster")
                | 1 << LayerMask.NameToLayer("DoorCollider") | 1 << LayerMask.NameToLayer("SceneobjectTerrain");
            // Pieces on the MagicPiece layer ignore scene objects and terrain and test only
            // players, monsters and door colliders.
            if (gameObject.layer == LayerMask.NameToLayer("MagicPiece"))
            {
                layers = 1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("Monster") | 1 << LayerMask.NameToLayer("DoorCollider");
            }

            // Point Check
            hit = Physics.RaycastAll(m_LatePosition,
                                        dir, dis, layers);
            // The fallback rays start offset from the last position: sideways by localScale.x and
            // downward by localScale.y. This widens the swept area to about the piece's size. The
            // first ray that hits anything is used, and the remaining rays are not cast.
            if (hit == null || hit.Length <= 0)
            {
                if (IsSingle)
                    continue;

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

            // RaycastAll gives no ordering, so hits are sorted nearest-first. This makes the piece
            // deal with objects in the order they lie along its path.
            List<RaycastHit> hits = new List<RaycastHit>(); // must sort by raycast point distance
            hits.AddRange(hit);
            hits.Sort((RaycastHit r1, RaycastHit r2) => { return r1.distance.CompareTo(r2.distance); });

            for (int i = 0; i < hits.Count; i++)
            {
                ObjAttribute oa = hits[i].transform.GetComponent<ObjAttribute>();
                if (oa != null)
                {
                    // The returned penetration is written back, so each later hit in this list
                    // sees the reduced value.
                    m_PenetrationP = CheckHitObjAttribute(oa, hits[i].point);

                    // Example: starting penetration 1 and a hit that returns 0. The piece is moved
                    // to the hit point and backed off 0.1 along its local back so it sits just in
                    // front of the surface. It is not exploded here.
                    if (m_PenetrationPOld >= 0 && m_PenetrationP <= 0 && m_PieceMaxLong > 0)
                    {
                        transform.position = hits[i].point;

                        transform.Translate(Vector3.back * 0.1f);// adjust position
                        break;
                    }
                }
                
            }

        }

        startCheck = false;
    }

    // breath seal hold
    public override void PieceHitEffect(int pieceId, int objIid)
    {
        // objIid selects the struck player, and the effects are placed on that player's role.
        PlayerInfo pi = SpawnPlayerInGroup.Instance.m_PlayerInfo[objIid];
        Transform targetPoint = pi.m_RoleAttribute.transform;
        if (pi.m_RoleAttribute.assistTrans.Length > (int)holdTransPrat)
        {
            targetPoint = pi.m_RoleAttribute.assistTrans[(int)holdTransPrat];
        }

        // The held effect is spawned only when the call passes pieceId 0. Reparenting it and
        // zeroing its local position makes it sit exactly on the attachment point and follow it.
        if (pieceId == 0)
        {
            if (holdPieceEffect)
            {
                holdPieceEffectIns = Spawner_c.Spawn(holdPieceEffect, targetPoint.localPosition, targetPoint.localRotation);
                holdPieceEffectIns.transform.parent = targetPoint;
                holdPieceEffectIns.transform.localPosition = Vector3.zero;
            }

            pieceId++;
        }

        // The collision effect is spawned at the attachment point's world pose and is not
        // parented.
        if (m_CollisionEffect != null)
        {
            m_CollisionEffectIns = Spawner_c.Spawn(m_CollisionEffect, targetPoint.position, targetPoint.rotation);
        }

    }

    /// <summary>
    /// Returns the piece's new penetration value. The caller stores this result in m_PenetrationP.
    /// </summary>
    float CheckHitObjAttribute(ObjAttribute oa, Vector3 pos)
    {
        if (oa != null)
        {
            {
                // Ignored terrain leaves penetration unchanged, so the sweep carries on past it.
                if (m_IsIgnoreTerrain && oa.m_ObjAttributeType == ObjAttributeType.OAT_Terrain)
                {
                    return m_PenetrationP;
                }

                // Any object that is not a role explodes the piece at once. The 0 returned lets
                // the caller's snap-back run when m_PenetrationPOld >= 0 and m_PieceMaxLong > 0.
                if (!(oa is RoleAttributeBase))
                {
                    DoExplosionPiece();
                    return 0;
                }

                // Roles excluded by the side rules are passed through without any effect.
                if (!CheckPieceHitKind((RoleAttributeBase)oa))
                {
                    return m_PenetrationP;
                }
                m_ColliderList.Add(oa); // define a role, ignore target hit if will change hit logic here

                float damage = m_PenetrationP;
                // A return value different from the current penetration is treated as a hit that
                // counts.
                damage = oa.AccountSkillHit(m_Skill, m_PenetrationP, m_PenetrationPOld, 0, m_UpgradeForSkillParam, pieceId);

                if (damage != m_PenetrationP)
                {
                    if (m_EnableHitCombol && oa.m_EnableHitCombol)
                    {
                        // The owner's AddHitCombol is called only on this piece's first counted
                        // hit. Later hits only raise m_HitCombol.
                        if (m_HitCombol <= 0)
                            m_Skill.m_RoleAttribute.AddHitCombol();
                        m_HitCombol++;
                    }

                    // Penetration drops only for pieces that started with positive penetration.
                    if (m_PenetrationPOld > 0)
                        m_PenetrationP = damage;

                    m_Trigger = true;
                    role = (RoleAttributeBase)oa;
                    // Parenting makes the piece travel with the role. The position is then set to
                    // the hit point so it sticks where it struck.
                    transform.parent = oa.transform; // bind target
                    transform.position = pos; // passthrough

                    //----special-----
                    if (m_FollowEffectIns.Count > 0)
                    {
                        // Trailing effects are destroyed and the list is cleared once the piece
                        // sticks.
                        for (int i = 0; i < m_FollowEffectIns.Count; i++)
                        {
                            if ((GameObject)m_FollowEffectIns[i] != null && m_FollowEffectIns[i] != null)
                            {
                                Spawner_c.Destroy((GameObject)m_FollowEffectIns[i]);
                            }
                        }
                        m_FollowEffectIns.Clear();
                    }
                    if (m_CollisionEffect != null)
                    {
                        m_CollisionEffectIns = Spawner_c.Spawn(m_CollisionEffect, pos, transform.rotation);
                    }

                    //---------------

                    OnPieceHit(); // bind to hit effect
                }
            }
        }
        return m_PenetrationP;
    }

    /// <summary>
    /// Before a hit, the piece moves only while the sweep coroutine runs. After a hit, it explodes
    /// once the bound role is destroyed or dead.
    /// </summary>
    void Update()
    {
        if (m_Player == null)
            return;

        if (m_InitOk == false)
            return;

        if (m_Exploded == true)
            return;

        if (!m_Trigger)
        {
            if (!startCheck)
                return;

            transform.Translate(m_FlyDirection * Time.deltaTime * m_PieceSpd);
        }
        else
        {
            // Unity's overloaded == also treats a destroyed role as null.
            if (role == null || role.IsDead())
            {
                DoExplosionPiece();
            }

        }


    }

    public void DoExplosionPiece()
    {

        // The held effect is released before the explosion, because the effect is parented to the
        // target and not to the piece.
        Spawner_c.Destroy(ref holdPieceEffectIns);

        // Cancels any pending Invoke of this method so that it does not fire again after this
        // explosion.
        this.CancelInvoke("DoExplosionPiece");
        Explorsion(transform);
        // Clearing m_Trigger takes Update out of the role-watching branch.
        m_Trigger = false;
    }

    protected override void Reset()
    {
        // Hit state is cleared before the base reset. This method runs from OnEnable.
        m_Trigger = false;
        role = null;
        base.Reset();
    }

    protected override void ExplorsionMaxLong()
    {
        // The held effect is also removed when the piece reaches maximum range.
        Spawner_c.Destroy(ref holdPieceEffectIns);
        base.ExplorsionMaxLong();
    }

    /// <summary>
    /// Moves the piece to the explosion point and checks for triggered players there. With a
    /// positive maximum range, the point is clamped to the range.
    /// </summary>
    public override void EplorsionHurt(Transform expos)
    {
        // When explosion damage is disabled, nothing moves and nothing is checked.
        if (!m_IsExplosionHurt)
            return;

        // A null explosion point falls back to the piece itself.
        if (expos == null)
            expos = this.transform;

        if (m_PieceMaxLong > 0)
        {
            Vector3 positionTemp = expos.position;
            Quaternion rotationTemp = expos.rotation;

            if (Vector3.Distance(expos.position, m_StartPos) > m_PieceMaxLong)
            {
                // Example: m_StartPos (0,0,0), expos at (0,0,12), m_PieceMaxLong 10 gives
                // (0,0,10), which lies on the same line at the range limit.
                positionTemp = m_StartPos + Vector3.Normalize(expos.position - m_StartPos) * m_PieceMaxLong;
            }

            transform.position = positionTemp;
            transform.rotation = rotationTemp;

            CheckTirggerPlayer(positionTemp, rotationTemp);
        }
        else
        {
            transform.position = expos.position;
            transform.rotation = expos.rotation;

            CheckTirggerPlayer(expos);
        }
    }

    /// <summary>
    /// Returns whether the role may be hit, by comparing it with the owner m_Player.m_Player. A
    /// missing role or a missing player on either side yields false.
    /// </summary>
    public bool CheckPieceHitKind(RoleAttributeBase role)
    {

        // Unity's bool conversion is false for both null and destroyed objects.
        if (!role || !m_Player)
        {
            return false;
        }
        if (role.m_Player == null || m_Player.m_Player == null)
        {
            return false;
        }

        try
        {
            // In summary: Other excludes only the owner; OtherEnemy excludes the whole owner camp,
            // including the owner; OtherFriend allows only allies other than the owner; Self
            // allows only the owner; SelfOrOtherEnemy excludes allies but keeps the owner;
            // SelfOrOtherFriend allows the owner's camp; SelfOrOther and any other value allow
            // every role.
            switch (m_PieceHitKind)
            {
                case StaticData.SkillHitKind.SHK_Other://加害
                    if (role.m_Player == m_Player.m_Player)
                        return false;
                    break;
                case StaticData.SkillHitKind.SHK_OtherEnemy://加害敌人
                    if (role.m_Player.m_Camp == m_Player.m_Player.m_Camp)
                        return false;
                    break;
                case StaticData.SkillHitKind.SHK_OtherFriend://加害队友
                    if (role.m_Player.m_Camp != m_Player.m_Player.m_Camp
                        || role.m_Player == m_Player.m_Player)
                        return false;
                    break;
                case StaticData.SkillHitKind.SHK_Self://己身
                    if (role.m_Player != m_Player.m_Player)
                        return false;
                    break;
                case StaticData.SkillHitKind.SHK_SelfOrOtherEnemy://己身或敌人 
                    if (role.m_Player.m_Camp == m_Player.m_Player.m_Camp
                        && role.m_Player != m_Player.m_Player)
                        return false;
                    break;
                case StaticData.SkillHitKind.SHK_SelfOrOtherFriend://己身或队友
                    if (role.m_Player.m_Camp != m_Player.m_Player.m_Camp)
                        return false;
                    break;
                case StaticData.SkillHitKind.SHK_SelfOrOther:      //加害敌人（己身或队友）
                default://default
                    break;
            }
        }
        catch
        {
            // An exception raised by any comparison counts as not hittable.
            return false;
        }
        return true;
    }
}
