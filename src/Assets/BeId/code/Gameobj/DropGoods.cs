/*
 * Drives one spawned pickup. Awake finds the ground below, and Update drops the item onto it, then
 * plays its animation. Pickup stays off until PlayWaitAnimation sets m_IsReady. After that, the
 * first living role in the trigger pulls the item toward itself. Near that role the item reports
 * m_UID, plays a sound and destroys itself. An item nobody picks up is destroyed after 600
 * seconds.
 */
using UnityEngine;

public class DropGoods : MonoBehaviour
{
    /// <summary>
    /// Each Awake overwrites this field, so Instance is the most recently created pickup.
    /// </summary>
    static DropGoods inst;

    public static DropGoods Instance
    {
        get { return inst; }
    }

    RoleAttributeBase m_TargetRole = null;
    bool isTrigger = false;
    float m_TriggerLong = 0;

    public float m_Speed = 5f;
    public float m_DownSpeed = 15f;

    public long m_UID;
    public Drop.GoodsType m_GoodsType;

    public Transform m_AnimationObj = null;

    public bool m_IsDoScale = false;

    public SoundControl m_SoundControl;

    bool m_IsReady = false;

    private bool m_IsLanded;
    private float m_LandYPos;

    void Awake()
    {
        inst = this;
		
        // DeleteGoods cancels this pending call before it destroys the object.
        Invoke("DeleteGoods", 600f);

        RaycastHit[] hits;
        // Casts 25 units down from one unit above the item against both scene-object layers. It
        // keeps the highest hit whose collider has an ObjAttribute; with no such hit, m_LandYPos
        // stays -5000.
        hits = Physics.RaycastAll(transform.position + transform.up * 1,
            -transform.up, 25,
            (1 << LayerMask.NameToLayer("Sceneobject")) + (1 << LayerMask.NameToLayer("SceneobjectTerrain")));//获取障碍物

        float maxPos = -5000;
        foreach (RaycastHit hit in hits)
        {
            ObjAttribute obj = hit.collider.gameObject.GetComponent<ObjAttribute>();

            if (obj)
            {
                if (hit.point.y > maxPos)
                {
                    maxPos = hit.point.y;
                }
            }
        }

        m_LandYPos = maxPos;

        if (null == m_SoundControl)
        {
            m_SoundControl = GetComponent<SoundControl>();
        }

    }

    void Update()
    {
        if (isTrigger && m_TargetRole)
        {
            Vector3 dir = m_TargetRole.transform.position + Vector3.up * 1.2f - transform.position;
            transform.position +=  dir * Time.deltaTime * m_Speed;

            // Each frame the item covers a share of the remaining gap to a point 1.2 above the
            // role, so it slows as it closes in. With speed 5 and a 0.02 s frame, it covers 10% of
            // the gap. Within 1.5 of the role's origin it is collected.
            if (Vector3.Distance(transform.position, m_TargetRole.transform.position) < 1.5f)
            {
                if (transform.gameObject != null && m_TargetRole != null)
                {
                    m_TargetRole.SyncGetDropInfo(m_UID);
                }

                OnGetGoods();
            }
            else
            {
                float distance = Vector3.Distance(m_TargetRole.transform.position + Vector3.up * 1.2f, transform.position);

                // The scale is the current gap over the gap when the trigger fired, capped at 1. A
                // 4-unit start with 2 units left gives a scale of 0.5.
                float scaleBarParameter = distance / m_TriggerLong;

                if (m_AnimationObj && m_IsDoScale)
                {
                    m_AnimationObj.localScale = new Vector3(scaleBarParameter, scaleBarParameter, scaleBarParameter);

                    if (m_AnimationObj.localScale.x > 1)
                    {
                        m_AnimationObj.localScale = Vector3.one;
                    }
                }
            }
        }

        if (!m_IsLanded)
        {
            float yPos = Time.deltaTime * m_DownSpeed;

            // The item falls by m_DownSpeed times the frame time until the next step would pass
            // m_LandYPos. It then snaps to that height, marks itself landed and plays its
            // animation.
            if (transform.position.y - yPos > m_LandYPos)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y - yPos, transform.position.z);
            }
            else
            {
                transform.position = new Vector3(transform.position.x, transform.position.y - (transform.position.y - m_LandYPos), transform.position.z);
                m_IsLanded = true;
                m_AnimationObj.gameObject.animation.Play();
            }
        }
    }

    protected void OnTriggerStay(Collider other)
    {
        // Retrying entry while no target is held lets a role that is already inside, or that left
        // and came back, still start the pull.
        if (!isTrigger)
        {
            OnTriggerEnter(other);
        }
    }
    protected void OnTriggerEnter(Collider other)
    {
        if (!m_IsReady) { return; }

        RoleAttributeBase role = other.gameObject.GetComponent<RoleAttributeBase>();

        if (role)
        {
            if (role.GetLifeState() == LifeState.LS_WaitDead)
            {
                return;
            }
            m_TargetRole = role;
            m_TriggerLong = Vector3.Distance(role.gameObject.transform.position, transform.position);
            isTrigger = true;
        }
    }

    protected void OnTriggerExit(Collider other)
    {
        // Any collider leaving stops the pull, whether or not it is the target role.
        isTrigger = false;
    }

    public void OnGetGoods()
    {
        if (m_SoundControl && m_SoundControl.m_SoundsClip.Length > 0)
        {
            m_SoundControl.PlaySoundAtPoint(m_SoundControl.m_SoundsClip[0]);
        }
        DeleteGoods();
    }
    public void DeleteGoods()
    {
        CancelInvoke("DeleteGoods");
        DestroyObject(gameObject);
    }

    /// <summary>
    /// 播放等待动画
    /// </summary>
    public void PlayWaitAnimation()
    {
        if (m_AnimationObj)
        {
            m_AnimationObj.gameObject.animation.PlayQueued("wait", QueueMode.PlayNow);
        }
        else
        {
            Debug.LogWarning("There was no AnimationObject.");
        }

        // Readiness is set even without an animation object, so pickup becomes possible either
        // way.
        m_IsReady = true;
    }
}
