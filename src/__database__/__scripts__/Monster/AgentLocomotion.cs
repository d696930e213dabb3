/*
 * Steers a character along paths from a PathAgentComponent using its CharacterController.
 * SetMonsterMoveTo sends an RPC to every player in the monster's group and also runs it locally.
 * The RPC snaps the position to the sender's start and requests a path. When the request succeeds,
 * the optionally smoothed path becomes m_path and m_bArrived is cleared. Update then moves toward
 * the path's next point each frame with gravity until within m_arrivalDistance of its last point.
 * OnArrived then sends a success message up the hierarchy, which this component relays as
 * OnNavigationRequestSucceeded; failures are relayed as OnNavigationRequestFailed.
 */
using UnityEngine;
using System.Collections;
using SimpleAI.Navigation;
using SimpleAI.Steering;
using DBEntity;
public class AgentLocomotion : Locomotion_Base {

    /// <summary>
    /// 可以使用path
    /// </summary>
    public bool m_usePathSmoothing = true;
    //导航点AI代理
    public UnityEngine.NavMeshAgent m_NavAgent;
    private UnityEngine.NavMeshPath m_NavPath;

    private ObjAttribute m_TargetAttack;
    //AI：找寻路口代理
    private PathAgentComponent m_pathAgent;
    //AI：
    private PolylinePathway m_path;
    /// <summary>
    /// 前视
    /// </summary>
    public float m_lookAheadDistance = 2.0f;
    /// <summary>
    /// 目的地有效范围
    /// </summary>
    public float m_arrivalDistance = 0.25f;
    /// <summary>
    /// 每个路口的间隔
    /// </summary>
    public float m_replanInterval = Mathf.Infinity;
    /// <summary>
    /// AI移动最小距离
    /// </summary>
    public float m_MoveMinDistance = 1;
    /// <summary>
    /// 是否已经到达顶点
    /// </summary>
    private bool m_bArrived;

    /// <summary>
    /// AI坐标：第20秒的坐标，
    /// </summary>
    private Vector3 m_LastPos;

    /// <summary>
    /// isWaiting：是否在等待
    /// 
    /// </summary>
    private bool m_WaitAMoment = false;

    //AI路线顶点的颜色
    public Color m_debugPathColor = Color.yellow;
    //目标点的颜色
    public Color m_debugGoalColor = Color.red;
    public bool m_debugShowPath = true;

    /// <summary>
    /// Each read logs the agent, its manager and the terrain before returning the terrain.
    /// </summary>
    public IPathTerrain PathTerrain { get { Debug.Log("The PathAgent is" + this.m_pathAgent); Debug.Log("The PathManager is" + this.m_pathAgent.PathManager); Debug.Log("The PathTerrain is" + this.m_pathAgent.PathManager.PathTerrain); return m_pathAgent.PathManager.PathTerrain; } }

    int m_Count = 0;
    void Start()
    {

        //获取导航器
        if (null == m_NavAgent)
            m_NavAgent = GetComponent<UnityEngine.NavMeshAgent>();
        // m_RoleAttribute, m_CharacterController and m_LocomotionAnimation are not declared here
        // and are filled from this GameObject when left empty.
        if (null == m_RoleAttribute)
            m_RoleAttribute = GetComponent<MonsterAttribute>();
        if (null == m_CharacterController)
            m_CharacterController = GetComponent<CharacterController>();
        if (null == m_LocomotionAnimation)
            m_LocomotionAnimation = GetComponent<CharacterAnimation>();
        if (null == m_pathAgent)
            m_pathAgent = GetComponent<PathAgentComponent>();
        if (null == m_pathAgent)
        {
            Debug.LogError("There is no pathAgent there!");
        }
        m_LastPos = transform.position;

    }

