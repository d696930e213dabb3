/*
 * Chooses and runs a character's behaviour by scoring strategies in a dictionary and taking the
 * highest positive score. OnEnable resets the scores, with patrol at 9 and the rest at 0, and
 * starts DoThink. Each thinkInterval, DoThink either makes the first decision or re-checks
 * enemies. CheckEnemy finds the nearest visible, living enemy, moves the fighting score by ±10 and
 * hands the target to AutoFighting. When the decision is first made or changes, ExecutiveDecisions
 * swaps the running coroutine; only fighting and patrol start anything. Patrol roams near a master
 * or between pathing points, and Fighting keeps a distance from the target set by combatdistance
 * and dadageRange.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class AIOfCharacter : MonoBehaviour {
    public AutoFighting m_af;
    public enum Strategy
    {
        fighting = 0,
        defense,
        patrol,
        supply,
        rescue,
        assists,
        evasive,
        follow,
        nul
    }
    public MessageForAI messageForAI;
    public RoleAttributeBase role;
    public CharacterOperateDriving locomotion;
    public float actInterval = 3;
    public float thinkInterval = 1;
    public float combatdistance = 10;//战斗距离
    /// <summary>
    /// In Fighting, the approach point sits combatdistance minus this from the target, and this is
    /// also the radius of the random sidestep.
    /// </summary>
    public float dadageRange = 5;
    /// <summary>
    /// A current target closer than this is kept by GetEnemy without searching EnemyInCollider
    /// again.
    /// </summary>
    public float abandCurTargetDis = 10f;
    public float followRange = 5;
    public Strategy CurrentDecision =Strategy.patrol;

    /// <summary>
    /// SetMode reads these three arrays by mode index; a missing entry leaves the matching field
    /// unchanged.
    /// </summary>
    public float[] actInterval_Mode;
    public float[] thinkInterval_Mode;
    public float[] combatdistance_Mode;

    /// <summary>
    /// Per-strategy scores; DecisionMaking picks the key with the largest positive value.
    /// Strategy.nul is never a key, so it only marks "not yet decided".
    /// </summary>
    private Dictionary<Strategy, int> MessageOfEnvironment = new Dictionary<Strategy, int>();

    private RoleAttributeBase curTarget;
    private Coroutine fightingRoutine;
    private Coroutine patrolRoutine;
    /// <summary>
    /// Candidate enemies for GetEnemy; entries whose object has been destroyed are removed there
    /// through DestoryPlayerFromList.
    /// </summary>
    public List<RoleAttributeBase> EnemyInCollider = new List<RoleAttributeBase>();
    public List<RoleAttributeBase> FriendInCollider = new List<RoleAttributeBase>();

    public RoleAttributeBase master2Follow;
    /// <summary>
    /// 设置主人(用于跟随)
    /// </summary>
    /// <param name="role"></param>
    /// <param name="range">跟随范围</param>
    public void SetMaster(RoleAttributeBase role, float range)
    {
        master2Follow = role;
        // A range of zero or less keeps the current followRange.
        if (range > 0)
        {
            followRange = range;
        }
    }
    public List<RoleAttributeBase> GetEnemyInCollider() {
        return EnemyInCollider;
    }
	void Awake()
	{
		// Any reference not set in the inspector is taken from the same GameObject.
		if (m_af == null){
			m_af = this.GetComponent<AutoFighting>();
		}
        if (!messageForAI)
        {
            messageForAI = this.GetComponent<MessageForAI>();
        }
        if (!role)
        {
            role = this.GetComponent<RoleAttributeBase>();
        }
        if (!locomotion)
        {
            locomotion = this.GetComponent<CharacterOperateDriving>();
        }
    }
    void OnEnable()
    {
        DoStart();
    }
    void OnDisable()
    {
        StopAllCoroutines();
    }
    void DoStart() {
        // Stopping first means re-enabling cannot leave an old DoThink, Patrol or Fighting loop
        // running next to the new one.
        StopAllCoroutines();
        Initialize();
        StartCoroutine(DoThink());
    }


    /// <summary>
    /// 组队跟随时动态改变
    /// </summary>
    /// <param name="value"></param>
    /// <param name="value2"></param>
    public void SetGuideAIInfo(float value, float value2)
    {
        actInterval = value;
        thinkInterval = value2;
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public void Initialize() {
        // Clear is required before the Adds, because Add throws on a key that is already present.
        MessageOfEnvironment.Clear();
        MessageOfEnvironment.Add(Strategy.assists, 0);
        MessageOfEnvironment.Add(Strategy.defense, 0);
        MessageOfEnvironment.Add(Strategy.evasive, 0);
        MessageOfEnvironment.Add(Strategy.fighting, 0);
        MessageOfEnvironment.Add(Strategy.follow, 0);
        // Patrol starting at 9 makes it the first decision and the baseline that fighting must
        // beat: 0+10=10 > 9.
        MessageOfEnvironment.Add(Strategy.patrol, 9);
        MessageOfEnvironment.Add(Strategy.rescue, 0);
        MessageOfEnvironment.Add(Strategy.supply, 0);
        // nul tells DoThink to run DecisionMaking and ExecutiveDecisions on its next tick.
        CurrentDecision = Strategy.nul; ;
    }

    IEnumerator DoThink() {
        while (enabled)
        {
            if (role == null || (role && role.IsDead()))
            {
                // The reset happens once per death; afterwards CurrentDecision is nul, so later
                // ticks only wait.
                if (CurrentDecision != Strategy.nul)
                {
                    Initialize();
                    curTarget = null;
                }
                yield return new WaitForSeconds(thinkInterval);
            }
            else { 
                // The wait comes first, so the first decision is made one thinkInterval after
                // enabling.
                yield return new WaitForSeconds(thinkInterval);
                if(CurrentDecision == Strategy.nul){
                    DecisionMaking();
                    ExecutiveDecisions();
                }
                else
                {
                    // CheckEnemy can change CurrentDecision through SetMessage, and only an actual
                    // change restarts the movement coroutine.
                    Strategy oldStrategy = CurrentDecision;
                    CheckEnemy();
                    if (oldStrategy != CurrentDecision)
                    {
                        ExecutiveDecisions();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Trace with patrol 9: an enemy appears while curTarget is null, fighting becomes 10 and
    /// fighting wins. The enemy is lost, fighting drops back to 0 and patrol wins again. Switching
    /// from one enemy straight to another changes no score and only retargets.
    /// </summary>
    private void CheckEnemy()
    {
        RoleAttributeBase enemy = GetEnemy(EnemyInCollider);
        if (curTarget == enemy) {
            // Covers a decision that is still fighting while no target exists, for example after a
            // target was lost without a switch being seen.
            if (enemy == null && CurrentDecision == Strategy.fighting)
            {
                SetMessage(Strategy.fighting, -10);
            }
            return;
        }
        if (curTarget == null)
        {
            SetMessage(Strategy.fighting, 10);
        }
        else if(enemy == null)
        {
            SetMessage(Strategy.fighting, -10);
        }
        curTarget = enemy;
        m_af.SetTarget(curTarget);
    }
    /// <summary>
    /// Both handles are stopped before the new coroutine starts, so only one movement loop runs.
    /// Other strategies start nothing, and an old loop ends on its own once it sees CurrentDecision
    /// changed.
    /// </summary>
    void ExecutiveDecisions()
    {
        switch (CurrentDecision)
        {
            case Strategy.assists:
                break;
            case Strategy.defense:
                break;
            case Strategy.evasive:
                break;
            case Strategy.fighting:
                if (fightingRoutine != null) StopCoroutine(fightingRoutine);
                if (patrolRoutine != null) StopCoroutine(patrolRoutine);
                fightingRoutine = StartCoroutine(Fighting());
                break;
            case Strategy.follow:
                break;
            case Strategy.patrol:
                if (patrolRoutine != null) StopCoroutine(patrolRoutine);
                if (fightingRoutine != null) StopCoroutine(fightingRoutine);
                patrolRoutine = StartCoroutine(Patrol());
                break;
            case Strategy.rescue:                
                break;
            case Strategy.supply:
                break;
            default:
                break;
        }
    }


    IEnumerator Patrol() {
        // With a master, the loop polls every 0.5 s while the mover still has distance left, for
        // up to 4 s (8 polls), then waits actInterval and picks a new spot.
        if (master2Follow != null)
        {
            float tick = 0;
            while (CurrentDecision == Strategy.patrol)
            {
                if (locomotion.GetRemainingDistance() != 0 && tick < 4)
                {
                    yield return new WaitForSeconds(0.5f);
                    tick += 0.5f;
                }
                else
                {
                    tick = 0;
                    yield return new WaitForSeconds(actInterval);
                    Vector2 v2 = UnityEngine.Random.insideUnitCircle * followRange;
                    Vector3 targetPos = master2Follow.transform.position;
                    // Within followRange of the master there is an 80% chance to stay put for 0.5
                    // s. Otherwise the destination is the master's position plus a random XZ
                    // offset of up to followRange.
                    if (Vector3.Distance(targetPos, transform.position) < followRange && UnityEngine.Random.value < 0.8f)
                    {
                        yield return new WaitForSeconds(0.5f);
                    }
                    else
                    {
                        targetPos += new Vector3(v2.x, 0, v2.y);
                        // -1 is passed where Fighting passes the target's objid.
                        locomotion.SetDestination(-1, targetPos);
                    }

                }
            }
        }
        else { 
            int index = 0;
            // With no pathing points, the coroutine ends at once and the character stands still.
            if (PathingPoint.Points.points.Count > 0)
            {
                while (CurrentDecision == Strategy.patrol)
                {
                    if (locomotion.GetRemainingDistance() != 0)
                    {
                        yield return new WaitForSeconds(1);
                    }
                    else
                    {
                        // Picks a random pathing point and offsets it by up to 1 unit on the XZ
                        // plane, so repeated visits do not stack on one spot.
                        index = UnityEngine.Random.Range(0, PathingPoint.Points.points.Count);
                        Vector2 v2 = UnityEngine.Random.insideUnitCircle * 1;
                        Vector3 targetPos = PathingPoint.Points.points[index].transform.position;
                        targetPos += new Vector3(v2.x, 0, v2.y);
                        locomotion.SetDestination(-1, targetPos);
                        yield return new WaitForSeconds(actInterval);
                    }
                }
            }
        }
    }
    public void Assists() {
    }
    public void Defense() { 
    }
    public void Evasive() {
    }
    /// <summary>
    /// 设置地图模式
    /// </summary>
    /// <param name="mode"></param>
    public void SetMode(int mode)
    {
        if (actInterval_Mode.Length > mode) {
            actInterval = actInterval_Mode[mode];
        }
        if (thinkInterval_Mode.Length > mode) {
            thinkInterval = thinkInterval_Mode[mode];
        }
        if (combatdistance_Mode.Length > mode) {
            combatdistance = combatdistance_Mode[mode];
        }
    }



    /// <summary>
    /// Line of sight runs from the body guide point (assistTrans[2] when present, else the
    /// transform) to the target's matching point. It fails if the ray hits either scene layer
    /// before covering the full distance.
    /// </summary>
    public bool CanSeeTarget(RoleAttributeBase role)
    {
        if (!role)
        {
            return false;
        }
        Transform tran = this.role.transform;
        Transform ctran = role.transform;
        if (this.role.assistTrans.Length > 2)
        {
            tran = this.role.assistTrans[2];//角色的身体引导点
        }
        if (role.assistTrans.Length>2)
        {
            ctran = role.assistTrans[2];
        }
      
        RaycastHit MRayHit=new RaycastHit();
        // The two layers differ, so adding their bits gives the same mask as OR-ing them.
        int layer = (1 << LayerMask.NameToLayer("Sceneobject")) + (1 << LayerMask.NameToLayer("SceneobjectTerrain"));
        if (Physics.Raycast(tran.position, ctran.position - tran.position, out MRayHit, Vector3.Distance(ctran.position, tran.position), layer))
        { //获取射线和地形的碰撞点    	
            return false;
        }
        else
        {
            return true;
        }
    }

    #region 作战控制
    /// <summary>
    /// A visible, living curTarget nearer than abandCurTargetDis is returned at once. A farther one
    /// is only a fallback that any visible, living candidate nearer than 100 units replaces,
    /// choosing the closest. Example: curTarget at 12 with the default 10, candidate at 8, returns
    /// the candidate.
    /// </summary>
    public RoleAttributeBase GetEnemy(List<RoleAttributeBase> targets)
    {   
        RoleAttributeBase tmpTarget = null;
        if (curTarget != null && CanSeeTarget(curTarget) && curTarget.IsAlive())
        {//当前目标存在且可以看到
            if ((curTarget.transform.position - transform.position).magnitude < abandCurTargetDis)
            {
                return curTarget;
            }
            tmpTarget = curTarget;
        }
        if (targets.Count > 0)
        {//否则遍历,找到距离最短的目标
            // Starting at 100 means candidates 100 units or more away are never picked from the
            // list.
            float dis = 100;
            // Destroyed entries fail Unity's bool check and are removed after the loop, because
            // removing from the list during foreach would break the enumeration.
            List<RoleAttributeBase> destory = new List<RoleAttributeBase>();
            foreach (var item in targets)
            {
                if (item)
                {
                    if (item.IsAlive() && CanSeeTarget(item))
                    {
                        float nowDis = (item.transform.position - transform.position).magnitude;
                        if (nowDis < dis)
                        {
                            dis = nowDis;
                            tmpTarget = item;
                        }
                    }
                }
                else
                {
                    destory.Add(item);
                }
            }
            if (destory.Count > 0) {
                foreach (RoleAttributeBase r in destory) {
                    DestoryPlayerFromList(r);
                }
            }
        }
        return tmpTarget;
    }
    /// <summary>
    /// targetPos is the last chosen stand point, not the current position, and each step measures
    /// the target's distance to that point.
    /// </summary>
    IEnumerator Fighting() {  
        m_af.SetTarget(curTarget);
        m_af.AttackTarget();     
        Vector3 curDestination = transform.position;
        Vector3 targetPos = transform.position;
        Vector3 oldTargetPos = targetPos;
        int backTime = 0;
        while (CurrentDecision == Strategy.fighting && curTarget != null) 
        {
            //如果距离大于战斗距离

            if (Vector3.Distance(curTarget.transform.position, targetPos) > combatdistance)
            {
                // With defaults 10 and 5, the point lies 5 units from the target on the line
                // toward this character.
                targetPos = curTarget.transform.position - (curTarget.transform.position - transform.position).normalized * (combatdistance - dadageRange);
            }
            else if (Vector3.Distance(curTarget.transform.position, targetPos) < combatdistance / 3)
            {//相差距离过小 
                // Too close (under combatdistance/3, about 3.3 with defaults): four times the
                // stand point goes back to the near side, and on the fifth, when backTime is 4, it
                // flips to the far side of the target and the count restarts.
                if (backTime > 3)
                {
                    backTime = 0;
                    targetPos = curTarget.transform.position + (curTarget.transform.position - transform.position).normalized * (combatdistance - dadageRange);
                }
                else
                {
                    backTime++;
                    targetPos = curTarget.transform.position - (curTarget.transform.position - transform.position).normalized * (combatdistance - dadageRange);

                }
            }
            else
            {
                // In the comfortable band, 60% of steps just wait 1 s; the rest nudge the point by
                // up to dadageRange.
                if (UnityEngine.Random.value > 0.4f)
                {
                    yield return new WaitForSeconds(1);
                    continue;
                }
                Vector2 v2 = UnityEngine.Random.insideUnitCircle * dadageRange;
                targetPos += new Vector3(v2.x, 0, v2.y);
            }

            //设置目标点
            if (oldTargetPos != targetPos)
            {
                oldTargetPos = targetPos;
                locomotion.SetDestination(curTarget.m_Player.objid, targetPos);
            }
            // Waits for the estimated travel time plus actInterval, using speed 3 when the current
            // speed is 0. Example: 6 units at speed 3 with actInterval 3 waits 5 s.
            yield return new WaitForSeconds((targetPos - base.transform.position).magnitude / (locomotion.GetCurMoveSpd() == 0 ? 3 : locomotion.GetCurMoveSpd()) + actInterval);
        }
    }
    #endregion
    /// <summary>
    /// An unknown strategy changes no score, but the decision is still re-evaluated.
    /// </summary>
    public void SetMessage(Strategy st, int addvalue)
    {
        if (MessageOfEnvironment.ContainsKey(st))
        {
            MessageOfEnvironment[st] += addvalue;
        }
        DecisionMaking();
    }
    /// <summary>
    /// A strictly greater value is needed to win, so on a tie the first key enumerated stays. If
    /// every score is 0 or below, CurrentDecision is kept.
    /// </summary>
    private void DecisionMaking()
    {
        Strategy decision = CurrentDecision;
        int dic = 0;
        foreach (KeyValuePair<Strategy, int> kvp in MessageOfEnvironment)
        {
            if (kvp.Value > dic)
            {
                dic = kvp.Value;
                decision = kvp.Key;
            }
        }
        if (decision != CurrentDecision)
        {
            CurrentDecision = decision;
        }
    }

    public void Follow() {
    }



    public void Rescue() { 
    }
    public void Supply() { 
    }




    /// <summary>
    /// A role is removed from the enemy list if it is there; the friend list is checked only
    /// otherwise.
    /// </summary>
    public void DestoryPlayerFromList(RoleAttributeBase go)
    {
        if (EnemyInCollider.Contains(go)) {
            EnemyInCollider.Remove(go);
        }
        else if (FriendInCollider.Contains(go))
        {
            FriendInCollider.Remove(go);
        }
    }
}
