/*
 * Melee combo skill that steps through matching arrays of incant animations and fire pieces, one
 * step per strike. The step resets when strikes are further apart than m_IncantAniPlayDelay.
 * OnStartIncant wraps the index and starts that step's animation, effect and sound.
 * OnCreateFirePiece fires the piece at the same index and then advances it. The skill costs no MP
 * and falls back to the role's attack cooldown when none is set. For the local player the
 * crosshair scales 0.3 s after each strike.
 */
#pragma warning disable 114
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// RS_Ninjaku
/// </summary>
public class RS_Ninjaku : RS_SkillBase
{
    private Transform RootTransform;

    public Actions[] m_IncantAni_s;//播放的技能动作集合
    public FirePiece[] m_FirePiece_s;//释放的技能实体集合
    public string[] m_FirePiecesName;//动态加载技能实体的名称集合
    private int m_IncantAniIndex;//技能计数器
    public float m_IncantAniPlayDelay;//技能的播放间隔时间

    public RS_Ninjaku()
	{
	}

    void Awake()
    {
    }

    public override void InitSkillMP(int mp)
    {
        m_ExpendMP = 0;//默认无mp消耗，如有需要可以更改。
    }
    
    /// <summary>
    /// Coroutine that pauses 0.5 s per name in m_FirePiecesName, then sets m_FirePiece_s from the
    /// list. An empty name array changes nothing.
    /// </summary>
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

    /// <summary>
    /// Invoked only once m_IncantAniPlayDelay passes without another strike, so the combo restarts
    /// at its first step.
    /// </summary>
    void ResetIncantAniIndex()
    {
        m_IncantAniIndex = 0;
    }

    public override float GetCDTime()
    {
        // The first attack cooldown read fills an unset value and is then kept. Later changes to
        // attack speed are not picked up.
        if (m_CDTime <= 0.0f)
        {
            m_CDTime = m_RoleAttribute.GetAttackCD();
        }
        return base.GetCDTime();
    }
    public override void OnStartIncant( float nTime, int targetRoleID)
    {
        if (!m_CharacterAnimation)
        {
            m_CharacterAnimation = GetComponentInChildren<CharacterAnimation>() as CharacterAnimation;
        }
            // For example, index 4 with 3 pieces wraps to 1. With no pieces the index stays as it
            // is.
            if (m_FirePiece_s.Length > 0)
                m_IncantAniIndex = m_IncantAniIndex % m_FirePiece_s.Length;
            // If the animation array is shorter than the index, the previous m_IncantAni is reused
            // and a warning is logged.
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
            m_CharacterAnimation.PlaySkillAniStart(m_IncantAni, nTime);
        }
        // Records which animation this cast actually started.
        m_SkillAniPlayed = m_IncantAni;
        if (m_IncantEffect)
        {
            // With an effect point, the incant effect follows that point. Otherwise it is spawned
            // at this object and parented to the role.
            if (m_IncantEffectPoint)
            {
                m_IncantEffectIns = Spawner_c.Spawn(m_IncantEffect, m_IncantEffectPoint.transform.position, m_IncantEffectPoint.transform.rotation) as GameObject;
                m_IncantEffectIns.transform.parent = m_IncantEffectPoint.transform;
            }
            else
            {
                m_IncantEffectIns = Spawner_c.Spawn(m_IncantEffect, transform.position, transform.rotation) as GameObject;
                m_IncantEffectIns.transform.parent = m_RoleAttribute.transform;
            }
        }
        // A set incant clip is played first. Otherwise the sound controller plays a name built
        // from ToString() plus "_incant".
        if (m_IncantAudio)
        {
            m_AudioSource.PlayOneShot(m_IncantAudio);
        }
        else if (m_SoundControl)
        {
            m_SoundControl.PlaySound(ToString() + "_incant");
        }
    }

    public override void OnCreateFirePiece(Vector3 pos, Quaternion rot, int pieceID, int targetRoleID)
    {
        if (m_RoleAttribute.IsMine())
        {
                // Delays the crosshair scale by 0.3 s through GetSightScale.
                Invoke("GetSightScale", 0.3f);
        }
        
        if (m_FirePiece_s.Length > 0)
        {
            // Restarting the reset timer on every strike keeps the combo alive only while strikes
            // stay within m_IncantAniPlayDelay of each other.
            CancelInvoke("ResetIncantAniIndex");
            // Assumes OnStartIncant wrapped the index since the last strike. For example, with 2
            // pieces and index 1, piece 1 fires and the index becomes 2, which wraps to 0 at the
            // next incant.
            m_FirePiece = m_FirePiece_s[m_IncantAniIndex];
            m_IncantAniIndex += 1;
            Invoke("ResetIncantAniIndex", m_IncantAniPlayDelay);
        }
        // The base creates the piece chosen above.
        base.OnCreateFirePiece(pos, rot, pieceID, targetRoleID);
	}

    void GetSightScale()
    {
        warGUIFrontSight.Instance.GetSightScale(0.3f);
    }
    
    public override void PrintMe()
    {
        print("this is RS_Ninjaku");
    }
}
