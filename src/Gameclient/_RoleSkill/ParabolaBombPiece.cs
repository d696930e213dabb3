/*
 * Moves a bomb along a falling arc each frame and raycasts the segment from m_LatePosition to its
 * new position to find hits. Forward speed decays while downward speed grows. A hit charges the
 * object through AccountSkillHit. The bomb explodes at the hit point once penetration is exhausted
 * and a maximum range is set.
 */
using UnityEngine;

public class ParabolaBombPiece : FirePiece {
    public float m_PieceSpdDecrease = 0.8f;
    public float m_Gravity = 8;
    public float m_GravityIncrease = 2;
    public float m_XRotation = 0.4f; 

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
        {
            enabled = false;
            return;
        }

        // The local direction tilts the forward motion upward by m_XRotation for every unit of
        // forward travel.
        Vector3 dir = new Vector3(0f, m_XRotation, 1);
        transform.Translate(dir * Time.deltaTime * m_PieceSpd);

        // Speed decays by a fraction per second. Example: 10 - 10 * 0.02 * 0.8 = 9.84 for a 0.02 s
        // frame.
        m_PieceSpd -= m_PieceSpd * Time.deltaTime * m_PieceSpdDecrease;

        transform.position += transform.TransformDirection(Vector3.down) * Time.deltaTime * m_Gravity;
        // Gravity grows similarly. Example: 8 + 8 * 0.02 * 2 = 8.32, so the fall steepens each
        // frame.
        m_Gravity += m_Gravity * Time.deltaTime * m_GravityIncrease;

        if (collider)
        {
            return;
        }

        RaycastHit hit; 
        //Point Check
        if (Physics.Raycast(m_LatePosition, transform.position - m_LatePosition,
                                        out hit, Vector3.Distance(m_LatePosition, transform.position)))
        {
            ObjAttribute oa = hit.collider.gameObject.GetComponent<ObjAttribute>();
            if (oa != null)
            {
                if (m_IsIgnoreTerrain && oa.m_ObjAttributeType == ObjAttributeType.OAT_Terrain)
                {
                    return;
                }

                float damage = m_PenetrationP;
                damage = oa.AccountSkillHit(m_Skill, m_PenetrationP, m_PenetrationPOld, 0, m_UpgradeForSkillParam, m_PieceID);

                if (damage != m_PenetrationP)
                {
                    if (m_PenetrationPOld > 0)
                        m_PenetrationP = damage;

                    if (m_CollisionEffect != null)
                        m_CollisionEffectIns = (GameObject)Instantiate(m_CollisionEffect, hit.point, transform.rotation);

                    OnPieceHit();
                }
            }

            // The exhaustion check runs for any ray hit, including colliders without ObjAttribute.
            if (m_PenetrationPOld >= 0 && m_PenetrationP <= 0
                && m_PieceMaxLong > 0)
            {
                transform.position = hit.point;
                Explorsion(transform);
            }
        }

        
    }
}