    /// <summary>
    /// 设置AI的移动
    /// </summary>
    /// <param name="target"></param>
    public bool SetMonsterMoveTo(Vector3 target)
    {
        // Clearing the attack target makes this move replace any attack order.
        m_TargetAttack = null;

        // Each receiver gets the current position as well as the target, so every client plans
        // from the same start. The method returns true regardless of the outcome.
        PlayerInfo[] tmpList = SpawnPlayerInGroup.Instance.GetPlayerInfosInGroup(m_RoleAttribute.m_Player.m_GroupID);
        foreach (var item in tmpList)
        {
            this.RPC("RPC_AL_SetMonsterMoveTo", item.objid, transform.position, target);
        }
        RPC_AL_SetMonsterMoveTo(transform.position, target);
        return true;




    }
    [RPC]
    private void RPC_AL_SetMonsterMoveTo(Vector3 start, Vector3 target)
    {
        // Snapping to the sent start keeps clients in step before planning.
        this.transform.position = start;
        var endpos = new NavTargetPos(target, PathTerrain);
        var pathRequest = new PathPlanParams(transform.position, endpos, m_replanInterval);
        m_pathAgent.RequestPath(pathRequest);
    }
    /// <summary>
    /// 检测AI的状态：记录AI上一次检测时的坐标
    /// </summary>
    /// <returns></returns>
    IEnumerator CheckPosition()
    {
        while (!m_bArrived)
        {
            yield return new WaitForSeconds(20);
            m_LastPos = transform.position;
        }        
    }

    public void SetMonsterAttack(ObjAttribute target,RS_SkillBase skill)
    {
        m_TargetAttack = target;
        if (null == m_TargetAttack)
        {
            StartCoroutine(DoAttack());
        }
    }

    IEnumerator DoAttack()
    {
        while (null != m_TargetAttack)
        {
            yield return new WaitForSeconds(1);
        }
    }

    private void WaitAMoment()
    {
        m_WaitAMoment = true;
        // Invoke calls ResetWaitAMoment by name, so renaming that method breaks the timer.
        Invoke("ResetWaitAMoment", 1.0f);
    }

    private void ResetWaitAMoment()
    {
        m_WaitAMoment = false;
    }

    /// <summary>
    /// AI自动寻路：AI通过 m_path（路线）的当前节点返回下一个节点，AI在当前节点运动到下一个节点
    /// </summary>
    void Update()
    {
        // If the agent arrived end of path.
        if (m_WaitAMoment || m_bArrived || m_path == null || !m_RoleAttribute.CanMove())
        {
            return;
        }

        Vector3 velocity = Vector3.zero;      
        float tmpSpeed = m_RunSpeed;
        // When control is taken away, the stored world-space direction is applied at run speed and
        // pathing is skipped.
        if (!m_CharacterCanControl)
        {
            m_MoveRelativeDirection.y = m_MoveDirectionY;
            m_CharacterController.Move(m_MoveRelativeDirection * m_RunSpeed * Time.deltaTime);
            return;
        }
        // Rolling moves along m_RollDirection in local space at base speed.
        if (m_Rolling) {
            m_RollDirection.y = m_MoveDirectionY;
            m_CharacterController.Move(transform.TransformDirection(m_RollDirection) * m_RunSpeedBase * Time.deltaTime);
            return;
        }
        if (m_IsRunBack) {
            tmpSpeed = m_BackSpeed; 
        }
        //跳跃处理
        if (!m_CharacterController.isGrounded)
        {
            // In the air, gravity lowers the vertical speed and horizontal speed drops 20% while
            // it is nonzero. With gravity of 0 or less, vertical motion is zeroed.
            if (m_Gravity > 0)
            {
                if (m_MoveDirectionY != 0)
                {
                    tmpSpeed *= 0.8f;
                }
                m_MoveDirectionY -= m_Gravity * Time.deltaTime;
            }
            else {
                m_MoveDirectionY = 0;
            }
        }
        else if (m_MoveDirectionY < m_DownSpeedMax)
        {
            m_MoveDirectionY = m_DownSpeedMax;
        }
        if (!m_RoleAttribute.CanMove())
        {
            velocity.x = 0;
            velocity.z = 0;
        }
        else
        { //当前路口的节点回返一个下一个节点


            Vector3 nextPoint = m_path.GetNextPoint(transform.position);
            // Flattening the next point keeps the facing and direction horizontal.
            nextPoint.y = 0;//禁止上下移动

            transform.LookAt(new Vector3(nextPoint.x, transform.position.y, nextPoint.z), Vector3.up);//移动到每一个节点的时候，让身体方向，转向到下一个节点

            // Arrival is checked on the XZ plane against the final path point only, so height
            // differences never block arrival.
            Vector3 goal2d = m_path.Points[m_path.Points.Length - 1];

            goal2d.y = 0;
            Vector3 transform2d = transform.position;
            transform2d.y = 0;

            float distance = Vector3.Distance(transform2d, goal2d);
            if (distance <= m_arrivalDistance)
            {
                //速度到达顶点
                if (!m_bArrived)
                {
                    OnArrived();
                }
            }
            else
            { //计算出方向，AI拐弯走路线
                Vector3 path2d = transform.position;
                path2d.y = 0;
                Debug.DrawRay(path2d, nextPoint - path2d, Color.red);
                velocity = (nextPoint - path2d).normalized * tmpSpeed;
            }
        }

        velocity.y = m_MoveDirectionY;
        m_CharacterController.Move(velocity * Time.deltaTime);
    }

