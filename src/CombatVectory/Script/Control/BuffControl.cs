/*
 * Keeps the active buffs of one role in m_BuffList, at most one per buff ID. A new ID is spawned
 * from the prefab BuffConfig gives, parented under one of the role's assist transforms, started,
 * and then stored; an ID already present is reset with the new duration and creator instead.
 * Removal drops a buff from the list before calling its DelBuff. CountHurtHP folds each active
 * buff's adjustment into incoming hurt.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// buff 管理
/// 
/// </summary>
public class BuffControl : MonoBehaviour {

	//----------------------------------------------------------------------------------
	public BuffConfig buffConfig;

	//----------------------------------------------------------------------------------
    protected CDTimer m_CDTimer;
    /// <summary>
    /// This is the role the component sits on. Every spawned buff is started against it as the
    /// affected role, and its assist transforms decide where buff objects attach.
    /// </summary>
    protected RoleAttributeBase m_RoleAttribute;
    /// <summary>
    /// Keyed by buff ID, so Dictionary.Add throws on a duplicate key. Both add paths check
    /// ContainsKey first for that reason.
    /// </summary>
    public Dictionary<StaticData.BuffIDs, BuffBase> m_BuffList = new Dictionary<StaticData.BuffIDs, BuffBase>();

	//----------------------------------------------------------------------------------
    /// <summary>
    /// Get BuffPrefab 
    /// </summary>
    public GameObject GetBuffPrefab(StaticData.BuffIDs id)
    {
        // The config is tested as a bool. When the test fails, no prefab is returned and neither
        // add path spawns anything.
        if (buffConfig)
        {
            return buffConfig.GetBuffPrefab(id);
        }

        return null;
    }
    
    void Awake()
    {

        m_CDTimer = GetComponent<CDTimer>();
        if (m_CDTimer == null)
        {
            Debug.LogError("No CDTimer Class Instance!");
        }

        m_RoleAttribute = GetComponent<RoleAttributeBase>();
        if (m_RoleAttribute == null)
        {
            Debug.LogError("No RoleAttribute Class Instance!");
        }
    }
	
	//----------------------------------------------------------------------------------
	//^buff 添加、删除服务端
    public void AddBuff(StaticData.BuffIDs buffID, float cdTime,RoleAttributeBase creater,params object[] infos)
    {
        // Outside stand-alone mode this method does nothing. In stand-alone mode the creator is
        // passed by its player objid and looked up again in Svr_AddBuff.
        if (ConfigSingle.stand_alone)
        {
            Svr_AddBuff((int)buffID, cdTime, creater.m_Player.objid, infos);
            return;
        }
    }

    private void Svr_AddBuff(int buffID, float cdTime, int roleID, params object[] infos)
    {
		// Both the creator's role info and its attribute must exist, because the attribute is
		// passed as the creator to StartBuff or ResetBuff.
		if (RoleInfo.GetRoleInfo(roleID) == null || RoleInfo.GetRoleInfo(roleID).m_RoleAttribute == null)
        {
			return;
		}
		
		//检查buffball
        foreach (var buff in m_BuffList.Values)
        {
            if (buff.CheckBuffBlackball((StaticData.BuffIDs)buffID))
            {
                return;
            }
        }

        // A repeat add of the same ID keeps the existing object and only resets its duration and
        // creator. The new info arguments are not passed on in this case.
        if (m_BuffList.ContainsKey((StaticData.BuffIDs)buffID))
        {
			m_BuffList[(StaticData.BuffIDs)buffID].ResetBuff(cdTime, RoleInfo.GetRoleInfo(roleID).m_RoleAttribute);
        }
        else
        {
            GameObject buffPrefab = GetBuffPrefab((StaticData.BuffIDs)buffID);

            if (buffPrefab != null)
            {
                // The prefab's own BuffBase chooses which assist transform is used. When the role
                // has none for that part, the buff attaches to this GameObject.
                Transform targetTrans = m_RoleAttribute.GetAssistTransform(buffPrefab.GetComponent<BuffBase>().transPart);
                if (targetTrans==null)
                {
                    targetTrans = this.transform;
                }

                GameObject buffObj = Spawner_c.Spawn(buffPrefab, targetTrans.position, this.transform.rotation);
                BuffBase newBuff = buffObj.GetComponent<BuffBase>();
                newBuff.transform.parent = targetTrans.transform;
                newBuff.StartBuff(this,this.m_RoleAttribute, RoleInfo.GetRoleInfo(roleID).m_RoleAttribute, cdTime,infos);

                m_BuffList.Add((StaticData.BuffIDs)buffID, newBuff);
            }
        }
    }

	
	///<!----------------------------------------------
	/// <summary>
	/// 是否存在效果
	/// </summary>
    public bool ContainBuff(StaticData.BuffIDs buffId)
    {
        if (m_BuffList.ContainsKey(buffId))
        {
            //buff存在
            return true;
        }
        else
        {
            return false;
        }
    }
	
	//^buff 添加、删除客户端
    [RPC]
    public void RPC_AddBuff(int buffID, float cdTime, int roleID)
    {
        // A negative duration from the remote call becomes 5; zero is kept as it is.
        if (cdTime < 0)
        {
            cdTime = 5;
        }
		
		RoleInfo roleInfo = RoleInfo.GetRoleInfo(roleID);
		if (roleInfo == null)
		{
			return;
		}
		
		if (roleInfo.m_RoleAttribute == null)
		{
			return;
		}
		
        // Unlike Svr_AddBuff, this path does not consult CheckBuffBlackball, and it starts new
        // buffs without info arguments.
        if (m_BuffList.ContainsKey((StaticData.BuffIDs)buffID))
        {
			m_BuffList[(StaticData.BuffIDs)buffID].ResetBuff(cdTime, roleInfo.m_RoleAttribute);
        }
        else
        {
            GameObject buffPrefab = GetBuffPrefab((StaticData.BuffIDs)buffID);

            if (buffPrefab != null)  
            {  

                Transform targetTrans = m_RoleAttribute.GetAssistTransform(buffPrefab.GetComponent<BuffBase>().transPart);
                if (targetTrans == null)
                {
                    targetTrans = this.transform;
                }

                GameObject buffObj = Spawner_c.Spawn(buffPrefab, targetTrans.position, this.transform.rotation);
                buffObj.transform.parent = targetTrans.transform;
                BuffBase newBuff = buffObj.GetComponent<BuffBase>();
                newBuff.transform.parent = targetTrans.transform;
                newBuff.StartBuff(this, m_RoleAttribute, roleInfo.m_RoleAttribute, cdTime);

                m_BuffList.Add((StaticData.BuffIDs)buffID, newBuff);


                // The buff bar is told only about buffs whose creator is the local player's role,
                // compared by role ID.
                if (warGUIBuffItem.Instance && roleID == RoleInfo.SelfRoleID)
                {
                    warGUIBuffItem.Instance.buffAdd(newBuff);
                }

            }
        }
    }

	//----------------------------------------------------------------------------------
	//^buff 删除buff脚本
    public void DelBuff(StaticData.BuffIDs buffID)
    {
        if (ConfigSingle.stand_alone)
        {
            RPC_DelBuff((int)buffID);
            return;
        }
    }

    [RPC]
    public void RPC_DelBuff(int buffID)
    {
        // The buff is removed from the list before its DelBuff runs, so code reached from DelBuff
        // no longer finds it through ContainBuff.
        if (m_BuffList.ContainsKey((StaticData.BuffIDs)buffID))
        {
            BuffBase buff = m_BuffList[(StaticData.BuffIDs)buffID];

            if (warGUIBuffItem.Instance)
            {
                warGUIBuffItem.Instance.deltBuff(buffID);
            }

            m_BuffList.Remove((StaticData.BuffIDs)buffID);
            buff.DelBuff();
            buff = null;
        }

        // This check runs whether or not the buff was in the list, so removing the sneak ID always
        // returns this role to RS_none.
        if (buffID == (int)StaticData.BuffIDs.Buff_ShooterSneak)
        {
            this.m_RoleAttribute.RoleSneak(StaticData.RoleSneakState.RS_none);
        }
    }

    void OnDestroy()
    {
        RPC_DelAllBuff();
    }

    public void DelAllBuff()
    {
        RPC_DelAllBuff();
    }

    [RPC]
    public void RPC_DelAllBuff()
    {
        // Calls DelBuff on each active buff, then empties the list. Unlike RPC_DelBuff, this path
        // does not notify the buff bar.
        foreach (var buff in m_BuffList.Values)
        {
            buff.DelBuff();
        }
        m_BuffList.Clear();
    }
	
	
	//---------------------------------------------------------------------------------------------------------
	//^计算受到伤害
    public float CountHurtHP(float hurt, RoleAttributeBase role, StaticData.SkillHitAttribute skillHA)
    {
        // Sums each buff's adjustment and adds the sum to the raw hurt. For example, hurt 100 with
        // buffs returning 20 and -10 gives 110, and with no buffs the input comes back unchanged.
        float addHurt = 0;

        foreach (var buff in m_BuffList.Values)
        {
            addHurt += buff.CountHurtHP(hurt, role, skillHA);
        }
        return hurt + addHurt;
    }

    public float CountHurtMP(float hurt, RoleAttributeBase role, StaticData.SkillHitAttribute skillHA)
    {
        float addHurt = 0;

        foreach (var buff in m_BuffList.Values)
        {
            addHurt += buff.CountHurtHP(hurt, role, skillHA);
        }

        return hurt;
    }

	//---------------------------------------------------------------------------------------------------------
	//^buff 冷却时间方法
    public bool SetBuffCDTime(int buffID, float time)
    {

        return false;
    }

    public bool AddBuffCDTime(int buffID, float time)
    {
      
        return false;
    }

    public bool DecBuffCDTime(int buffID, float time)
    {
      
        return false;
    }
}
