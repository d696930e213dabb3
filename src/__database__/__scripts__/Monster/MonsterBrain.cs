/*
 * Holds a monster's AI settings and helpers: view, help, fight and follow ranges, patrol target
 * and path, difficulty modes, and skill and target pickers built on RoleSkillControl and
 * SpawnPlayerInGroup. SetTargetAndPath stores the patrol data and fills m_ObjCanAttackList from
 * the monster's group. When a target or path is given, it also starts CheckNoMove, which calls
 * AutoDead once the monster stays at one position for more than m_NoMoveCountMax one-second
 * checks. The skill helpers choose by distance, at random among usable non-default skills, or take
 * the first usable default skill.
 */
using UnityEngine;
using System.Collections;
public class MonsterBrain : MonoBehaviour
{
    public enum MonstersBrainID
    {
        MB_FollowAttack = 0,
        MB_BossBrain=1,
        MB_HitAndRun=2,
        MB_HealthAndRun=3,
        MB_HPAndFollowAttack=4,
        MB_HelpSkillAndFollowAttack = 5,
        MB_AroundAndFollowAttack = 6,
        MB_RunAwayAndHelpAndFollowAttack = 7,
        MB_ExplosionAndFollowAttack=8,
        MB_MB_BossBrain_2=9,
        MB_MB_BossBrain_3=10,
    }
    public MonstersBrainID m_MonsterBrainID;

    public enum MonsterAI
    {
        TF=0,//TeamFighting
        FB=1,
    }
    public MonsterAI m_FBAI;

    /// <summary>
    /// Always returns true, whatever m_FBAI holds.
    /// </summary>
    public bool IsFBAI() { return true; }


    //怪物巡路目标点
    public Transform m_TargetPosition = null;
    public LinkedPointPathComponent m_PointPath = null;
    public float m_ViewRange = 10.0f;//视野范围
    public float m_YViewRange = 2.0f;//视野范围
    public float m_MaxFollowDis = 8;//追击范围
    public bool m_IsFly = false;//是否可以飞行
    public GameValueDefine.PVE_DIFFICULTY_MODE[] m_PveModes = { GameValueDefine.PVE_DIFFICULTY_MODE.PVE_DM_NORMAL };
    public LinkedPointPathComponent.PathType m_PathType = LinkedPointPathComponent.PathType.PT_Straight;
    public float m_HelpRange = 8.0f;//求助范围
    public float m_FightRange = 10.0f;//交战范围
    public int m_DoNotAttackTargetMaxNum = 3;//目标无法攻击时检索目标最大次数

    protected RoleAttributeBase[] m_ObjCanAttackList;

    public MonsterAttribute m_MonsterAttribute;

    public RoleSkillControl m_SkillControl = null;//技能控制器

    protected RoleAttributeBase m_AttackTarget;
    public Locomotion_Point m_Locomotion;//移动控制器
    private Vector3 m_OldPosition = Vector3.zero;
    /// <summary>
    /// -1 means no stuck check is running; CheckNoMove loops only if it starts with a negative
    /// count.
    /// </summary>
    private int m_NoMoveCount = -1;
    public int m_NoMoveCountMax = 20;

    /// <summary>
    /// 重置不动检测
    /// </summary>
    public void ResetCheckNoMove()
    {
        m_NoMoveCount = 0;
    }
    /// <summary>
    /// A second call while counting finds the count at 0 or above and ends at once. Trace with the
    /// default 20: the first tick stores the position, and AutoDead fires when the count reaches
    /// 21, about 21 s without moving. Without m_MonsterAttribute, the counting never stops.
    /// </summary>
    IEnumerator CheckNoMove()
    {
        if (m_NoMoveCount < 0) {
            while (true) { 

            if (m_OldPosition == transform.position)
            {
                m_NoMoveCount++;
                if (m_NoMoveCount > m_NoMoveCountMax)
                {
                    if (m_MonsterAttribute)
                    {  
                        m_MonsterAttribute.AutoDead();
                        m_NoMoveCount = -1;
                        break;
                    }                    
                }
            }
            else
            {
                m_NoMoveCount = 0;
                m_OldPosition = transform.position;
            }
            yield return new WaitForSeconds(1);
            }
        }
    }

    void Awake()
    {
        if (null == m_MonsterAttribute)
        {
            m_MonsterAttribute = this.GetComponent<MonsterAttribute>();
        }
        if (null == m_Locomotion)
        {
            m_Locomotion = this.GetComponent<Locomotion_Point>();
        }
        if (null == m_SkillControl)
        {
            m_SkillControl = this.GetComponent<RoleSkillControl>();
        }
    }

    public bool IsContainsPveMode(int mode)
    {
        // Compares by integer value, so callers pass the enum's numeric value.
        foreach (var myMode in m_PveModes)
        {
            if (((int)myMode) == mode)
            {
                return true;
            }
        }
        return false;
    }
    //设置范围
    public void SetTheRange(float viewRange,float helpRange,float fightRange,float maxFollowDis){
        m_ViewRange = viewRange;
        m_HelpRange = helpRange;
        m_FightRange = fightRange;
        m_MaxFollowDis = maxFollowDis;
    }
    public void SetTargetAndPath(Transform target, int pathType,LinkedPointPathComponent path, Vector3 pos)
    {
        if (target!=null || path!=null)
        {
            StartCoroutine(CheckNoMove());
        }
        // pathType is cast to PathType, and the chosen path object's own type is overwritten to
        // match.
        m_PathType = (LinkedPointPathComponent.PathType)pathType;
        m_ObjCanAttackList = SpawnPlayerInGroup.Instance.GetRoleAttributesInGroup(m_MonsterAttribute.GetRoleGroupID());
        this.m_TargetPosition = target;
        this.m_PointPath = path;
        if (m_PointPath){
            m_PointPath.m_PathType = m_PathType;
        }
        
        // pos is stored as m_TargetPos only for straight paths; other types leave the previous
        // value.
        if (m_PathType == LinkedPointPathComponent.PathType.PT_Straight)
        {
            m_TargetPos=pos;
        }
        
    }
    protected bool CanUseSkill(StaticData.RoleSkills skillId)
    {

        // True when any skill with that id reports SR_OK.
        RS_SkillBase[] tRet = m_SkillControl.GetSkills();
        foreach (var skill in tRet)
        {
                if (skill.RSID == skillId && skill.CheckCanUseSkill() == GameEnum.SkillReturn.SR_OK)
                    return true;
        }
        return false;
    }
    public Vector3 m_TargetPos = Vector3.zero;