    private void OnArrived()
    {
        m_bArrived = true;
        SendMessageUpwards("OnSteeringRequestSucceeded",
            SendMessageOptions.DontRequireReceiver);
    }

    public void CancelActiveRequest()
    {
        // Marking arrived and dropping the path stops Update steering immediately.
        m_bArrived = true;
        m_pathAgent.CancelActiveRequest();
        m_path = null;
    }

    private void OnDrawGizmos()
    {
        if (m_debugShowPath && m_path != null)
        {  
            Gizmos.color = m_debugPathColor;

            for (int i = 1; i < m_path.PointCount; ++i)
            {
                // Points are drawn 0.1 above the path so the lines sit just over the ground.
                Vector3 p0 = m_path.Points[i - 1] + Vector3.up * 0.1f;
                Vector3 p1 = m_path.Points[i] + Vector3.up * 0.1f;

                Gizmos.DrawLine(p0, p1);
            }
            
            Gizmos.color = m_debugGoalColor;

            Vector3 goal = m_path.Points[m_path.PointCount - 1] + Vector3.up * 0.1f;
            Gizmos.DrawWireSphere(goal, m_arrivalDistance);
        }
    }

    private void OnPathRequestSucceeded(IPathRequestQuery request)
    {
        Vector3[] path = request.GetSolutionPath(m_pathAgent.PathManager.PathTerrain);

        Vector3[] steeringPath = path;

        // Smoothing uses the terrain's portal edges (left and right) and the request's start and
        // goal to straighten the raw path.
        if (m_usePathSmoothing)
        {
            Vector3[] left, right;
            m_pathAgent.PathManager.PathTerrain.ComputePortalsForPathSmoothing(path,
                out left, out right);

            steeringPath = SimpleAI.Navigation.PathSmoother.Smooth(path,
                request.GetStartPos(),
                request.GetGoalPos(),
                left, right);
        }

        // Clearing m_bArrived together with setting m_path re-enables steering in Update.
        m_bArrived = false;
        m_path = new PolylinePathway(steeringPath.Length, steeringPath);

        foreach (Vector3 v in steeringPath) { Debug.Log("The Path Request is "+v); }
    }

    private void OnPathRequestFailed()
    {
        SendMessageUpwards("OnNavigationRequestFailed",
            SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// SendMessageUpwards in OnArrived also reaches this GameObject, so arrival is relayed onward
    /// as a navigation success.
    /// </summary>
    private void OnSteeringRequestSucceeded()
    {
        SendMessageUpwards("OnNavigationRequestSucceeded",
            SendMessageOptions.DontRequireReceiver);
    }
}
