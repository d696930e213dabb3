/*
 * Multi-step attack that, on each shot, cycles through per-step animations, charge times,
 * cooldowns, pieces and attack points. Awake sets the ID and starts a coroutine that waits for the
 * model, finds its skinned-mesh root and fills the attack-point arrays from finger bones.
 * OnCreateFirePiece copies the current step's settings into the base fields, advances the step and
 * schedules ResetDischargeAniIndex. That reset returns the combo to step 0 unless another shot
 * cancels it first. GetCDTime and the reset both scale the per-step cooldown by the role's attack
 * cooldown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;




public class RS_CatClaw : RS_SkillBase
{
    private Transform RootTransform;

    /// <summary>
    /// The per-step arrays share one step index. When an array is too short, the matching base
    /// field keeps its previous value and a warning is logged.
    /// </summary>
    public Actions[] m_DischargeAni_s;//发射动画列表
    public Actions[] m_DischargeLoopAni_s;//发射动画循环播放列表
    public float[] m_DischargeTime_s;//蓄力时间列表
    public float[] m_DischargePerTime_s;//蓄力到最大值需要的时间列表
    public float[] m_CDTime_s;//CD时间列表
    public FirePiece[] m_FirePiece_s;//发射  对象列表
    public string[] m_FirePiecesName;//web加载资源匹配名称
    /// <summary>
    /// Step used by the next shot; it is wrapped modulo m_FirePiece_s.Length before use.
    /// </summary>
    private int m_DischargeAniIndex = 0;//普攻动画index
    public Transform[] firstTransform;//攻击点坐标 
    public Transform[] SecondTransform;
    public Transform[] ThirdTransform;
    /// <summary>
    /// Seconds after a shot before the combo returns to step 0.
    /// </summary>
    public float m_DischargeAniPlayDelay= 0; //发射动画重头开始时间


    private void Awake()
    {

        m_RSID = StaticData.RoleSkills.RS_CatClaw;

        // The attack points are filled only once this coroutine finds the mesh, at least 3 s after
        // Awake.
        StartCoroutine((GetRootBone()));

    }
    public override void InitSkillMP(int mp)
    {
        // Attacks cost no MP, whatever mp is.
        m_ExpendMP = 0;
    }




    /// <summary>
    /// Pauses 0.5 s per entry in m_FirePiecesName, then assigns m_FirePiece_s from FirePiecesList;
    /// with no names, m_FirePiece_s is left unchanged.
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
                {

                }

                yield return new WaitForSeconds(0.5f);

            }

            m_FirePiece_s = FirePiecesList.ToArray();

        }

    }

    IEnumerator GetRootBone()
    {
        yield return new WaitForSeconds(3.0f);
        
        SkinnedMeshRenderer[] smrs = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();

        foreach (SkinnedMeshRenderer smr in smrs)
        {
            // When several renderers qualify, the last one not named Animal wins, because each
            // match overwrites RootTransform.
            if (smr.name != "Animal")
            {
                RootTransform = smr.GetComponent<Transform>();
            }
        }


        // With no match, it waits 0.5 s and starts a fresh run, which again waits 3 s before
        // searching, so retries come every 3.5 s until a renderer is found.
        if (null == RootTransform)
        {
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(GetRootBone());
            yield break;
        }
        else
        {
            InitFirePieceTransform();
        }
    }

    /// <summary>
    /// Searches every transform under RootTransform, including itself, and returns the last one
    /// with exactly this name, or null if none matches.
    /// </summary>
    Transform FirePieceTransform(string bonename)
    {
        Transform goal = null;
        Transform[] trans = RootTransform.GetComponentsInChildren<Transform>();
        foreach (Transform t in trans)
        {

            if (t.name == bonename)
            {

                goal = t;
            }
        }
        return goal;
    }

    /// <summary>
    /// Needs firstTransform and SecondTransform to hold at least 1 entry and ThirdTransform at
    /// least 2; the third step uses both fingers.
    /// </summary>
    void InitFirePieceTransform()
    {
        firstTransform[0] = FirePieceTransform("Bip01 R Finger1");
        SecondTransform[0] = FirePieceTransform("Bip01 L Finger1");
        ThirdTransform[0] = FirePieceTransform("Bip01 R Finger1");
        ThirdTransform[1] = FirePieceTransform("Bip01 L Finger1");
    }


     public override float GetCDTime()
     {
         // Recomputes only when m_CDTime is not positive. Example: m_CDTime_s[0] 0.5 and attack
         // cooldown 2 give 1.0.
         if (m_CDTime <= 0)
         {
             m_CDTime =  m_CDTime_s[m_DischargeAniIndex]* m_RoleAttribute.GetAttackCD();
         }

         return base.GetCDTime();

     }

     /// <summary>
     /// 重置普攻动画 ，技能参数到第一个（解决创建第一个piece后 m_DischargeAni 所有参数立马置为0的问题）
     /// </summary>
     void ResetDischargeAniIndex()
     {
         // These arrays are indexed here without length checks, so each must have at least one
         // entry.
         m_DischargeAniIndex = 0;

         m_CDTime = m_CDTime_s[m_DischargeAniIndex] * m_RoleAttribute.GetAttackCD();
         m_DischargeTime = m_DischargeTime_s[m_DischargeAniIndex];
         m_DischargePerTime = m_DischargePerTime_s[m_DischargeAniIndex];
         m_FirePieceTransform = firstTransform;
     }    

    public override void OnCreateFirePiece(Vector3 pos, Quaternion rot, int pieceID, int targetRoleID)
    {
        // The delayed sight scaling is triggered through Invoke by method name, so renaming
        // GetSightScale stops it without a compile error.
        if (m_RoleAttribute.IsMine())
        {

            Invoke("GetSightScale", 0.3f);
        }

        // With no pieces configured, the step logic is skipped and the base call uses the current
        // fields.
        if (m_FirePiece_s.Length > 0)
        {

            // Cancelling the pending reset lets quick successive shots keep advancing the combo
            // instead of restarting at step 0.
            CancelInvoke("ResetDischargeAniIndex");

            // Example with 3 pieces: steps run 0, 1, 2, and then index 3 wraps back to 0.
            m_DischargeAniIndex = m_DischargeAniIndex % m_FirePiece_s.Length;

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

                // m_CDTime is updated only when the role reference is set.
                if (m_RoleAttribute)
                {
                    m_CDTime = m_CDTime_s[m_DischargeAniIndex] * m_RoleAttribute.GetAttackCD();
                }
            }
            else
            {
                Debug.LogWarning("Come to RS_CatClaw skill,but the m_CDTime_s length is not enough! check the array.");
            }

            // Steps past index 2 keep the previous step's attack points.
            switch (m_DischargeAniIndex)
            {
                case 0:
                    m_FirePieceTransform = firstTransform;
                    break;
                case 1:
                    m_FirePieceTransform = SecondTransform;
                    break;
                case 2:
                    m_FirePieceTransform = ThirdTransform;
                    break;
                default:
                    break;
            }

            m_FirePiece = m_FirePiece_s[m_DischargeAniIndex];
            // The step is advanced and the reset scheduled before the base call, which then fires
            // with this step's settings.
            m_DischargeAniIndex++;
            Invoke("ResetDischargeAniIndex",m_DischargeAniPlayDelay);

        }


        base.OnCreateFirePiece(pos,rot,pieceID,targetRoleID);



    }


    /// <summary>
    /// Reached only through the Invoke by name above.
    /// </summary>
    private void GetSightScale()
    {

        warGUIFrontSight.Instance.GetSightScale(0.3f);
    }

    public override void PrintMe()
    {
    }


}
