/*
 * Aims one role at enemies. A trigger adds enemy-camp roles to gblist, and AutoGetTarget picks a
 * live, unobstructed one as m_TargetRole. FixedUpdate points m_ShootPosition at that target, or at
 * m_TargetPosition when there is none. For the local player (role.IsMine()) it also drives the
 * SightPointer reticle, the auto-fire button and RotateToTarget. FixedUpdate also slides this
 * object's local x toward PosX, pulling it in when scenery is close on its right.
 */
#region using
using System;
using UnityEngine;
using System.Collections.Generic;
#endregion using

public class GetLookAtX : MonoBehaviour
{
    public GameObject m_HitPosition;
    public GameObject m_ShootPosition;
    public GameObject m_TargetPosition;
    /// <summary>
    /// Rest local x, captured from the placed position in Awake.
    /// </summary>
    public float PosX = 1.5f;
    /// <summary>
    /// Current wanted local x after the scenery check, kept within 0..PosX.
    /// </summary>
    public float XToGround = 1.5f;
    public float distancebuffer = 1.5f;

    public bool isAutoFire;
    private float lerpX;
    private Vector3 latePos;
    private RoleAttributeBase m_TargetRole;
    public MessageForAI m_MFA;
    public RoleAttributeBase role;
    public RoleSkillControl roleSkillControl;
    public RotateToTarget rotateToTarget;
    Vector3 screenpoint = Vector3.zero;
    private bool fireActive = false;
    /// <summary>
    /// Enemy roles currently inside this object's trigger.
    /// </summary>
    List<RoleAttributeBase> gblist = new List<RoleAttributeBase>();

    void Awake()
    {
        gblist.Clear();
        this.PosX = this.transform.localPosition.x;
    }


    /// <summary>
    /// FixedUpdate re-aims m_ShootPosition at m_TargetRole while that target is visible, so this
    /// aim holds only when there is none.
    /// </summary>
    public void SetTarget(Transform target)
    {
        if (m_TargetPosition)
        {
            TargetPos tp = m_TargetPosition.GetComponentInChildren<TargetPos>();
            if (tp)
            {
                tp.SelectTarget(target);
            }

            if (m_ShootPosition && m_TargetPosition)
            {
                m_ShootPosition.transform.LookAt(m_TargetPosition.transform);
            }
        }


    }

    public RoleAttributeBase GetCurTarget()
    {
        if (m_TargetRole)
        {
            RoleAttributeBase rct = m_TargetRole.GetComponent<RoleAttributeBase>();
            return rct;
        }
        return null;
    }

    /// <summary>
    /// True when no Sceneobject or SceneobjectTerrain collider lies between this transform and the
    /// target's hit position; t and its m_LookAtXSystem must be set.
    /// </summary>
    bool RaycastTargetNoObstruct(RoleAttributeBase t)
    {
        bool ishit = Physics.Raycast(transform.position, (t.m_LookAtXSystem.GetHitPosition() - transform.position).normalized, Vector3.Distance(t.m_LookAtXSystem.GetHitPosition(), transform.position), (1 << LayerMask.NameToLayer("Sceneobject")) + (1 << LayerMask.NameToLayer("SceneobjectTerrain")));
        return !ishit;
    }

