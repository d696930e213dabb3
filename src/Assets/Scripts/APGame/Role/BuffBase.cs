/*
 * Runs a timed status effect on a role. StartBuff binds the owning BuffControl, the target and the
 * creator, and records the duration. It then lets the content objects in m_BuffContentList apply
 * their effects and spawns visual effects and animations. Damage queries add up what each content
 * object contributes. Removal goes through ControlDelBuff, which asks BuffControl to delete this
 * buff by m_BuffID; DelBuff then undoes the contents, destroys the spawned effects, ends the
 * animations and destroys the buff's own GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

//怪物Buff基类
//所有的Buff都应该包含当前的角色架构
public class BuffBase : MonoBehaviour 
{
	#region Buff Values

	//应用这个buff的角色
    public RoleAttributeBase m_RoleAttribute;
    /// <summary>
    /// Role that applied the buff; every ResetBuff call replaces it.
    /// </summary>
    public RoleAttributeBase m_RoleCreater;
    /// <summary>
    /// Set in StartBuff; without it ControlDelBuff does nothing, so an expiring timer cannot remove
    /// the buff.
    /// </summary>
    protected BuffControl m_BuffControl = null;

    //--------------------------------------------Effect---------------------------//
    public GameObject m_StartEffect = null;
    public GameObject m_FollowEffect = null;
    public GameObject m_EndEffect = null;

    /// <summary>
    /// StartBuff spawns the start and follow instances, and DelBuff destroys them.
    /// </summary>
    protected GameObject m_StartEffectIns = null;
    protected GameObject m_FollowEffectIns = null;
    protected GameObject m_EndEffectIns = null;


    /// <summary>
    /// When this is set, the start effect spawns at this object's position and is not parented, so
    /// it stays where it spawned instead of following the buff.
    /// </summary>
    public GameObject m_StartEffectPoint = null;        //替代 StartEffect 的boneObject
    public StaticData.TransPart transPart = StaticData.TransPart.TP_FEET;
    //-------------------------------------------------------------------------------//

    protected float m_ReagentBuff;                                  //药物Buff   药物Buff的是一样的
    /// <summary>
    /// InitBuffContent fills this from infos[0] only when at least two infos are passed; otherwise
    /// it keeps its previous value.
    /// </summary>
    public float m_buffHurtAdd        = 0;                                  //无差别的伤害  默认为0， 配置参数 fa4  需要使用2个double来保持数据的结果那么如果避免高低位截断呢
    public float m_buffHp_MpAdd       = 0;                                 ////无差别的Hp_Mp加成  默认为0  配置参数 fa5

    public StaticData.BuffIDs m_BuffID = StaticData.BuffIDs.BI_Null;

    public Actions m_StartAni  = Actions.nul;
    public Actions m_FollowAni = Actions.nul;
    public Actions m_EndAni    = Actions.nul;


    public StaticData.BuffEffectKind m_BuffEffectKind = StaticData.BuffEffectKind.BK_Null;


    //CD时间
    public float m_BuffCDTimeBase;                 //需要收集人物自身的技能CD系数,是一个百分比
    /// <summary>
    /// Current duration in seconds, returned by GetBuffCDTime; if it is zero or less, ResetBuff
    /// schedules no timed removal.
    /// </summary>
    public float m_BuffCDTime;

    /// <summary>
    /// StartBuff starts these effect parts and DelBuff ends and clears them; the base
    /// InitBuffContent adds nothing to this list.
    /// </summary>
    protected List<BuffContent_Base> m_BuffContentList = new List<BuffContent_Base>();

    #endregion

    #region Buff Function

	
    //开始的时候会调用这个函数
    public virtual void StartBuff(BuffControl buffControl, RoleAttributeBase roleAttrib, RoleAttributeBase creater, float cdTime, params object[] infos)
    {
		// Stored first so that any removal scheduled below can reach the controller.
		m_BuffControl = buffControl;
		
        m_RoleAttribute = roleAttrib;
        // A missing role is only logged: contents and effects below still start, and the method
        // returns before the animation steps.
        if (m_RoleAttribute == null)
		{
			Debug.LogError("No RoleAttribute Class Instance!");
		}
        m_RoleCreater = creater;

        // In stand-alone mode the buff removes itself after cdTime seconds, and a cdTime of zero
        // or less schedules nothing. Otherwise the duration is only recorded, nothing is scheduled
        // here, and a negative cdTime only logs a warning.
        if (ConfigSingle.stand_alone)              //单机方便测试需要id小于0
        {
            if (cdTime > 0)
            {
                m_BuffCDTime = m_BuffCDTimeBase = cdTime;
                Invoke("ControlDelBuff", cdTime);
            }
        }
        else
        {
            if (cdTime >= 0)
            {
                m_BuffCDTime = m_BuffCDTimeBase = cdTime;

            }
            else
            {
                Debug.LogWarning("Plaese check the real buffTime !");
            }
        }

        // Contents must exist before the loop below starts them, so they are initialised first.
        InitBuffContent(infos);

        foreach (BuffContent_Base buffContent in m_BuffContentList)
        {
            buffContent.DoBuffStart();
        }


        // Without a start point the effect is parented to the buff and moves with it.
        if (m_StartEffect)
        {
            if (m_StartEffectPoint)
            {
                m_StartEffectIns = Spawner_c.Spawn(m_StartEffect, m_StartEffectPoint.transform.position, transform.rotation);
            }
            else
            {
                m_StartEffectIns = Spawner_c.Spawn(m_StartEffect, transform.position, transform.rotation);
                m_StartEffectIns.transform.parent = transform;
            }
        }


        if (m_FollowEffect)
        {
            m_FollowEffectIns = Spawner_c.Spawn(m_FollowEffect, transform.position, transform.rotation);
            m_FollowEffectIns.transform.parent = transform;
        }

		// The animations need a role, while the effects above do not.
		if (!m_RoleAttribute)
		{
			return;
		}
		
        if (m_StartAni != Actions.nul)
        {
			// The animation component is looked up on first need and cached on the role for later
			// use.
			if(!m_RoleAttribute.m_CharacterAnimation)
			{
				m_RoleAttribute.m_CharacterAnimation = m_RoleAttribute.GetComponentInChildren<CharacterAnimation>();
			}
			
			if(m_RoleAttribute.m_CharacterAnimation)
			{
				m_RoleAttribute.m_CharacterAnimation.PlaySkillAniStart(m_StartAni, 1);
			}
        }


        if (m_FollowAni != Actions.nul)
        {			
			if(!m_RoleAttribute.m_CharacterAnimation)
			{
				m_RoleAttribute.m_CharacterAnimation = m_RoleAttribute.GetComponentInChildren<CharacterAnimation>();
			}
			
            // The follow animation is skipped for monsters; the start animation has no such check.
            if (m_RoleAttribute.m_ObjAttributeType != ObjAttributeType.OAT_Monster && m_RoleAttribute.m_CharacterAnimation)
            {
                m_RoleAttribute.m_CharacterAnimation.PlaySkillAniStart(m_FollowAni, 1);
            }
        }


    }

    /// <summary>
    /// infos[0] and infos[1] must be boxed floats, because any other boxed type makes the cast
    /// throw InvalidCastException. With fewer than two values nothing changes.
    /// </summary>
    public virtual void InitBuffContent(params object[] infos)
    {

        if (infos.Length > 1)
        {
            this.m_buffHurtAdd = (float)infos[0];
            this.m_buffHp_MpAdd = (float)infos[1];                                 ////无差别的Hp_Mp加成  默认为0  配置参数 fa5
        }
    }

    //计算结果是伤害的受伤血量
    //1. 回血效果导致伤害为负数是可能的
    public virtual float CountHurtHP(float hurt, RoleAttributeBase role, StaticData.SkillHitAttribute skillHA)
    {
        // Adds up each content's share, so an empty list gives 0; this base version does not use
        // role or skillHA.
        float ret = 0;
        foreach (BuffContent_Base buffContent in m_BuffContentList)
        {
            ret += buffContent.CountHurtHP(hurt);
        }
        return ret;
    }
	
	//计算结果是伤害的受伤蓝量
    //1. 回血效果导致伤害为负数是可能的
    public virtual float CountHurtMP(float hurt, RoleAttributeBase role, StaticData.SkillHitAttribute skillHA)
    {
        float ret = 0;
        foreach (BuffContent_Base buffContent in m_BuffContentList)
        {
            ret += buffContent.CountHurtMP(hurt);
        }
        return ret;
    }

    //重置这个BUFF
    //1. 重置的CD时间 
    //2. 重置的effect开始时间
    //3. 重置内部的效果对象
    public virtual void ResetBuff(float cdTime , RoleAttributeBase creater)
    {
        m_RoleCreater = creater;

        // Contents reset their counts before the removal timer is rescheduled.
        foreach (BuffContent_Base buffContent in m_BuffContentList)
        {
            buffContent.ResetCount();
        }

        //reset the time of buff
        CancelInvoke("ControlDelBuff");


        // A buff that already has a duration keeps it, so cdTime is ignored: with m_BuffCDTime 5,
        // ResetBuff(8, c) restarts a 5-second timer.
        if (m_BuffCDTime <= 0 && cdTime > 0)           //重置的时候，buffCD时间从没有设置为开始，也就是持续的，重置改变
        {
            m_BuffCDTime = cdTime;
        }


        // Any pending removal was cancelled above, so a non-positive duration leaves the buff with
        // no timed removal.
        if (GetBuffCDTime() > 0)
        {
            Invoke("ControlDelBuff", m_BuffCDTime);
        }

    }
	
	public void ControlDelBuff()
	{
		// Removal goes through BuffControl by ID rather than destroying this object directly; with
		// no controller the call is ignored.
		if(m_BuffControl)
		{
			m_BuffControl.DelBuff(m_BuffID);
		}
	}

    public virtual void InvokeControlDelBuff()
    {
        CancelInvoke("ControlDelBuff");
        // Any earlier scheduled removal is cancelled and replaced by one 0.03 s later, so the
        // removal runs after the current call rather than inside it.
        Invoke("ControlDelBuff", 0.03f);
    }

    public virtual void DelBuff()
    {
       // Each content ends before the list is cleared, so a second DelBuff finds nothing left to
       // revert.
       lock (m_BuffContentList)
       {
           foreach (BuffContent_Base buffContent in m_BuffContentList)
           {
               buffContent.DoBuffEnd();
           }
           m_BuffContentList.Clear();
       }


       if (m_StartEffectIns)
       {
           Spawner_c.Destroy(ref m_StartEffectIns);
       }
       if (m_FollowEffectIns)
       {
           Spawner_c.Destroy(ref m_FollowEffectIns);
       }
       // Unlike the start and follow effects, the end effect is not attached to the buff here, so
       // destroying the buff object below does not take it along.
       if (m_EndEffect)
       {
           Spawner_c.Spawn(m_EndEffect, transform.position, transform.rotation);
       }

       if (m_StartAni != Actions.nul)
       {
			if(!m_RoleAttribute.m_CharacterAnimation)
			{
				m_RoleAttribute.m_CharacterAnimation = m_RoleAttribute.GetComponentInChildren<CharacterAnimation>();
			}	
           if (m_RoleAttribute.m_ObjAttributeType != ObjAttributeType.OAT_Monster && m_RoleAttribute.m_CharacterAnimation)
           {
               m_RoleAttribute.m_CharacterAnimation.PlaySkillAniEnd(Actions.end);
           }
       }

       if (m_FollowAni != Actions.nul)
       {
			if(!m_RoleAttribute.m_CharacterAnimation)
			{
				m_RoleAttribute.m_CharacterAnimation = m_RoleAttribute.GetComponentInChildren<CharacterAnimation>();
			}			
           if (m_RoleAttribute.m_ObjAttributeType != ObjAttributeType.OAT_Monster && m_RoleAttribute.m_CharacterAnimation)
           {
               // A motionless follow animation is not stopped; any other follow animation is
               // stopped before the end animation plays.
               if (m_FollowAni != Actions.motionless)
               {
                   m_RoleAttribute.m_CharacterAnimation.AnimationStop(m_FollowAni);
               }               
               m_RoleAttribute.m_CharacterAnimation.PlaySkillAniEnd(Actions.end);
           }
       }
		
        if (m_EndAni != Actions.nul)
        {
			// The end animation is queued by its enum name, to cross-fade after the clips that are
			// playing.
			if(m_RoleAttribute && m_RoleAttribute.m_CharacterAnimation)
			{
				m_RoleAttribute.m_CharacterAnimation.AnimationCrossFadeQueued(m_EndAni.ToString());
			}
        }

       // Destroying the buff's own object comes last, and a failure here is only logged.
       try
       {
           if (gameObject)
           {
               Spawner_c.Destroy(gameObject);
           }
       }
       catch
       {
           Debug.LogWarning("There is no gameObject!");
       }
    }
    
    //获得CD时间,buff持续的时间
    public virtual float GetBuffCDTime()
    {
        return m_BuffCDTime;
    }
	
	//buff黑球检查
    public virtual bool CheckBuffBlackball(StaticData.BuffIDs buffId)
	{
		// The base version never blocks a buff ID.
		return false;
	}

    #endregion
	
}
