/*
 * When shot, the piece snaps to the skill's release point and parents itself there. With a
 * positive m_EffectTime it then applies its hit effect on a repeating timer instead of on each
 * trigger entry. Trigger entries collect CharacterController colliders into m_ColliderList. Each
 * timer tick resets combo and penetration, may first spend the skill's cost in stand-alone mode,
 * and then runs the hit checks.
 */
using UnityEngine;
using System.Collections;

 

public class AttachPiece : FirePiece
{
    public bool m_UseAttackSpd;
    public bool m_EffectUseSkillExpend;
    float m_EffectCurTime = 0;
    public float m_EffectTime = 0.2f;

    protected override void OnShootPiece()
    {
        Transform trans = m_Skill.transform;
        switch (m_Skill.m_RealsePoint)
        {
            case StaticData.RealsePoint.ShootingPoint:

                // The bone lookup result is stored on the skill, so later shots reuse it.
                if (m_Skill.m_realsePointTransform == null && !string.IsNullOrEmpty(m_Skill.m_RealessPosBoneName))
                {
                    CharacterEquipments master = m_Skill.m_RoleAttribute.GetComponent<CharacterEquipments>();
                    if (master)
                    {
                        m_Skill.m_realsePointTransform = master.GetTransformByBoneName(m_Skill.m_RealessPosBoneName);
                    }
                }


                // The fallback order is the release transform, then the look-at object's shoot
                // position, then the skill's own transform.
                if (m_Skill.m_realsePointTransform)
                {
                    trans = m_Skill.m_realsePointTransform;
                }
                else if (m_Skill.GetComponent<GameObjectQuote>().LookAt)
                {
                    Debug.LogWarning("Do not set the m_realsePointTransform with skill [" + m_Skill + "],try to set the GetLookAtX component m_ShootPosition position.");
                    trans = m_Skill.GetComponent<GameObjectQuote>().LookAt.GetComponent<GetLookAtX>().m_ShootPosition.transform;
                }
                else
                {
                    Debug.LogWarning("Do not have the GetLookAtX component m_ShootPosition position with skill [" + m_Skill + "],set the role position.");
                    trans = m_Skill.transform;
                }
                break;
            case StaticData.RealsePoint.LocalZero:
                trans = m_Skill.transform;
                break;
            default:
                trans = m_Skill.transform;
                break;
        }
        transform.position = trans.position;
        transform.rotation = trans.rotation;
        // Parented so the piece keeps following the release point after it is placed.
        transform.parent = trans;

        if (m_EffectTime > 0)
        {
            StartCoroutine(CountTime());
        }

    }


    /// <summary>
    /// With m_UseAttackSpd, the interval becomes the owner's attack cooldown. Starting the counter
    /// at the full interval makes the first tick fire after the first 0.02 s wait. For example, an
    /// interval of 0.2 gives ticks at about 0.02 s and then roughly every 0.2 s. The loop ends once
    /// the object is inactive.
    /// </summary>
    IEnumerator CountTime()
    {
        m_EffectCurTime = 0;
        if (m_UseAttackSpd)
        {
            m_EffectTime = m_Player.GetAttackCD();
        }
        m_EffectCurTime = m_EffectTime;

        while (gameObject.activeSelf)
        {
            float nowtime = Time.time;
            yield return new WaitForSeconds(0.02f);
            // Adds real elapsed time, so slow frames still count in full.
            m_EffectCurTime += Time.time - nowtime;

            if (m_EffectCurTime > m_EffectTime)
            {
                DoPieceEffect();
                m_EffectCurTime = 0;
            }
        }
    }

    protected override void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.GetComponent<ObjAttribute>() == null)
        {
            return;
        }
        // Only CharacterController colliders are kept, each once.
        if (!m_ColliderList.Contains(other) && other.GetType() == typeof(CharacterController))
        {
            m_ColliderList.Add(other);
        }

        // Without a timer interval, hits are applied on entry by the base class instead.
        if (m_EffectTime <= 0)
        {
            base.OnTriggerEnter(other);
        }

    }

    void DoPieceEffect()
    {
        if (m_EffectUseSkillExpend)
        {
            // In stand-alone mode, a failed cost payment skips this tick without hitting.
            if (m_Skill && ConfigSingle.stand_alone) //单机扣魔法
            {
                if (!m_Skill.DoSkillExpend())
                {
                    Debug.Log("Use skill error! stand_alone. do skill expend!");
                    return;
                }
            }
        }
        if (m_EnableHitCombol)
        {
            m_HitCombol = 0;
        }
        m_PenetrationP =  m_PenetrationPOld;
        #region 计算打击
        // With a collider, hits go through the trigger path. Otherwise they are checked at the
        // piece's current position and rotation.
        if (GetComponent<Collider>())
        {
            DoTriggerHit();
            return;
        }
       
        CheckTirggerPlayer(transform.position, transform.rotation);
        #endregion
    }
}