    void FixedUpdate()
    {
        Vector3 right = transform.TransformDirection(Vector3.right);

        RaycastHit RW;

        // Casts 2 units along this object's right, starting from the parent raised to this
        // object's local height.
        if (Physics.Raycast(transform.parent.transform.position + Vector3.up * transform.localPosition.y, right, out RW, 2f, (1 << LayerMask.NameToLayer("Sceneobject")) + (1 << LayerMask.NameToLayer("SceneobjectTerrain"))))
        {
            // Keeps 0.2 clearance from the hit. With PosX 1.5, a hit at 1.0 gives 0.8, a hit at
            // 0.1 gives -0.1 and then 0, and a hit at 1.9 gives 1.7 and then PosX.
            XToGround = RW.distance - 0.2f;
            if (XToGround < PosX)
            {
                if (XToGround < 0f)
                    XToGround = 0f;
            }
            else
            {
                XToGround = PosX;
            }
        }
        else
        {
            if (XToGround != PosX)
                XToGround = PosX;
        }

        // 5000 × deltaTime is at least 1 for a normal fixed step, so the position is set outright.
        this.transform.localPosition = Vector3.Lerp(this.transform.localPosition, new Vector3(XToGround, this.transform.localPosition.y, this.transform.localPosition.z), Time.deltaTime * 5000);

        // && binds tighter than ||, so this runs for an enabled AI controller or for the local
        // player's role.
        if (m_MFA != null && m_MFA.enabled || role != null && role.IsMine())
        {

            if (gblist.Count > 0)
            {
                // Retargets only when candidates exist and the current target is missing, dead or
                // inactive.
                if (m_TargetRole == null || !m_TargetRole.IsAlive() || !m_TargetRole.gameObject.activeSelf)
                {
                    AutoGetTarget();
                }
            }

            if (m_TargetRole && RaycastTargetNoObstruct(m_TargetRole))
            {
                if (m_ShootPosition)
                {
                    m_ShootPosition.transform.LookAt(m_TargetRole.m_LookAtXSystem.GetHitPosition());

                    if (role.IsMine())
                    {
                        screenpoint = Camera.mainCamera.WorldToScreenPoint(m_TargetRole.m_LookAtXSystem.GetHitPosition());
                        if (SightPointer.m_sightpointer != null)
                        {
                            // The reticle position is an offset from the screen centre.
                            SightPointer.m_sightpointer.SetSratPos(screenpoint - new Vector3(Screen.width / 2, Screen.height / 2));
                            SightPointer.m_sightpointer.SetStrtAction(true);
                            SightPointer.m_sightpointer.SetAlpha(0.2f);
                        }

                        // A dead target is still aimed at, but the fire button is switched off and
                        // rotation is released.
                        if (m_TargetRole.GetComponent<RoleAttributeBase>().IsAlive())
                        {

                            if (isAutoFire)
                            {
                                FireButtonInit.SetFireButtonActive(true);
                            }

                            if (!rotateToTarget)
                            {
                                rotateToTarget = role.GetComponent<RotateToTarget>();
                            }
                            if (rotateToTarget)
                            {
                                rotateToTarget.SetTarget(m_TargetRole.transform);
                            }
                        }
                        else
                        {

                            if (isAutoFire)
                            {
                                FireButtonInit.SetFireButtonActive(false);
                            }

                            if (!rotateToTarget)
                            {
                                rotateToTarget = role.GetComponent<RotateToTarget>();
                            }
                            if (rotateToTarget)
                            {
                                rotateToTarget.SetTarget(null);
                            }

                        }

                    }

                }

            }
            else
            {

                // Clearing the target here lets the next FixedUpdate retarget through
                // AutoGetTarget when gblist is not empty.
                m_TargetRole = null;
                if (m_ShootPosition && m_TargetPosition)
                {
                    m_ShootPosition.transform.LookAt(m_TargetPosition.transform);
                }

                if (role.IsMine())
                {
                    if (SightPointer.m_sightpointer != null)
                    {
                        SightPointer.m_sightpointer.SetSratPos(Vector3.zero);
                        SightPointer.m_sightpointer.SetStrtAction(false);
                        SightPointer.m_sightpointer.SetAlpha(1);
                    }

                    if (isAutoFire)
                    {
                        FireButtonInit.SetFireButtonActive(false);
                    }

                    if (!rotateToTarget)
                    {
                        rotateToTarget = role.GetComponent<RotateToTarget>();
                    }
                    if (rotateToTarget)
                    {
                        rotateToTarget.SetTarget(null);
                    }
                }
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Ignores this role's own root collider.
        if (other.gameObject == this.transform.root.gameObject)
        {
            return;
        }
        RoleAttributeBase rab = other.GetComponent<RoleAttributeBase>();
        if (rab == null || rab.m_Player == null)
        {
            return;
        }

        if (gblist.Contains(rab))
        {
            return;
        }

        // Only roles of another camp are added, and the target is reselected at once.
        if (role != null && role.m_Player != null && rab.m_Player.m_Camp != role.m_Player.m_Camp)
        {
            gblist.Add(rab);
            AutoGetTarget();
        }
    }

    void OnTriggerExit(Collider other)
    {
        RoleAttributeBase rab = other.GetComponent<RoleAttributeBase>();
        if (rab == null || rab.m_Player == null)
        {
            return;
        }
        if (gblist.Contains(rab))
        {
            gblist.Remove(rab);
            AutoGetTarget();
        }
    }

    /// <summary>
    /// Falls back to this object's own position, with a warning, when no hit point is assigned.
    /// </summary>
    public Vector3 GetHitPosition()
    {
        if (m_HitPosition)
            return m_HitPosition.transform.position;
        Debug.LogWarning("no hitposition to set to the getlookatx system!");
        return this.transform.position;
    }

    /// <summary>
    /// Starts from gblist's first entry; any active LS_Live entry takes over if it is nearer than
    /// the best so far (500 at first) or the current pick is not alive. The winner becomes the
    /// target only with a clear line of sight; otherwise the target is cleared.
    /// </summary>
    void AutoGetTarget()
    {
        RoleAttributeBase findRole = null;
        int removeCount = 0;
        float minu = 500.0f;
        RoleAttributeBase tmpfindRole = null;
        if (gblist.Count > 0)
        {
            float di = 0f;

            List<RoleAttributeBase> removeList = new List<RoleAttributeBase>();
            tmpfindRole = gblist[0];
            foreach (RoleAttributeBase r in gblist)
            {
                // Unity's == treats destroyed objects as null, so destroyed entries are queued for
                // removal.
                if (r == null || !r.gameObject.activeSelf)
                {
                    removeList.Add(r);
                    continue;
                }

                di = Vector3.Distance(this.transform.position, r.m_LookAtXSystem.GetHitPosition());
                if (di < minu || !tmpfindRole.IsAlive())
                {

                    if (r.GetLifeState() == LifeState.LS_Live)
                    {
                        tmpfindRole = r;
                        minu = di;
                    }
                }
            }

            // If the raycast throws, the pending removals are skipped and the target is cleared.
            try
            {
                if (RaycastTargetNoObstruct(tmpfindRole))
                {
                    findRole = tmpfindRole;
                }

                if (removeList.Count > 0)
                {
                    foreach (RoleAttributeBase r in removeList)
                    {
                        gblist.Remove(r);
                        removeCount++;
                    }

                }
            }
            catch (Exception e)
            {

                Debug.Log("get look at x error:" + e);
            }

        }
        if (findRole != null)
        {
            m_TargetRole = findRole;

        }
        else
        {
            if (SightPointer.m_sightpointer != null)
            {
                SightPointer.m_sightpointer.SetSratPos(Vector3.zero);
            }
            m_TargetRole = null;
        }

        if (removeCount > 0)
        {
            // After pruning, the choice runs again 0.01 s later with the cleaned list.
            Invoke("AutoGetTarget", 0.01f);
        }
    }



}
