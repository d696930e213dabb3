/*
 * Runs a monster's behaviour as a small state machine over MonsterAction. Start finds the
 * components and the group's attackable roles, then one second later InitOK enables Update. Update
 * acts only when m_MonsterAction changes: MoveTo walks the path and may start the CheckAround
 * scan, Attack starts CheckAttack, and DoFunny starts CheckDoFunny. The coroutines change state by
 * writing m_MonsterAction, and Update sees the change on a later frame. Threat lists on the
 * monster and on each role link the two sides.
 */
using UnityEngine;
using System.Collections;

public enum MonsterAction
{
    MA_NULL = 0,
    MA_MoveTo,
    MA_Attack,
    MA_DoFunny,
}
public class Brain : MonoBehaviour
{
    public Transform m_TargetPosition = null;
    LinkedPointPathComponent m_PointPath;
    LinkedPointPathComponent.PathType m_PathType = LinkedPointPathComponent.PathType.PT_Straight;
    MonsterAction m_MonsterAction;
	/// <summary>
	/// Holds the last state Update acted on, so a state's work is started once per change rather
	/// than every frame.
	/// </summary>
	MonsterAction m_MonsterActionOld = MonsterAction.MA_Attack;
    public bool m_NeedCheckAround;
    public float m_ViewRange = 8.0f;
    public float m_YViewRange = 2.0f;            //在高度方向上监视怪物的范围
    /// <summary>
    /// Roles already threatened by this many entries or more are skipped when choosing new targets.
    /// </summary>
    public int m_DoNotAttackTargetMaxNum = 3 ;
    RoleAttributeBase[] m_ObjCanAttackList;
    public MonsterAttribute m_MonsterAttribute = null;
    public RoleSkillControl m_SkillControl = null;
    RoleAttributeBase m_AttackTarget;
    Locomotion_Point m_Locomotion;
    bool m_InitOK = false;
    /// <summary>
    /// Set while the CheckAround loop runs, so a second scan coroutine is not started over it.
    /// </summary>
    bool m_CheckingAround = false;

    public float m_DoFunnyTime = 6;

	// Use this for initialization
	void Start () 
	{
		if( null == m_MonsterAttribute )//这个是为了兼容之前的代码
			m_MonsterAttribute = GetComponent<MonsterAttribute>();
		if( null == m_Locomotion )
			m_Locomotion = GetComponent<Locomotion_Point>();
        if (null == m_SkillControl)
            m_SkillControl = GetComponent<RoleSkillControl>();

		// Old and current differ on purpose, so the first Update after InitOK enters the MoveTo
		// branch.
		m_MonsterActionOld = MonsterAction.MA_Attack;
        m_MonsterAction = MonsterAction.MA_MoveTo;
		
        // The group's roles are read once here, and all the coroutines scan this same array.
        m_ObjCanAttackList = SpawnPlayerInGroup.Instance.GetRoleAttributesInGroup(m_MonsterAttribute.m_Player.m_GroupID);
        // Until InitOK runs, Update returns at once, so no movement or attack starts in the first
        // second.
        Invoke("InitOK", 1);//wait for 1s

    }

    void InitOK()
    {
        m_InitOK = true;
        //don`t check around
        if(!m_NeedCheckAround)
        {
            // The skill-range loop only runs when the monster is not set to scan for threats.
            StartCoroutine(CheckRushHomeAndAttack());
        }
    }
	public void SetTarget(Transform trans, LinkedPointPathComponent pointPath)
    {
        m_TargetPosition = trans;
        m_PointPath = pointPath;
		// Resetting both fields makes the next Update issue MoveTo again, even if the monster was
		// already moving.
		m_MonsterActionOld = MonsterAction.MA_Attack;
        m_MonsterAction = MonsterAction.MA_MoveTo;
		
    }
	
	// Update is called once per frame
	void Update () 
	{
        if(!m_InitOK)
        {
            return;
        }
        //如果这个monster被杀死了，那么设置为无效
        if(m_MonsterAttribute.IsDead())
        {
            return;
        }

		if(m_MonsterActionOld != m_MonsterAction)
		{
			
			m_MonsterActionOld = m_MonsterAction;
			switch (m_MonsterAction)
			{
			case MonsterAction.MA_MoveTo:

                // Without a path, MoveTo changes nothing, and the monster stays until the state
                // changes again.
                if (m_PointPath != null )
				{
                    if (!m_CheckingAround)
                    {
                        StartCoroutine(CheckAround());
                    }

                    Vector3 Points = m_PointPath.GetEndPoint();
                    // A target transform, when set, overrides the path's end point as the
                    // destination.
                    if (m_TargetPosition)
                    {
                        Points = m_TargetPosition.position;
                    }

                    m_Locomotion.MoveTo(Points, m_PointPath, m_PathType);
                }
                
                break;
			case MonsterAction.MA_Attack:
                StartCoroutine(CheckAttack());
                break;
            case MonsterAction.MA_DoFunny:
                StartCoroutine(CheckDoFunny());
                break;
            default:
                break;
			}
		}
	}

	 public void OnArrived()
	 {
	 }

