/*
 * Drives a blade skill that cycles through several projectile kinds and incant animations.
 * OnStartIncant picks the animation for the current slot and plays it, along with any incant
 * effect and sound. Each following OnCreateFirePiece fires the piece for that slot, advances the
 * slot, and restarts a timer that returns the slot to zero after m_IncantAniPlayDelay. Quick
 * repeated casts therefore step through the slots, while a pause longer than the delay starts
 * again at the first one. The skill costs no MP and falls back to the role's attack cooldown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 裂爪术
/// 抛出锋利指甲直线飞行，最多破m个敌方单位，并轮次使左手帅克和右手帅克产生收集。
///
/// 描述：裂序二段技能。里面涉及的技能是二段攻击中的块砸盾，无特殊处理。
/// </summary>
public class RS_SwordClaw : RS_SkillBase
{
    private Transform RootTransform;

    public Actions[] m_IncantAni_s;

    public FirePiece[] m_FirePiece_s;

    public string[] m_FirePiecesName;

    /// <summary>
    /// Shared slot index that picks both the incant animation and the fire piece. OnStartIncant
    /// wraps it and OnCreateFirePiece advances it.
    /// </summary>
    private int m_IncantAniIndex;

    public float m_IncantAniPlayDelay;

    public RS_SwordClaw()
    {
    }

    private void Awake()
    {
          
    }

    /// <summary>
    /// Ignores mp, so the skill always costs zero mana.
    /// </summary>
    public override void InitSkillMP(int mp)
    {
        this.m_ExpendMP = 0;
    }

    IEnumerator GetFirePieceOb()
    {
        List<FirePiece> FirePiecesList = new List<FirePiece>();

        if (m_FirePiecesName.Length > 0)
        {
            foreach (string fpn in m_FirePiecesName)
            {
                try
                {
                }
                catch
                { }

                yield return new WaitForSeconds(0.5f);
            }
            m_FirePiece_s = FirePiecesList.ToArray();
        }
    }

    void ResetIncantAniIndex()
    {
        m_IncantAniIndex = 0;
    }

    /// <summary>
    /// A cooldown of zero or less is replaced by the role's attack cooldown before the base class
    /// applies its own rules.
    /// </summary>
    public override float GetCDTime()
    {
        if (m_CDTime <= 0)
        {
            m_CDTime = m_RoleAttribute.GetAttackCD();
        }

        return base.GetCDTime();
    }

    public override void OnStartIncant(float nTime, int targetRoleID)
    {
        if (!m_CharacterAnimation)
        {
            m_CharacterAnimation = GetComponentInChildren<CharacterAnimation>();
        }

        if (m_FirePiece_s.Length > 0)
        {
            // Wraps the slot by the fire piece count, so with 3 pieces a fourth quick cast turns
            // index 3 into 0. OnCreateFirePiece does not wrap, so it relies on this running first.
            m_IncantAniIndex = m_IncantAniIndex % m_FirePiece_s.Length;
        }
        if (m_IncantAniIndex < m_IncantAni_s.Length)
        {
            m_IncantAni = m_IncantAni_s[m_IncantAniIndex];
        }
        else
        {
            Debug.LogWarning("Come to RS_CatClaw skill,but the m_IncantAni length is not enough! check the array.");
        }

        if (m_CharacterAnimation)
        {
            this.m_CharacterAnimation.PlaySkillAniStart(m_IncantAni, nTime);
        }

        m_SkillAniPlayed = m_IncantAni;

        if (m_IncantEffect)
        {
            // With an effect point the effect spawns there and follows it; without one it spawns
            // at this skill's transform and follows the role.
            if (m_IncantEffectPoint)
            {
                this.m_IncantEffectIns = Spawner_c.Spawn(m_IncantEffect, m_IncantEffectPoint.transform.position, m_IncantEffectPoint.transform.rotation);
                m_IncantEffectIns.transform.parent = m_IncantEffectPoint.transform;
            }
            else
            {
                this.m_IncantEffectIns = Spawner_c.Spawn(m_IncantEffect, transform.position, transform.rotation);
                m_IncantEffectIns.transform.parent = this.m_RoleAttribute.transform;
            }
        }

        if (m_IncantAudio)
        {
            this.m_AudioSource.PlayOneShot(m_IncantAudio);
        }
        else if (m_SoundControl)
        {
            this.m_SoundControl.PlaySound(this.ToString() + "_incant");
        }
    }

    /// <summary>
    /// 其实是每次 一个Role，一次OnStartIncant，一个Role多个pieces，多次OnCreateFirePiece
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="rot"></param>
    /// <param name="pieceID"></param>
    /// <param name="targetRoleID"></param>
    public override void OnCreateFirePiece(Vector3 pos, Quaternion rot, int pieceID, int targetRoleID)
    {
        if (m_RoleAttribute.IsMine())
        {
            Invoke("GetSightScale", 0.3f);
        }

        if (m_FirePiece_s.Length > 0)
        {
            // Cancelling the pending reset before arming a new one keeps the slot sequence going
            // as long as casts come within the delay of each other.
            CancelInvoke("ResetIncantAniIndex");
            m_FirePiece = m_FirePiece_s[m_IncantAniIndex];
            m_IncantAniIndex++;
            Invoke("ResetIncantAniIndex", m_IncantAniPlayDelay);
        }

        base.OnCreateFirePiece(pos, rot, pieceID, targetRoleID);
    }

    void GetSightScale()
    {
        warGUIFrontSight.Instance.GetSightScale(0.3f);
    }

    public override void PrintMe()
    {
        print("this is RS_SwordClaw");  
    }
}
