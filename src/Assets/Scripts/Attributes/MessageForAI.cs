/*
 * Keeps a running score for each response strategy. Whenever SetMessage changes a score, the
 * highest positive score becomes the current decision and is handed to ExecutiveDecisions. The
 * trigger callbacks sort roles entering or leaving range into friend and enemy lists held on the
 * sibling AIOfCharacter, by comparing each role's player camp with this role's camp. Initialize,
 * run from Start, must come before SetMessage so that the score table is filled and the component
 * references are found.
 */
using System.Collections.Generic;
using UnityEngine;

public class MessageForAI : MonoBehaviour {
	
	public AIRangeTrigger m_RangeCollider;
    public RoleAttributeBase role;
    AIOfCharacter m_AFC;
    CharacterOperateDriving m_COD;
    Transform m_PlayerMesh;
    /// <summary>
    /// nul is never put in the score table; it only marks that no decision has been made since
    /// Initialize.
    /// </summary>
    public enum Strategy
    {//对局势的响应策略
        fighting,//告诉自己，攻击敌人
        defense,//告诉自己有危险，警戒
        patrol,//没有事，巡逻
        supply,//补给
        rescue,//救人
        assists,//援助
        evasive,//呆着不动，避免靠近
        follow,//附庸，用于AI的主人
        nul,
    }
    //自己的方向
    public PlayerInPut.DirectionInput OldDirection;
    public PlayerInPut.DirectionInput CurrentDirection;

		
	private Dictionary<Strategy, int> MessageOfEnvironment = new Dictionary<Strategy, int>();
	/// <summary>
	/// Holds GameObjects rebuilt by GetEnemyInCollider, kept apart from the RoleAttributeBase list
	/// on AIOfCharacter.
	/// </summary>
	private List<GameObject> EnemyInCollider = new List<GameObject>();
    private List<GameObject> FriendInCollider = new List<GameObject>();
    private List<GameObject> Supplies = new List<GameObject>();
    private List<Transform> NavigationPoint = new List<Transform>();
    public Strategy CurrentDecision = Strategy.patrol;
		
	/// <summary>
	/// Refills and returns the same list object on every call, so a list a caller holds is
	/// overwritten by the next call. The list stays empty without an AIOfCharacter, and entries
	/// that are null or destroyed are skipped.
	/// </summary>
	public List<GameObject> GetEnemyInCollider(){
		EnemyInCollider.Clear();
		if (m_AFC && m_AFC.EnemyInCollider != null)
		{
			foreach (var enemy in m_AFC.EnemyInCollider)
			{
				if (enemy) EnemyInCollider.Add(enemy.gameObject);
			}
		}
		return EnemyInCollider;
	}
	
	void OnEnable(){
		m_RangeCollider.enabled = true;//打开胶囊
	}
	void OnDisable(){
		m_RangeCollider.enabled = false;//关闭胶囊
	}

    public void Initialize()
    {
        if (!role)
        {
            role = this.transform.root.GetComponent<RoleAttributeBase>();
        }
        m_AFC = GetComponent<AIOfCharacter>();
        m_COD = GetComponent<CharacterOperateDriving>();
        m_PlayerMesh = transform.FindChild("PlayerMesh");
        // Clearing first lets Initialize run again, since Dictionary.Add throws on a key that is
        // already present.
        MessageOfEnvironment.Clear();
        MessageOfEnvironment.Add(Strategy.assists, 0);
        MessageOfEnvironment.Add(Strategy.defense, 0);
        MessageOfEnvironment.Add(Strategy.evasive, 0);
        MessageOfEnvironment.Add(Strategy.fighting, 0);
        MessageOfEnvironment.Add(Strategy.follow, 0);
        // Patrol starts at 9, so another strategy only wins once its accumulated score is above 9,
        // for example fighting raised to 10.
        MessageOfEnvironment.Add(Strategy.patrol, 9);
        MessageOfEnvironment.Add(Strategy.rescue, 0);
        MessageOfEnvironment.Add(Strategy.supply, 0);
        EnemyInCollider.Clear();
        FriendInCollider.Clear();
        CurrentDecision = Strategy.nul;
    }
	
	// Use this for initialization
	void Start () {
        Initialize();
    }
	