     IEnumerator CheckAround()
     {
         if (!m_CheckingAround)
         {

             // The loop stops when scanning is turned off, when the state leaves MoveTo, or when
             // the monster dies.
             while (m_NeedCheckAround && m_MonsterAction == MonsterAction.MA_MoveTo && !m_MonsterAttribute.IsDead())
             {
                 m_CheckingAround = true;
                 foreach (RoleAttributeBase ra in m_ObjCanAttackList)
                 {
                     if (ra == null)//not a good idear of this
                         continue;
                     // With the default max of 3, a role that already has 3 threats is ignored.
                     if (ra.m_BeThreatList.GetThreatNum() < m_DoNotAttackTargetMaxNum)
                     {

                         float yDis = ra.transform.position.y - transform.position.y;
                         // A role is seen only inside a vertical band and then within the 3D view
                         // range. With defaults, a yDis of 2.5 is rejected, and so is a distance
                         // of 9 at the same height.
                         if (yDis > m_YViewRange || yDis < -m_YViewRange)
                         {
                             continue;
                         }

                         if (Vector3.Distance(ra.transform.position, transform.position) > m_ViewRange)
                         {
                             continue;
                         }

                         // The threat is registered on both sides, so the role counts this monster
                         // and this monster can pick the role.
                         ra.m_BeThreatList.AddThreat(m_MonsterAttribute, 1);
                         m_MonsterAttribute.m_ThreatList.AddThreat(ra, 1);

                     }

                 }

                 ThreatInfo threatInfo = m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo();
                 // Once any threat is at the head, the state becomes Attack and the loop ends
                 // without waiting. Otherwise it rescans after 1 second.
                 if (threatInfo != null)
                 {
                     m_MonsterAction = MonsterAction.MA_Attack;
                 }
                 else
                 {
                     yield return new WaitForSeconds(1);
                 }
             }

             m_CheckingAround = false;
         }
     }

     IEnumerator CheckRushHomeAndAttack()
     {
         //if the monster has skill check the range of the skill and rush to home or attack this role
         if (IsHasSkills())
         {
             // Every 4 seconds, the first role in the list that some skill can reach is fired at,
             // until the state leaves MoveTo.
             while (m_MonsterAction == MonsterAction.MA_MoveTo)
             {
                 yield return new WaitForSeconds(4);
                 RS_SkillBase skill = null;
                 RoleAttributeBase target = null;
                 foreach (RoleAttributeBase role in m_ObjCanAttackList)
                 {//check every role and attack the role have the skill that the role in the best skill range
                     skill = GetAttackSkill(role);
                     if (skill != null)
                     {                         
                         target = role;
                         break;
                     }
                 }

                 if (target != null && skill != null)
                 {
                     skill.FireDown(target);
                 }
             }
         }
     }

     IEnumerator CheckAttack()
     {
         while (m_MonsterAction == MonsterAction.MA_Attack && !m_MonsterAttribute.IsDead())
         {

             ThreatInfo threatInfo = m_MonsterAttribute.m_ThreatList.GetHeadThreatInfo();
             // With no threat left, the monster drops its target and returns to MoveTo, which
             // sends it back along its path.
             if (threatInfo == null)
             {
                 //设置为跑回出生点
                 m_AttackTarget = null;
                 m_MonsterAction = MonsterAction.MA_MoveTo;
             }
             else
             {
                 // A threat farther than twice the view range (16 units by default) is reduced on
                 // both sides instead of attacked.
                 if (Vector3.Distance(threatInfo.m_Position, transform.position) > m_ViewRange * 2)
                 {
                     //if the target was too long away from this point like twice aonvatationdistance ignore it
                     m_MonsterAttribute.m_ThreatList.DecThreat(threatInfo.m_RoleAttribute, -1);
                     threatInfo.m_RoleAttribute.m_BeThreatList.DecThreat(m_MonsterAttribute, -1);

                 }
                 else
                 {
                     // FollowTarget is called only when the head threat changes, not on every
                     // tick.
                     if (m_AttackTarget != threatInfo.m_RoleAttribute)
                     {
                         m_AttackTarget = threatInfo.m_RoleAttribute;
                         m_Locomotion.FollowTarget(m_AttackTarget);
                     }

                     RS_SkillBase skill = GetAttackSkill(m_AttackTarget);
                     if (skill != null)
                     {
                         skill.FireDown();
                     }
                 }

                 // Each check runs every 0.5 seconds while in Attack.
                 yield return new WaitForSeconds(0.5f);
             }
         }

     }

     /// <summary>
     /// Returns true only for a non-null, non-empty skill array.
     /// </summary>
     bool IsHasSkills()
     {
         RS_SkillBase[] skills = m_SkillControl.GetSkills();
         if (skills == null)
         {
             return false;
         }

         if (skills.Length > 0)
             return true;
         return false;
     }

     /// <summary>
     /// Chooses a skill by the current distance to the role, and returns null for a null role.
     /// </summary>
     RS_SkillBase GetAttackSkill(RoleAttributeBase role)
     {//get the skill can be used or null
         if (role == null)
             return null;
         float vest = Vector3.Distance(role.transform.position, transform.position);

         RS_SkillBase[] skills = m_SkillControl.GetSkills();

         return m_SkillControl.GetAnCanUseSkill(vest);
     }

     IEnumerator CheckDoFunny()
     {
         // After m_DoFunnyTime seconds (6 by default), the state goes back to MoveTo, and Update
         // restarts the movement.
         while(m_MonsterAction == MonsterAction.MA_DoFunny && !m_MonsterAttribute.IsDead())
         {
             yield return new WaitForSeconds(m_DoFunnyTime);
             m_MonsterAction = MonsterAction.MA_MoveTo;
         }
     }
}
