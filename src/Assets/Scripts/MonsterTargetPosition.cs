/*
 * Marks the guarded point monsters head for and keeps its guard HP. A static list registers every
 * instance, and Instance returns the first one. Roles in m_RoleResumeHPMP are healed once a second
 * by a coroutine started in Awake, and that same loop toggles the hero-select button. A monster
 * reaching the point lowers the guard HP, locally or through the server depending on the network
 * mode, and the GUI and game-over check follow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class MonsterTargetPosition : MonoBehaviour
{
    public static List<MonsterTargetPosition> insts = new List<MonsterTargetPosition>();
    public Transform m_GuardinAngel;
    public GameObject m_AttackEffect;

    /// <summary>
    /// Resume rates below 1 are fractions of the role's maximum, and 1 or more are flat amounts per
    /// second.
    /// </summary>
    public int m_MaxCount = 20;
    public float m_ResumeHPPerSec = 0.2f;
    public float m_ResumeMPPerSec = 0.2f;


    public static List<MonsterTargetPosition> Instances
    {
        get
        {
            return insts;
        }
    }

    public static MonsterTargetPosition Instance
    {
        get
        {
            if (insts.Count > 0)
            {
                return insts[0];
            }

            return null;
        }
    }

    /// <summary>
    /// Roles inside the protected area that get HP/MP restored; OnTriggerExit, SendExit and role
    /// destruction remove them.
    /// </summary>
    ArrayList m_RoleResumeHPMP = new ArrayList();

    public void AddTriggerEnterEvent(TriggerEnterEvent roleTriggerEnter)
    {
        OnRoleTirggerEnter += roleTriggerEnter;
    }
    public void DecTriggerEnterEvent(TriggerEnterEvent roleTriggerEnter)
    {
        OnRoleTirggerEnter -= roleTriggerEnter;
    }

    void Awake()
    {
        if (!insts.Contains(this))
        {
            insts.Add(this);
        }
        StartCoroutine(ResumeHPMP());
    }

    void OnDestroy()
    {
        if (insts.Contains(this))
        {
            insts.Remove(this);
        }

    }

    /// <summary>
    /// Called when a role dies, so the healing loop stops using it.
    /// </summary>
    public void OnRoleDestroyed(RoleAttributeBase role)
    {
        if (m_RoleResumeHPMP.Contains(role))
        {
            m_RoleResumeHPMP.Remove(role);
        }
    }
    TriggerEnterEvent OnRoleTirggerEnter;

    protected void OnTriggerEnter(Collider other)
    {
    }

    public bool IsInProtected(RoleAttributeBase role)
    {
        return m_RoleResumeHPMP.Contains(role);
    }

    /// <summary>
    /// Keeps the fractional part of the damage on the group so that it is not lost. For example,
    /// 2.7 damage plus a stored 0.5 gives 3.2: guardHPBase drops by 3 and 0.2 is kept. HP is
    /// clamped at 0.
    /// </summary>
    public void UpdateGuardHP(int groupId, float monsterReduceHP, int roleHP)
    {
        MonsterGroup mg = MonsterSpawn.getMonsterGroup(groupId);

        if (mg != null)
        {
            float totalHP = monsterReduceHP + mg.guardFloatEnd + roleHP;
            int iTotal = (int)totalHP;
            mg.guardFloatEnd = totalHP - iTotal;

            mg.guardHPBase -= iTotal;

            if (mg.guardHPBase < 0)
            {
                mg.guardHPBase = 0;
            }
        }
    }

    bool isOver = false;


    /// <summary>
    /// Shows hpCur of guardHP. In stand-alone mode, the first time hpCur reaches 0 it runs
    /// CheckGameOver, and isOver stops repeat reports.
    /// </summary>
    public void UpdateGuardHP(int hpCur, int guardHP)
    {
        if ((bool)warGUIcentre.Instance)
        {
            warGUIcentre.Instance.SetWatchmenHp(hpCur, guardHP);
            if (hpCur <= 0)
            {
                if (!isOver)
                {
                    if (ConfigSingle.stand_alone)
                    {
                        MonsterSpawn.GetDefaultInstance().CheckGameOver();
                        isOver = true;
                    }
                }
            }
        }
        else
        {
            Debug.LogWarning("There is no warGUIcentre.Instance !");
        }
        float resumeGuardFloatEnd = 0f;
        if ((bool)warGUIPveTc.Instance)
            warGUIPveTc.Instance.m_defendSchedule.SetGuardHPProgress(hpCur, (int)resumeGuardFloatEnd, guardHP);
    }

    /// <summary>
    /// A role leaving the area stops being healed, loses its destroy callback and hides the local
    /// hero-select button; outside single mode the server is told too.
    /// </summary>
    protected void OnTriggerExit(Collider other)
    {
        RoleAttribute ra = other.collider.gameObject.GetComponent<RoleAttribute>();

        if (ra && m_RoleResumeHPMP.Contains(ra))
        {
            m_RoleResumeHPMP.Remove(ra);
            ra.OnRoleDestroyed -= OnRoleDestroyed;

            if (ra.IsMine() && warGUIStarting.Instance)
            {
                warGUIStarting.Instance._switchHeroSelectButton(false);
            }
            if (!Netbase.Singleton.m_IsSingleMode)
            {
                this.RPC("RPC_OnTriggerExit", RPCMode.Server, 0, ra.m_Player.objid);
            }
        }
    }

    /// <summary>
    /// Same removal as OnTriggerExit, but only for the local role.
    /// </summary>
    public void SendExit(RoleAttributeBase roleAttribute)
    {
        if (roleAttribute && roleAttribute.IsMine() && m_RoleResumeHPMP.Contains(roleAttribute))
        {
            m_RoleResumeHPMP.Remove(roleAttribute);
            if (!Netbase.Singleton.m_IsSingleMode)
            {
                this.RPC("RPC_OnTriggerExit", RPCMode.Server, 0, roleAttribute.m_Player.objid);
            }
        }

    }

    /// <summary>
    /// Runs once a second for the object's lifetime. It iterates over a ToArray copy so roles can
    /// be removed during the loop. For example, a rate of 0.2 with m_HPMax 500 restores 100 HP per
    /// tick. Each role sets the hero-select button, so the last role processed decides its state:
    /// on only for the local role at full HP and MP.
    /// </summary>
    IEnumerator ResumeHPMP()
    {
        while (true)
        {
            if (m_RoleResumeHPMP.Count == 0 && warGUIStarting.Instance)
            {
                warGUIStarting.Instance._switchHeroSelectButton(false);
            }
            foreach (RoleAttributeBase roleAttribute in m_RoleResumeHPMP.ToArray())
            {
                if (roleAttribute)
                {
                    float hpResume = m_ResumeHPPerSec;
                    float mpResume = m_ResumeMPPerSec;

                    if (hpResume < 1)
                    {
                        hpResume = m_ResumeHPPerSec * roleAttribute.m_HPMax;
                    }

                    if (mpResume < 1)
                    {
                        mpResume = m_ResumeMPPerSec * roleAttribute.m_MPMax;
                    }

                    roleAttribute.ResumeHPMP(hpResume, mpResume);

                    if (roleAttribute.IsMine()
                        && roleAttribute.m_HPMax == roleAttribute.HPCur
                        && roleAttribute.MPCur == roleAttribute.m_MPMax)
                    {
                        if (warGUIStarting.Instance)
                        {
                            warGUIStarting.Instance._switchHeroSelectButton(true);
                        }
                    }
                    else
                    {
                        if (warGUIStarting.Instance)
                        {
                            warGUIStarting.Instance._switchHeroSelectButton(false);
                        }
                    }
                }
                else
                {
                    m_RoleResumeHPMP.Remove(roleAttribute);

                    roleAttribute.OnRoleDestroyed -= OnRoleDestroyed;
                }
            }

            yield return new WaitForSeconds(1.0f);
        }
    }


    private void CheckGameIsOver(int guardCurHp, int groupId)
    {
    }

    /// <summary>
    /// Stand-alone and single mode apply the crossing locally, and other modes ask the server.
    /// </summary>
    void OnMonsterCross(MonsterAttribute monster)
    {
        if (ConfigSingle.Instance != null && ConfigSingle.Instance.m_stand_alone)
        {
            OnDoMonsterCross(monster);
        }
        else if (Netbase.Singleton.m_IsSingleMode)
        {
            OnDoMonsterCross(monster);
        }
        else
        {
            this.RPC("RPC_OnMonsterCross", RPCMode.Server, monster.m_Player.objid);
        }
    }

    void OnDoMonsterCross(MonsterAttribute monster)
    {
        if (monster)
        {
            // The guard loses the monster's monsterTypeReduceHp; for example, 100 - 15 leaves 85.
            monster.OnCorssTargetPosition();

            int curValue = warGUIcentre.Instance._watchmenHpCurValue - (int)monster.monsterTypeReduceHp;
            UpdateGuardHP(curValue, warGUIcentre.Instance._watchmenHpMaxValue);
        }
        else
        {
            RoleInfo.DelInRoleList(monster.m_Player);
        }
    }
}