	public void SetMessage(Strategy st, int addvalue){
		
		// Keys not seeded in Initialize, such as nul, are ignored, but the decision is still
		// re-evaluated.
		if(MessageOfEnvironment.ContainsKey(st)){
			MessageOfEnvironment[st] += addvalue;
		}
		DecisionMaking();
	}
    //决策制定，选择最大分值的策略
	private void DecisionMaking(){
		Strategy tmp = CurrentDecision;
		// Starting at 0 means only positive scores can win, and if every score is 0 or less the
		// current decision stays. A later key must have a strictly higher score to win, so a tie
		// keeps the entry enumerated first.
		int tmp2 = 0;
        foreach (KeyValuePair<Strategy, int> cd in MessageOfEnvironment)
        {
			if(cd.Value > tmp2){
				tmp2 = cd.Value;
				tmp = cd.Key;
			}
		}
		if(tmp != CurrentDecision){
			CurrentDecision = tmp;//做出决定
		}

        ExecutiveDecisions();
	}
    //命令执行
 private void ExecutiveDecisions()
 {
        switch (CurrentDecision)
        {
            case Strategy.patrol://没有事，巡逻

                break;
            case Strategy.assists://援助
                break;
            case Strategy.defense://告诉自己有危险，警戒
                break;
            case Strategy.evasive://呆着不动，避免靠近
                break;
            case Strategy.fighting://告诉自己，攻击敌人
                break;
            case Strategy.follow://附庸，用于AI的主人
                break;
            case Strategy.rescue://救人
                break;
            case Strategy.supply://补给
                break;
                

        }
 }
    #region //Trigger回调
	//战斗范围内
	public void DoTriggerEnter(Collider other)
    {
        // Ignore the range trigger touching this object's own collider.
        if (other.gameObject == gameObject)
        {
            //你
            return;
        }
		
		//讨伐对象队列
		RoleAttributeBase tmp = other.GetComponent<RoleAttributeBase>();
		// A role in the same camp goes to the friend list and any other camp to the enemy list;
		// the Contains checks stop a role from being listed twice on repeated enters.
		if(tmp && role)//队伍、玩家 不为空
		{
            if (tmp.m_Player != null && role.m_Player != null)
            {
                if (tmp.m_Player.m_Camp == role.m_Player.m_Camp)
                {
                    if (!m_AFC.FriendInCollider.Contains(other.gameObject.GetComponent<RoleAttributeBase>()))
                    {
                        m_AFC.FriendInCollider.Add(other.gameObject.GetComponent<RoleAttributeBase>());
                    }
                }
                else
                {
                    if (!m_AFC.EnemyInCollider.Contains(other.gameObject.GetComponent<RoleAttributeBase>()))
                        m_AFC.EnemyInCollider.Add(other.gameObject.GetComponent<RoleAttributeBase>());
                }
            }
            UpdateColliderMessage();
		}
	}
	
	
	public void DoTriggerExit(Collider other)
    {
		// Removes the role from the enemy list if it is there, otherwise from the friend list, and
		// updates only when something was removed.
		if(!m_AFC || m_AFC.EnemyInCollider == null){
			return;
		}
		
		//讨伐对象队列
        if (m_AFC.EnemyInCollider.Contains(other.gameObject.GetComponent<RoleAttributeBase>()))
        {
            m_AFC.EnemyInCollider.Remove(other.gameObject.GetComponent<RoleAttributeBase>());
            UpdateColliderMessage();
		}
        else if (m_AFC.FriendInCollider.Contains(other.gameObject.GetComponent<RoleAttributeBase>()))
        {
            m_AFC.FriendInCollider.Remove(other.gameObject.GetComponent<RoleAttributeBase>());
            UpdateColliderMessage();
		}
	}
	
    //从列表中移除角色
	public void DestoryPlaerFromList(GameObject other)
    {
		
		// Same removal as DoTriggerExit but taken from a GameObject, so a role can be dropped
		// without an exit event.
		if(!m_AFC || m_AFC.EnemyInCollider == null){
			return;
		}
		
		//讨伐对象队列
        if (m_AFC.EnemyInCollider.Contains(other.gameObject.GetComponent<RoleAttributeBase>()))
        {
            m_AFC.EnemyInCollider.Remove(other.gameObject.GetComponent<RoleAttributeBase>());
            UpdateColliderMessage();
		}
        else if (m_AFC.FriendInCollider.Contains(other.gameObject.GetComponent<RoleAttributeBase>()))
        {
            m_AFC.FriendInCollider.Remove(other.gameObject.GetComponent<RoleAttributeBase>());
            UpdateColliderMessage();
		}
	}
    #endregion
	void UpdateColliderMessage(){
	}
}