    protected RS_SkillBase GetAttackSkill(RoleAttributeBase role)
    {
        if (role == null)
        {
            return null;
        }
        if (!role.IsAlive())
        {//角色已死亡
            return null;
        }
        // Distance to the role's own position selects the skill; SelectSkill measures to a given
        // point instead and also requires the LS_Live state.
        float mDis = Vector3.Distance(role.transform.position, gameObject.transform.position);
        RS_SkillBase skill = m_SkillControl.GetAnCanUseSkill(mDis);
        return skill;

    }
    protected RS_SkillBase SelectSkill(RoleAttributeBase role, Vector3 tPos)
    {
        if (role == null) return null;
        if (role.GetLifeState() != LifeState.LS_Live)
        {
            return null;
        }
        float mDis = Vector3.Distance(tPos, gameObject.transform.position);
        RS_SkillBase skill = m_SkillControl.GetAnCanUseSkill(mDis);

        return skill;
    }
    protected RS_SkillBase GetFBAttackSkill()
    {
        ArrayList paths = new ArrayList();
        RS_SkillBase[] tRet = m_SkillControl.GetSkills();
        if (tRet == null)
        {
            return null;
        }
        paths.Clear();
        foreach (var skill in tRet)
        {
            // Candidates are non-default skills with the normal activation condition that are
            // usable now and have StartSkillMark set; one of them is returned at random.
            if (!skill.m_DefaultSkill && skill.m_ActivateSkillCondition == StaticData.SkillCondition.SC_Normal)
            {
                if (skill.CheckCanUseSkill() == GameEnum.SkillReturn.SR_OK)
                {
                    if (skill.StartSkillMark == true)
                    {//发起技能
                        if (!paths.Contains(skill))
                        {
                            paths.Add(skill);
                        }
                    }
                }
            }

        }
        if (paths.Count > 0)
        {
            int mIndex = UnityEngine.Random.Range(0, paths.Count);
            RS_SkillBase errInContinue = (RS_SkillBase)paths[mIndex];
            if (errInContinue != null)
            {
                return errInContinue;

            }


        }
        return null;

    }
    protected RS_SkillBase GetFBDefaultSkill()
    {
        ArrayList paths = new ArrayList();
        RS_SkillBase[] tRet = m_SkillControl.GetSkills();
        if (tRet == null)
        {
            return null;
        }
        paths.Clear();
        foreach (var skill in tRet)
        {
            // Only default skills with StartSkillMark that are usable now count, and the first in
            // GetSkills order is returned.
            if (skill.m_DefaultSkill && skill.StartSkillMark == true)
            {
                if (skill.CheckCanUseSkill() == GameEnum.SkillReturn.SR_OK)
                {
                    if (!paths.Contains(skill))
                    {
                        paths.Add(skill);
                    }
                }
            }

        }
        if (paths.Count > 0)
        {
            return (RS_SkillBase)paths[0];

        }
        return null;

    }

    /// <summary>
    /// Picks at random among all roles at least dis away, so nearer ones are excluded; returns null
    /// when none qualify.
    /// </summary>
    public RoleAttributeBase SelectTheTargetByDis(float dis)
    {
        ArrayList tmpList = new ArrayList();
        RoleAttributeBase role = null;

        RoleAttributeBase[] listRet = SpawnPlayerInGroup.Instance.GetRoleAttributes();
        tmpList.Clear();
        if (listRet.Length > 0)
        {
            foreach (var item in listRet)
            {
                float mDis = Vector3.Distance(item.transform.position, gameObject.transform.position);
                if (mDis >= dis)
                {
                    tmpList.Add(item);
                }
            }
        }
        if (tmpList.Count > 0)
        {
            int randomValue = UnityEngine.Random.Range(0, tmpList.Count);
            role = tmpList[randomValue] as RoleAttributeBase;
            if (role)
            {
                return role;
            }
        }

        return null;
    }


    /// <summary>
    /// 设置仇恨对象
    /// </summary>
    /// <param name="role"></param>
    public void SetTheThreatList(RoleAttributeBase role)
    {
        // Each side gets an initial threat of 1 only if the other is not already listed, so repeat
        // calls never raise existing threat.
        if (!role.m_BeThreatList.m_ThreatInfoDic.ContainsKey(m_MonsterAttribute))
        {//如果双方没有仇恨对象
            role.m_BeThreatList.AddThreat(m_MonsterAttribute, 1);
        }
        if (!m_MonsterAttribute.m_ThreatList.m_ThreatInfoDic.ContainsKey(role))
        {
            m_MonsterAttribute.m_ThreatList.AddThreat(role, 1);
        }
    }






}
