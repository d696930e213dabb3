/*
 * Runs a three-stage claw skill in which each stage has its own charge animations, charge times,
 * cooldown multiplier, projectile and finger bones to follow. A coroutine started in Awake waits
 * for the model's mesh, looks up the right and left finger bones and stores them in the per-stage
 * transform arrays. Every OnCreateFirePiece loads the current stage's settings into the base class
 * fields, fires that stage's piece, advances the stage and schedules ResetDischargeAniIndex. That
 * reset restores the stage-zero settings if no further piece comes within m_DischargeAniPlayDelay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 定时术
/// 施法动作 一段 
/// 骨骼 Bip01 R Finger1 
///
/// 施法动作 二段 
/// 骨骼 Bip01 L Finger1 
///
/// 施法动作 三段
/// 骨骼 Bip01 R Finger1
/// 骨骼 Bip01 L Finger1 
/// 分别初始化  爪子 的表现挂点
/// 分别初始化  CD时间 充能时间
/// 分别初始化  飞行物体 
/// 分别初始化  充能时间里的动作
/// 分别初始化  充能结束的动作
/// </summary>
public class RS_TimerClaw : RS_SkillBase
{
    private Transform RootTransform;
    public Actions[] m_DischargeAni_s;
    public Actions[] m_DischargeLoopAni_s;
    public float[] m_DischargeTime_s;
    public float[] m_DischargePerTime_s;
    public float[] m_CDTime_s;
    public FirePiece[] m_FirePiece_s;

    public string[] m_FirePiecesName;
    /// <summary>
    /// Current stage, shared by GetCDTime, OnCreateFirePiece and the reset; it indexes every
    /// per-stage array.
    /// </summary>
    private int m_DischargeAniIndex = 0;
	

	/// <summary>
	/// Per-stage follow bones filled by InitFirePieceTransform, which writes into existing slots.
	/// firstTransform and SecondTransform need at least one slot and ThirdTransform at least two,
	/// or the writes throw.
	/// </summary>
	public Transform[] firstTransform;
	public Transform[] SecondTransform;
	public Transform[] ThirdTransform;

    public float m_DischargeAniPlayDelay;

    public RS_TimerClaw()
    {
    }

    private void Awake()
    {
        m_RSID = StaticData.RoleSkills.RS_TimerClaw;
        StartCoroutine(GetRootBone());
    }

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

    IEnumerator GetRootBone()
    {
        // The wait gives the model time to appear under this object. If no mesh matches, it waits
        // another 0.5 seconds and starts a new search that waits 3 seconds again, so attempts come
        // every 3.5 seconds until one succeeds.
        yield return new WaitForSeconds(3.0f);
        SkinnedMeshRenderer[] smrs = this.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        // Every mesh not named "Animal" overwrites the previous pick, so the last one in hierarchy
        // order wins.
        foreach (SkinnedMeshRenderer smr in smrs)
        {
            if (smr.name != "Animal")
            {
                RootTransform = smr.GetComponent<Transform>();
            }
        }
        if (null == RootTransform)
        {
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(GetRootBone());
        }
        else
        {
            InitFirePieceTransform();
        }
    }

    Transform FirePieceTransform(string bonename)
    {
        Transform trans = null;
        // The search includes RootTransform itself and keeps the last exact name match; it returns
        // null when no bone matches.
        Transform[] tts = this.RootTransform.GetComponentsInChildren<Transform>();
        foreach (Transform tt in tts)
        {
            if (tt.name == bonename)
            {
                trans = tt;
            }
        }

        return trans;
    }

    private void InitFirePieceTransform()
    {
        firstTransform[0] = FirePieceTransform("Bip01 R Finger1");
        SecondTransform[0] = FirePieceTransform("Bip01 L Finger1");

        ThirdTransform[0] = FirePieceTransform("Bip01 R Finger1");
        ThirdTransform[1] = FirePieceTransform("Bip01 L Finger1");

    }

    public override float GetCDTime()
    {
        if (m_CDTime <= 0)
        {
            // Stage multiplier times attack cooldown: with 1.5 for stage zero and an attack
            // cooldown of 0.8, the cooldown becomes 1.2. This fills in the value only when it is
            // unset.
            m_CDTime = m_CDTime_s[m_DischargeAniIndex] * m_RoleAttribute.GetAttackCD();
        }
        return base.GetCDTime();
    }

    void ResetDischargeAniIndex()
    {
        // Back to stage zero with its cooldown, charge timings and right-finger bones, so the next
        // piece starts the sequence over. The stage-zero entries of every array and the role
        // attribute must exist.
        m_DischargeAniIndex = 0;
        m_CDTime = m_CDTime_s[m_DischargeAniIndex] * m_RoleAttribute.GetAttackCD();
        m_DischargeTime = m_DischargeTime_s[m_DischargeAniIndex];
        m_DischargePerTime = m_DischargePerTime_s[m_DischargeAniIndex];
        m_FirePieceTransform = firstTransform;

    }

    public override void OnCreateFirePiece(Vector3 pos, Quaternion rot, int pieceID, int targetRoleID)
    {
        if (m_RoleAttribute.IsMine())
        {
            Invoke("GetSightScale", 0.3f);
        }

        if (m_FirePiece_s.Length > 0)
        {
            // Stops the pending reset so that a piece fired within the delay continues the stage
            // sequence.
            CancelInvoke("ResetDischargeAniIndex");
            // Wraps by the projectile count, so with three pieces a fourth quick shot reads index
            // 3 as stage 0.
            m_DischargeAniIndex = m_DischargeAniIndex % m_FirePiece_s.Length;
            // Each per-stage value is copied only when its array reaches the stage. A shorter
            // array logs a warning and leaves the previous stage's value in place.
            if (m_DischargeAniIndex < m_DischargeAni_s.Length)
            {
                m_DischargeAni = m_DischargeAni_s[m_DischargeAniIndex];
            }
            else
            {
                Debug.LogWarning("Come to RS_CatClaw skill,but the m_DischargeAni_s length is not enough! check the array.");
            }

            if (m_DischargeAniIndex < m_DischargeLoopAni_s.Length)
            {
                m_DischargeLoopAni = m_DischargeLoopAni_s[m_DischargeAniIndex];
            }
            else
            {
                Debug.LogWarning("Come to RS_CatClaw skill,but the m_DischargeLoopAni_s length is not enough! check the array.");
            }

            if (m_DischargeAniIndex < m_DischargeTime_s.Length)
            {
                m_DischargeTime = m_DischargeTime_s[m_DischargeAniIndex];
            }
            else
            {
                Debug.LogWarning("Come to RS_CatClaw skill,but the m_DischargeTime_s length is not enough! check the array.");
            }

            if (m_DischargeAniIndex < m_DischargePerTime_s.Length)
            {
                m_DischargePerTime = m_DischargePerTime_s[m_DischargeAniIndex];
            }
            else
            {
                Debug.LogWarning("Come to RS_CatClaw skill,but the m_DischargePerTime_s length is not enough! check the array.");
            }

            if (m_DischargeAniIndex < m_CDTime_s.Length)
            {
if (m_RoleAttribute)
{
            m_CDTime = m_CDTime_s[m_DischargeAniIndex] * m_RoleAttribute.GetAttackCD();
}
            }
            else
            {
                Debug.LogWarning("Come to RS_CatClaw skill,but the m_CDTime_s length is not enough! check the array.");
            }

			// Stage 0 follows the right finger, stage 1 the left and stage 2 both; any higher
			// stage keeps the bones already set.
			switch(m_DischargeAniIndex)
			{
			case 0:m_FirePieceTransform = firstTransform;
				break;
			case 1:m_FirePieceTransform = SecondTransform;
				break;
			case 2:m_FirePieceTransform = ThirdTransform;
				break;
			default:
				break;
			}

            m_FirePiece = m_FirePiece_s[m_DischargeAniIndex];
            // Example with a delay of 2: shots at 0, 1 and 1.5 seconds run stages 0, 1 and 2. A
            // shot at 4 comes after the reset that fired at 3.5, so it starts again at stage 0.
            m_DischargeAniIndex++;
            Invoke("ResetDischargeAniIndex", m_DischargeAniPlayDelay);
        }

        base.OnCreateFirePiece(pos, rot, pieceID, targetRoleID);
    }

    void GetSightScale()
    {
        warGUIFrontSight.Instance.GetSightScale(0.3f);
    }

    public override void PrintMe()
    {
        print("this is RS_TimerClaw");  
    }
}
