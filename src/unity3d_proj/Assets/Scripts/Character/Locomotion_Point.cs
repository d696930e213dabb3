/*
 * Moves a character without direct input: along a patrol of linked points, to a fixed destination,
 * or after another role. CalculateCurPath builds the route, either by asking the
 * PathAgentComponent for a planned path (the result arrives in OnPathRequestSucceeded) or by
 * steering along a PolylinePathway of points. Each frame, Update either leaves movement to an
 * enabled NavMeshAgent and picks a run animation from the mesh's turn, or drives the
 * CharacterController toward m_CurTargetPos, which GetNextTargetPosition advances along m_path.
 * Target, follow and pause changes go through RPCs in networked play and are called directly when
 * ConfigSingle.stand_alone is set. Vector3.zero stands for "no point" in m_CurTargetPos and in the
 * path lookups.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Locomotion_Point : Locomotion_Base {
	
	/// <summary>
	/// Patrol route. When it is set, CalculateCurPath walks its points starting from m_CurPoint;
	/// when it is null, CalculateCurPath heads for m_FinalTargetPos.
	/// </summary>
	LinkedPointPathComponent    m_PointPath = null;
	LinkedPointPathComponent.PathType m_PathType = LinkedPointPathComponent.PathType.PT_Path;
	
    public NavMeshAgent m_NavAgent = null;
	/// <summary>
	/// Role being followed. The follow coroutine runs only while this is non-null, so clearing it
	/// ends the follow loop.
	/// </summary>
	ObjAttribute m_Target = null;
	Transform m_PlayerMesh = null;
	
	PathAgentComponent m_pathAgent = null;
	/// <summary>
	/// Current steering route. Its last point is the goal that GetNextTargetPosition tests for
	/// arrival; null means there is nothing to steer along.
	/// </summary>
	SimpleAI.Steering.PolylinePathway m_path = null;
	
	/// <summary>
	/// Set by OnArrived. While it is true, the CharacterController branch of Update does not move.
	/// It is cleared whenever a new m_path is built or the request is cancelled.
	/// </summary>
	bool m_bArrived = false;

    /// Whether path smoothing will be applied to query results.
    public bool m_usePathSmoothing = true;

    /// Target lookahead distance. When an ellipsoid of this radius around the
    /// agent intersects a path edge, the edge will be treaded as an obstacle for the
    /// steering avoidance algorithms.
    public float m_lookAheadDistance = 1.0f;

    /// Maximum distance to the path from which the agent may deviate and still
    /// consider itself at goal.
    public float m_arrivalDistance = 1.2f;

    /// Time interval (in seconds) for periodic replanning of the AI path. To not use periodic
    /// path replanning, this value should be set to a very high, e.g. float.MaxValue.
    public float m_replanInterval = float.MaxValue;
	
	/// <summary>
	/// Minimum distance the followed role must move away from m_TargetOldPos before LP_FollowTarget
	/// plans again.
	/// </summary>
	public float m_MoveMinDistance = 2;
    public Color m_debugPathColor = Color.yellow;
    public Color m_debugGoalColor = Color.red;
    public bool m_debugShowPath = true;

    private Vector3 m_CurPoint = Vector3.zero; ///碰到两个不能一路走能到达的点时 保存的上一个点坐标
	/// <summary>
	/// Point currently steered toward. Vector3.zero means none, so a real point exactly at the
	/// world origin is treated as no target.
	/// </summary>
	private Vector3 m_CurTargetPos = Vector3.zero;
	/// <summary>
	/// Destination used by CalculateCurPath when no point path is given.
	/// </summary>
	private Vector3 m_FinalTargetPos = Vector3.zero;
	/// <summary>
	/// Last stop point computed by LP_FollowTarget, kept m_arrivalDistance short of the followed
	/// role.
	/// </summary>
	private Vector3 m_TargetOldPos = Vector3.zero;

	protected RoleAttributeBase m_LookAtTarget = null;
	public PlayerInPut.DirectionInput OldDirection = PlayerInPut.DirectionInput.MI_zero;
	public PlayerInPut.DirectionInput CurrentDirection = PlayerInPut.DirectionInput.MI_zero;
	
	///寻路到一个随机点时 判断上个点是否和当前点是同一个点
	private Vector3 m_LatePosition = Vector3.zero;
	public bool m_UseNearestPointPath = true;

	public float m_PointPathRandomRange = 3f;
	
	
	/// <summary>
	/// Pause flag. While it is set, the CharacterController branch of Update returns before moving;
	/// RPC_LP_OnWaitAMoment clears it again after one second.
	/// </summary>
	private bool m_WaitAMoment = false;
	
	/// <summary>
	/// Reads or writes the steering point directly, with no RPC and no NavMeshAgent update, unlike
	/// ChangeCurTargetPos.
	/// </summary>
	public Vector3 SetCurTargetPos{
		get{return m_CurTargetPos;}
		set{m_CurTargetPos = value;}
	}
	
	public bool IsArrived{
		get{return m_bArrived;}
	}
	
	// Use this for initialization
	void Start () {
		
		// Each component is fetched only when it was not already assigned, so references set
		// beforehand are kept.
		if(null == m_NavAgent){
			m_NavAgent = GetComponent<NavMeshAgent>();
		}
		
        if (null == m_RoleAttribute)
        {
            m_RoleAttribute = GetComponent<MonsterAttribute>();
        }
		
        if (null == m_CharacterController)
        {
            m_CharacterController = GetComponent<CharacterController>();
        }

        if (null == m_LocomotionAnimation)
        {
            m_LocomotionAnimation = GetComponentInChildren<CharacterAnimation>();
        }

        if (null == m_pathAgent)
        {
            m_pathAgent = GetComponent<PathAgentComponent>();
        }
        if (null == m_pathAgent)
        {
            Debug.LogWarning("There is no pathAgent there!");
        }
        if (null == m_PlayerMesh)
        {
            m_PlayerMesh = transform.FindChild("PlayerMesh");
        }
		
		
		InitAnimation();
		
		// m_RoleAttribute must be found by this point, because the speed-change event is
		// registered on it unconditionally.
		m_RoleAttribute.AddSpeedChangedEvent(OnSpeedChanged);
	}
	
	
	/// <summary>
	/// Fetches the CharacterAnimation if it is missing and sets it to idle (zero direction).
	/// </summary>
	public void InitAnimation(){
		if(!m_LocomotionAnimation){
			m_LocomotionAnimation = GetComponentInChildren<CharacterAnimation>();
		}
		
		if(m_LocomotionAnimation){
			m_LocomotionAnimation.Run(PlayerInPut.DirectionInput.MI_zero, 0);
		}
	}
	
	/// <summary>
	/// For PT_StraightPatrol only, and only when path equals the last of Points, returns
	/// ReversePoints or PointPoints if that sequence begins at this last point, checking
	/// ReversePoints first. Every other case returns Points. Only the last loop index can match.
	/// </summary>
	public Vector3[] GetThePointPath(Vector3 path)
	{
		if (m_PathType == LinkedPointPathComponent.PathType.PT_StraightPatrol)
		{
			for(int i = 0 ;i < m_PointPath.Points.Length; i++){
				if (i + 1 == m_PointPath.Points.Length && m_PointPath.Points[i] == path)
				{
					if (m_PointPath.Points[i] == m_PointPath.ReversePoints[0])					
						return m_PointPath.ReversePoints;
					if (m_PointPath.Points[i] == path && m_PointPath.Points[i] == m_PointPath.PointPoints[0])
						return m_PointPath.PointPoints;
				}
			}
		}
		return m_PointPath.Points;
	}
	
	/// <summary>
	/// Starts a new trip only when IsAccountSkillHit holds and the character is either following a
	/// role or has no route. Clearing m_Target ends the follow loop. m_CurPoint is reset to the
	/// current position, so point lookups start from here. Returns whether the request was taken.
	/// </summary>
	public bool MoveTo(Vector3 target, LinkedPointPathComponent pointPath, LinkedPointPathComponent.PathType pathType)
	{
		if(m_RoleAttribute.IsAccountSkillHit()){
			if(m_Target != null || m_path==null){
				m_Target = null;
				m_FinalTargetPos = target;
				m_PointPath = pointPath;
				m_PathType = pathType;
				m_CurPoint = transform.position;
				CalculateCurPath();
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Does nothing if the role is already the target. Otherwise, follow starts locally in
	/// stand-alone play or through an RPC to all peers, identified by the target's objid.
	/// </summary>
	public void FollowTarget(RoleAttributeBase target){
	    if(m_Target != target)
	    {
	        if (ConfigSingle.stand_alone)
	        {
	            RPC_LP_OnFollowTarget(transform.position, target.m_Player.objid);
	        }
	        else
	        {
	            this.RPC("RPC_LP_OnFollowTarget", RPCMode.All, transform.position, target.m_Player.objid);
	        }
	    }
	}	
	
	/// <summary>
	/// Clearing the target lets a later FollowTarget start a fresh follow coroutine, since
	/// RPC_LP_OnFollowTarget only starts one when m_Target is null.
	/// </summary>
	void OnDisable(){
		m_Target = null;
	}
	
	public void FollowTarget(RoleAttributeBase target,float dis){
	    if(m_Target != target)
	    {
	        if (ConfigSingle.stand_alone)
	        {
	            RPC_LP_OnFollowTargetDis(transform.position, target.m_Player.objid, dis);
	        }
	        else
	        {
	            this.RPC("RPC_LP_OnFollowTargetDis", RPCMode.All, transform.position, target.m_Player.objid, dis);
	        }
	    }
	}
	
	[RPC]
	void RPC_LP_OnFollowTargetDis(Vector3 pos, int roleID, float dis)
	{
		// The follow distance overwrites m_arrivalDistance for good, which also changes the stop
		// distance in GetNextTargetPosition and the gizmo radius.
		m_arrivalDistance = dis;
		RPC_LP_OnFollowTarget(pos, roleID);
	}
	
	[RPC]
	void RPC_LP_OnFollowTarget(Vector3 pos, int roleID){
		// An unknown role id is ignored.
		RoleInfo role = RoleInfo.GetRoleInfo(roleID);
		if(role==null){
			return;
		}
		RoleAttributeBase target = RoleInfo.GetRoleInfo(roleID).m_RoleAttribute;
        if (target)
        {
            // A coroutine starts only on the transition from no target. When a target is already
            // set, it is swapped in place, so at most one follow loop runs per call chain.
            if (null == m_Target)
            {
                m_Target = target;
                StartCoroutine(LP_FollowTarget());

            }
            else
            {
                m_Target = target;
            }
        }
	}
	
	/// <summary>
	/// Once per second, replans toward the followed role while it exists and this role is alive. It
	/// then clears m_path on exit.
	/// </summary>
	IEnumerator LP_FollowTarget()
    {
		while(null != m_Target && !m_RoleAttribute.IsDead()){
			// A replan happens only when the role has moved more than m_MoveMinDistance from the
			// last stop point. Right after a replan, the distance equals m_arrivalDistance (1.2 by
			// default), so it stays quiet until the role moves further.
			if(Vector3.Distance(m_TargetOldPos, m_Target.transform.position) > m_MoveMinDistance)
	        {
				m_path = null;
				ArrayList pathPoint = new ArrayList();
                // Moves the stop point along the line toward the role, stopping m_arrivalDistance
                // short of it. Example: old (0,0,0), role at (10,0,0), arrival 1.2 gives
                // (8.8,0,0).
                m_TargetOldPos = m_TargetOldPos + (m_Target.transform.position - m_TargetOldPos).normalized * (Vector3.Distance(m_TargetOldPos, m_Target.transform.position) - m_arrivalDistance);

		        if(m_NavAgent && m_NavAgent.enabled){
		            m_NavAgent.SetDestination(m_TargetOldPos);
		        }else{
					// Without an active NavMeshAgent, a one-point PolylinePathway is built.
					// m_CurTargetPos is reset to zero so that GetNextTargetPosition picks up the
					// new route.
					pathPoint.Add(m_TargetOldPos);
                	Vector3[] steeringPath = (Vector3[])pathPoint.ToArray(typeof(Vector3));
					m_bArrived = false;
					m_CurTargetPos = Vector3.zero;
					m_path = new SimpleAI.Steering.PolylinePathway(steeringPath.Length, steeringPath);
		        }	            
	        }
			yield return new WaitForSeconds(1);
		}
		m_path = null;
	}
	
	
	/// <summary>
	/// Forward whenever the role may move, otherwise zero; only used for the grounded run
	/// animation.
	/// </summary>
	protected PlayerInPut.DirectionInput GetDirectionInput()
	{
		if(!m_RoleAttribute.CanMove()){
			return PlayerInPut.DirectionInput.MI_zero;
		}

		return PlayerInPut.DirectionInput.MI_forward;
	}
	
	/// <summary>
	/// Pauses locally at once. In networked play it then asks the server to broadcast the pause to
	/// the whole group.
	/// </summary>
	void WaitAMoment()
	{
		m_WaitAMoment = true;
        if (ConfigSingle.stand_alone)
        {
            RPC_LP_OnWaitAMoment();
        }
        else
        {
            this.RPC("RPC_LP_WaitAMoment", RPCMode.Server);
        }
	}
	
	[RPC]
	void RPC_LP_WaitAMoment()
	{
		// Runs on the server: sends the pause RPC to each player in this role's group, addressed
		// by objid.
		PlayerInfo[] playerInGroup = SpawnPlayerInGroup.Instance.GetPlayerInfosInGroup(m_RoleAttribute.m_Player.m_GroupID);
        
		foreach(PlayerInfo info in playerInGroup)
		{
			this.RPC("RPC_LP_OnWaitAMoment", info.objid);
		}
	}
	
	[RPC]
	void RPC_LP_OnWaitAMoment()
	{
		m_WaitAMoment = true;
		// The pause lasts one second, after which ResetWaitAMoment clears the flag.
		Invoke("ResetWaitAMoment", 1);		
	}
	
	void ResetWaitAMoment()
	{
		m_WaitAMoment = false;
	}
	
	/// <summary>
	/// Advances m_CurTargetPos along m_path and reports arrival. It returns false when within stop
	/// distance of the path's last point and not yet arrived; otherwise it returns true. Update
	/// calls it without using the result.
	/// </summary>
	bool GetNextTargetPosition(){
		bool bNext = false;
		// Stop distance is the controller radius plus half the arrival distance. Example: radius
		// 0.5 and arrival 1.2 give 1.1.
		float judgeStopDis = m_CharacterController.radius + m_arrivalDistance / 2;
		
		// With no current point, takes the first point of the path as seen from here.
		if(m_CurTargetPos == Vector3.zero){
			m_LatePosition = this.transform.position;
			if(m_path != null){
				m_CurTargetPos = m_path.GetNextPoint(this.transform.position);
			}
			bNext = true;
		}else if(m_LatePosition != Vector3.zero && Vector3.Distance(this.transform.position, m_CurTargetPos) < m_PointPathRandomRange){
			float curDis = Vector3.Distance(m_CurTargetPos,this.transform.position);
            if (curDis <= judgeStopDis)
            {
                if (m_path != null)
                {
                    m_CurTargetPos = m_path.GetNextPoint(this.transform.position, m_CurTargetPos);
                }
                bNext = true;
            }
		}
		
		if(m_path != null){
			Vector3 targetPos = m_path.Points[m_path.Points.Length - 1];
			Vector3 curPos = this.transform.position;
			float targetDis = Vector3.Distance(curPos,targetPos);
			// A new point is broadcast only when one was just chosen and the goal is still beyond
			// stop distance. This syncs position and target to peers.
			if(targetDis > judgeStopDis && bNext){
				ChangeCurTargetPos(m_CurTargetPos);
			}
			
			if(targetDis <= judgeStopDis && !m_bArrived){
				// Patrol types report arrival without calling OnArrived, so m_bArrived stays false
				// and no new path is computed here.
				if(m_PathType == LinkedPointPathComponent.PathType.PT_StraightPatrol || m_PathType == LinkedPointPathComponent.PathType.PT_Patrol){					
					return false;
				}
				// For other path types, OnArrived may build the next route. m_CurTargetPos is
				// cleared afterwards so that the next call starts from that route's first point.
				OnArrived();
				m_CurTargetPos = Vector3.zero;
				return false;
			}		
		}
		return true;
	}

	
	// Update is called once per frame
	void Update () {
		
		
		
		// A look-at role takes priority over the steering point. Both turn the character on the
		// horizontal plane.
		if(m_LookAtTarget != null){
			Vector3 lookAtPos = new Vector3(m_LookAtTarget.transform.position.x, 0, m_LookAtTarget.transform.position.z);
			Quaternion targetRotation = transform.rotation;
		    transform.LookAt(lookAtPos);
		    // Eases from the old rotation to the look-at rotation at a rate of ten times deltaTime
		    // per frame. Only the y and w components are kept, which leaves a rotation about the
		    // vertical axis.
		    targetRotation = Quaternion.Lerp(targetRotation, transform.rotation, Time.deltaTime * 10);
		    transform.rotation = new Quaternion(0, targetRotation.y, 0, targetRotation.w);
		}else if(m_CurTargetPos != Vector3.zero){
			Vector3 lookAtPos = new Vector3(m_CurTargetPos.x, 0, m_CurTargetPos.z);
		    Quaternion targetRotation = transform.rotation;
		    transform.LookAt(lookAtPos);
		    targetRotation = Quaternion.Lerp(targetRotation, transform.rotation, Time.deltaTime * 10);
		    transform.rotation = new Quaternion(0, targetRotation.y, 0, targetRotation.w);
		}
        
        // With an enabled NavMeshAgent, the agent does the moving. This branch only sets its speed
        // and the run animation, then returns before the CharacterController code below.
        if (m_NavAgent && m_NavAgent.enabled)
        {
            if(m_RoleAttribute.IsDead()){
                m_NavAgent.speed = 0;
				CurrentDirection = PlayerInPut.DirectionInput.MI_zero;
                return;
            }
			// While control is lost, movement follows m_MoveRelativeDirection at the speed set by
			// OnCharacterMoveRelativePos, with gravity added when airborne, and the agent is
			// halted.
			if(!m_CharacterCanControl){
				if (!m_CharacterController.isGrounded)
				{
					m_MoveDirectionY = m_MoveDirectionY - (Time.deltaTime * m_Gravity);
				}
				Vector3 moveDire = m_MoveRelativeDirection * m_RunSpeed;
				moveDire.y = m_MoveDirectionY;
				m_NavAgent.speed = 0;
				CurrentDirection = PlayerInPut.DirectionInput.MI_zero;
				m_CharacterController.Move(moveDire * Time.deltaTime);
				return;
			}
			
			if (!m_RoleAttribute.CanMove())
	        {
	            m_NavAgent.speed = 0;
				CurrentDirection = PlayerInPut.DirectionInput.MI_zero;
	            return;
	        }

            if (m_PlayerMesh && m_NavAgent.enabled)
            {
                // Reads the mesh's local rotation quaternion. For a turn about the vertical axis,
                // y is the sine of half the turn angle, so its size grows from facing forward to
                // facing backward.
                float y = m_PlayerMesh.localRotation.y;
                float w = m_PlayerMesh.localRotation.w;
				
				
				// When the agent has no distance left, the animation is idle and the speed is not
				// changed.
				if(m_NavAgent.remainingDistance == 0){
					CurrentDirection = PlayerInPut.DirectionInput.MI_zero;
				}else{
					// Buckets y in steps of 0.125; casting to int truncates toward zero. Example:
					// y = 0.3 gives 2 (front diagonal) and y = -0.9 gives -7 (backward). The sign
					// of w*y picks left or right.
					int yBaseValue = (int)(y/0.125f);
					switch(yBaseValue){
					case 0:
						CurrentDirection = PlayerInPut.DirectionInput.MI_forward;
						m_NavAgent.speed = m_RunSpeed;
						break;
					case -1:
					case -2:
					case 1:
					case 2:
						if (w * y <= 0)
						{
							CurrentDirection = PlayerInPut.DirectionInput.MI_left_front;
						}
						else
						{
							CurrentDirection = PlayerInPut.DirectionInput.MI_right_front;
						}
						m_NavAgent.speed = m_RunSpeed;
						break;
					case 3:
					case 4:
					case -3:
					case -4:
						if (w * y < 0)
						{
							CurrentDirection = PlayerInPut.DirectionInput.MI_right;
						}
						else
						{
							CurrentDirection = PlayerInPut.DirectionInput.MI_left;
						}
						m_NavAgent.speed = m_RunSpeed;
						break;
					case -5:	
					case -6:	
					case 5:
					case 6:
						if (w * y < 0)
						{
							CurrentDirection = PlayerInPut.DirectionInput.MI_right_back;
						}
						else
						{
							CurrentDirection = PlayerInPut.DirectionInput.MI_left_back;
						}
						m_NavAgent.speed = m_RunSpeed;
						break;
					case -7:
					case -8:
					case 7:	
					case 8:
						CurrentDirection = PlayerInPut.DirectionInput.MI_backward;
						// Moving backward uses m_BackSpeed; every other bucket uses m_RunSpeed.
						m_NavAgent.speed = m_BackSpeed;
						break;				
					default:
						break;
					}
				}

                // The animation restarts only when the direction changes. If the animation is
                // missing, OldDirection is left unchanged, so the change is retried next frame
                // once it is found under the mesh.
                if (CurrentDirection != OldDirection)
                {
					if(m_LocomotionAnimation != null){
	                    m_LocomotionAnimation.Run(CurrentDirection, 0);
						OldDirection = CurrentDirection;			
					}else{
						m_LocomotionAnimation = m_PlayerMesh.GetComponentInChildren<CharacterAnimation>();
					}
                }
            }
            return;
        }		
			

		
		Vector3 vel = Vector3.zero;
		float speed = m_RunSpeed;

		// CharacterController path: forced movement first, then pause or arrival, then rolling,
		// then normal steering.
		if(!m_CharacterCanControl){
			m_MoveRelativeDirection.y = m_MoveDirectionY;
			m_CharacterController.Move(m_MoveRelativeDirection * m_RunSpeed * Time.deltaTime);
			return;
		}
		
		if (m_WaitAMoment || m_bArrived)
			return;
		
		if (m_RoleAttribute.IsAccountSkillHit())
		{
		} 


		// A roll moves along m_RollDirection in local space at the base run speed, with the
		// current vertical speed, and skips steering.
		if(m_Rolling){
			m_RollDirection.y = m_MoveDirectionY;
			m_CharacterController.Move(transform.TransformDirection(m_RollDirection) * m_RunSpeedBase * Time.deltaTime);
			return;
		}	
		
		if(m_IsRunBack){
			speed = m_BackSpeed;
		}
		
		if(!m_CharacterController.isGrounded){
			// Airborne and alive with gravity: speed drops to 80% while there is vertical motion,
			// gravity builds downward speed, and the jump state follows its sign against
			// m_MoveDirectionYChangeAct, unless a skill animation is playing.
			if(m_RoleAttribute && !m_RoleAttribute.IsDead() && m_Gravity > 0)
			{
				if(m_MoveDirectionY != 0){
					speed *= 0.8f;
				}
				m_MoveDirectionY = m_MoveDirectionY - (Time.deltaTime * m_Gravity);
				
				if(!m_SkillAniPlaying){
					if(m_MoveDirectionY > m_MoveDirectionYChangeAct){
						m_JumpState = PlayerInPut.JumpState.JS_Up;
					}else if(m_MoveDirectionY < -m_MoveDirectionYChangeAct){
						m_JumpState = PlayerInPut.JumpState.JS_Down;
					}else{
						m_JumpState = PlayerInPut.JumpState.JS_Top;
					}
				}
			}
		}else{
			// On the ground, vertical speed is held at no less than m_DownSpeedMax.
			if(m_MoveDirectionY < m_DownSpeedMax){
				m_MoveDirectionY = m_DownSpeedMax;
			}
			

			if(m_JumpState == PlayerInPut.JumpState.JS_Down
			|| m_JumpState == PlayerInPut.JumpState.JS_Top
			|| m_IsJumpLanding){
				
				// The first grounded frame after a fall or jump peak starts the landing.
				// ResetJumpLanding is scheduled once, and speed is halved for every landing frame.
				if(!m_IsJumpLanding){
					m_IsJumpLanding = true;
					Invoke("ResetJumpLanding",m_JumpLandingAnimationTime);	
					m_JumpState = PlayerInPut.JumpState.JS_Landing;
				}
				speed = speed / 2;
			}

			if(!m_LocomotionAnimation){
				m_LocomotionAnimation = GetComponentInChildren<CharacterAnimation>();
			}
			
			if(m_LocomotionAnimation){
				m_LocomotionAnimation.Run(GetDirectionInput(), 0);
			}
		}
		

		// A role that cannot move keeps only its vertical speed.
		if(!m_RoleAttribute.CanMove()){
			vel.x = 0;
			vel.z = 0;
		}else{
		
			if(m_RoleAttribute.IsAccountSkillHit()){
				GetNextTargetPosition();
			}
			
			if(m_CurTargetPos == Vector3.zero){
				return;
			}
			
			Vector3 moveTo = m_CurTargetPos;
			Vector3 moveFr = this.transform.position;
	
			// With gravity, the direction is taken on the horizontal plane so that vertical motion
			// comes only from m_MoveDirectionY. Without gravity, the character flies straight at
			// the point.
			if(m_Gravity > 0){
				moveTo = new Vector3(m_CurTargetPos.x, 0, m_CurTargetPos.z);
				moveFr = new Vector3(this.transform.position.x, 0, this.transform.position.z);		
			}
			
			vel = ( moveTo - moveFr ).normalized * speed;
		}
		

		
		if(m_Gravity > 0){
			vel.y = m_MoveDirectionY;	
		}
		
		m_CharacterController.Move(vel * Time.deltaTime);
		
		// A character that falls below a height of -5000 is put back at a height of 200 with the
		// same x and z.
		if(this.transform.position.y < -5000){
			this.transform.position = new Vector3(this.transform.position.x, 200, this.transform.position.z);
		}
		
				
	}	

	/// <summary>
	/// Takes one frame's step toward target at m_RunSpeed, vertical included, without touching any
	/// path state.
	/// </summary>
	public void Move(Vector3 target) {
		Vector3 vel = ( target - this.transform.position ).normalized * m_RunSpeed;
		m_CharacterController.Move(vel * Time.deltaTime);
	}
    /// <summary>
    /// Applies the new point locally in stand-alone play; otherwise it is sent to all peers. The
    /// sender's position goes with it, so receivers snap to it before steering on.
    /// </summary>
    private void ChangeCurTargetPos(Vector3 target)
    {
        if (ConfigSingle.stand_alone)
        {
            RPC_LP_OnChangeCurTargetPos(transform.position, target);
        }
        else
        {
            this.RPC("RPC_LP_OnChangeCurTargetPos", RPCMode.All, transform.position, target);
        }
    }
	
	[RPC]
	void RPC_LP_ChangeCurTargetPos(int player, UnityEngine.Vector3 curPos, UnityEngine.Vector3 curTargetPos)
	{
		// Ignored on the peer whose own role id matches player.
		if(player != RoleInfo.SelfRoleID){
			RPC_LP_OnChangeCurTargetPos(curPos,curTargetPos);
		}
	}
	
	[RPC]
	void RPC_LP_OnChangeCurTargetPos(UnityEngine.Vector3 curPos, UnityEngine.Vector3 curTargetPos)				 	
	{
		// Receivers teleport to the sender's position, then set the steering point and, with an
		// active agent, its destination.
		if(this.transform != null){
			this.transform.position = curPos;				 				
		}
		m_CurTargetPos = curTargetPos;
		if(m_NavAgent && m_NavAgent.enabled){
    	    m_NavAgent.SetDestination(m_CurTargetPos);
		}	
	}
	
	/// <summary>
	/// Leaves m_LatePosition equal to this frame's final position. GetNextTargetPosition treats a
	/// zero value as "not yet recorded".
	/// </summary>
	void LateUpdate(){
		if(m_LatePosition == this.transform.position){
		}else{
			m_LatePosition = this.transform.position;
		}
	}
	
	/// <summary>
	/// Returns a PathManagerComponent found under both positions, or null if none is shared.
	/// </summary>
	PathManagerComponent GetPathManagerWith2Position(Vector3 curPos, Vector3 nextPos){
		
		PathManagerComponent[] curPathManager = GetPathManagerInPosition(curPos);
		
		PathManagerComponent[] nextPathManager = GetPathManagerInPosition(nextPos);
		
		return GetSamePathManager(curPathManager, nextPathManager);
	}
	
	
	PathManagerComponent[] GetPathManagerInPosition(Vector3 pos){
		// Casts from one unit above pos, five units down, so it hits colliders between one unit
		// above and four units below. It gathers PathManagerComponents from every hit; the result
		// is empty when there are none.
		RaycastHit[] hitInfo = Physics.RaycastAll(pos+ Vector3.up, UnityEngine.Vector3.down, 5);
		ArrayList pathManagerList = new ArrayList();
		if(hitInfo.Length > 0){
			foreach(RaycastHit hit in hitInfo){
				PathManagerComponent pathManager = hit.collider.gameObject.GetComponent<PathManagerComponent>();
				if(pathManager){
					pathManagerList.Add(pathManager);
				}
			}
		}
		return (PathManagerComponent[])pathManagerList.ToArray(typeof(PathManagerComponent));
	}
	
	
	/// <summary>
	/// Returns the first manager of the current list that also appears in the next list, in
	/// current-list order. It returns null if either list is empty.
	/// </summary>
	PathManagerComponent GetSamePathManager(PathManagerComponent[] pathManagerCur,  PathManagerComponent[] pathManagerNext ){
		for(int i = 0; i < pathManagerCur.Length; i++){
			for(int j = 0; j < pathManagerNext.Length; j ++){
				if(pathManagerCur[i] == pathManagerNext[j]){
					return pathManagerCur[i];
				}
			}
		}
		return null;	
	}
	
	
	/// <summary>
	/// Finds the first pair whose GetALinkedPoint gives a non-zero point, returns the current-side
	/// manager and outputs that point. Otherwise it returns null with a zero point.
	/// </summary>
	PathManagerComponent GetAlinkedPoint(PathManagerComponent[] pathManagerCur,  PathManagerComponent[] pathManagerNext, out Vector3 point){
		
		for(int i = 0; i < pathManagerCur.Length; i++){
			for(int j = 0; j < pathManagerNext.Length; j ++){
				if(pathManagerCur[i].GetALinkedPoint(pathManagerNext[j]) != Vector3.zero){
					point = pathManagerCur[i].GetALinkedPoint(pathManagerNext[j]);
					return pathManagerCur[i];
				}
			}
		}
		
		point = Vector3.zero;
		return null;
	}
	
	Vector3 GetARandomInRangePoint(Vector3 point){
		// Offsets x and z each by a random amount between -m_PointPathRandomRange and
		// +m_PointPathRandomRange, so the default of 3 allows up to 3 units on each axis; y is
		// unchanged.
		return new Vector3(point.x + UnityEngine.Random.Range(-m_PointPathRandomRange, m_PointPathRandomRange),
						   point.y, point.z + UnityEngine.Random.Range(-m_PointPathRandomRange, m_PointPathRandomRange));
	}
	
	/// 计算接下来的路径
	/// 如果碰到两个不能一路走到的点的情况 
	/// 先计算当前位置到第一目标点的路径 
	/// 再记录下第一个目标点的位置  
	/// 第一目标点到  再根据上一目标点的位置 再次计算寻找下一个目标点 
	void CalculateCurPath(){
		m_path = null;
		m_CurTargetPos = Vector3.zero;
		if (m_PointPath != null){
			ArrayList pathPoint = new ArrayList();
			Vector3 curPos = this.transform.position;
			PathManagerComponent alinePathManager = null;
			// Collects at most 40 randomized patrol points. Each one is tested against the start
			// position curPos, which does not change inside the loop. The loop stops early when
			// the point path returns zero.
			for (int i = 0; i < 40; i++){
				Vector3 point = Vector3.zero;
				point = m_PointPath.GetNextPoint(m_CurPoint, m_PointPathRandomRange);
				if (Vector3.zero == point){					
					break;
				}
				
				Vector3 nextPos = GetARandomInRangePoint(point);
				alinePathManager = GetPathManagerWith2Position(curPos, nextPos);
				
				// If the first point shares a path manager with the start, it alone is planned
				// through the path agent. If a later point shares one, the manager is dropped and
				// the points gathered so far are steered along directly.
				if(alinePathManager != null){ 
					if(pathPoint.Count > 0){
						alinePathManager = null;
						break;
					}else{
						m_CurPoint = point;
						pathPoint.Add( nextPos );
						break;
					}
					
				}
				m_CurPoint = point;
				pathPoint.Add( nextPos );
			}
			// A planned path arrives asynchronously through OnPathRequestSucceeded, which builds
			// m_path. Until then m_path stays null.
			if(alinePathManager != null){
				SimpleAI.Navigation.NavTargetPos endPos = 
					new SimpleAI.Navigation.NavTargetPos(
					(Vector3)pathPoint[0], alinePathManager.PathTerrain);
				
				SimpleAI.Navigation.PathPlanParams plan = new SimpleAI.Navigation.PathPlanParams(this.transform.position, endPos, m_replanInterval);
				m_pathAgent.RequestPath(plan,alinePathManager);
			}else if(pathPoint.Count > 0){
                var steeringPath = (Vector3[])pathPoint.ToArray(typeof(Vector3));
                m_bArrived = false;
				m_path = new SimpleAI.Steering.PolylinePathway(steeringPath.Length, steeringPath);
            }			
		}else{
			
			ArrayList pathPoint = new ArrayList();
			Vector3 curPos = this.transform.position;
			Vector3 endPos = m_FinalTargetPos;
			
            PathManagerComponent alinePathManager = null;
			
			PathManagerComponent[] pathManagerCur = GetPathManagerInPosition(curPos);
			
			PathManagerComponent[] pathManagerNext = GetPathManagerInPosition(endPos);
			
			// Pathfinding is used only when both ends stand over path managers. A shared manager
			// plans straight to the goal. Otherwise the goal becomes a point linking the two
			// managers' areas, planned on the start side. With no link, or no managers at all, it
			// steers straight to m_FinalTargetPos.
			if(pathManagerCur.Length > 0 && pathManagerNext.Length > 0){
				PathManagerComponent samePathManager = GetSamePathManager(pathManagerCur,  pathManagerNext );
				if(samePathManager == null){
					samePathManager = GetAlinkedPoint(pathManagerCur, pathManagerNext, out endPos);
				}
				
				if(samePathManager != null){ 
					if(pathPoint.Count == 0){
						pathPoint.Add( endPos );
						alinePathManager = samePathManager;
					}						
				}else{
					pathPoint.Add( endPos );
				}
			}else{
				pathPoint.Add( endPos );
			}
			
			
			if(alinePathManager != null){
				SimpleAI.Navigation.NavTargetPos destPos = 
					new SimpleAI.Navigation.NavTargetPos(
					(Vector3)pathPoint[0], alinePathManager.PathTerrain);
				
				SimpleAI.Navigation.PathPlanParams plan = new SimpleAI.Navigation.PathPlanParams(this.transform.position, destPos, m_replanInterval);
				m_pathAgent.RequestPath(plan,alinePathManager);
			}else {
                var steeringPath = (Vector3[])pathPoint.ToArray(typeof(Vector3));
                m_bArrived = false;
				m_path = new SimpleAI.Steering.PolylinePathway(steeringPath.Length, steeringPath);
            }
			
		}
	}
	
	/// <summary>
	/// Marks arrival and idles the animation. SendMessageUpwards also reaches this object, so
	/// OnSteeringRequestSucceeded below forwards a navigation success upward. Without a follow
	/// target, the next leg is planned at once.
	/// </summary>
	void OnArrived()
	{
		m_bArrived = true;
		
		if(!m_LocomotionAnimation){
			m_LocomotionAnimation = GetComponentInChildren<CharacterAnimation>();
		}
		
		if(m_LocomotionAnimation){
			m_LocomotionAnimation.Run(PlayerInPut.DirectionInput.MI_zero, 0);
		}
		
		SendMessageUpwards("OnSteeringRequestSucceeded", SendMessageOptions.DontRequireReceiver);
		if(null == m_Target){
            CalculateCurPath();
		}
	}	
	
	#region 设定玩家位置

	public override void OnCharacterMoveRelativePos(int spk, Vector3 tpos, float pp, float spd)
	{
		// A non-positive speed means an instant move. The character is placed at tpos and then
		// lifted to 0.1 above the first terrain hit below it.
		if (spd <= 0)
		{
			transform.position = tpos;
			float terrainHeight = 0;
			RaycastHit[] hitInfo = Physics.RaycastAll(transform.position, UnityEngine.Vector3.down,50);
			if (hitInfo.Length > 0){
				foreach(RaycastHit hit in hitInfo){
					ObjAttribute objAtn = hit.collider.gameObject.GetComponent<ObjAttribute>();
					if(objAtn && objAtn.m_ObjAttributeType == ObjAttributeType.OAT_Terrain){
						terrainHeight = hit.point.y + 0.1f;
						break;
					}
				}
			}

			// A height of exactly 0 counts as "no terrain found". The search is retried from 100
			// units above in local space, casting 100 down.
			if(terrainHeight == 0)
			{
				hitInfo = Physics.RaycastAll(transform.TransformPoint(Vector3.up * 100), UnityEngine.Vector3.down,100);
				if (hitInfo.Length > 0){
					foreach(RaycastHit hit in hitInfo){
						ObjAttribute objAtn = hit.collider.gameObject.GetComponent<ObjAttribute>();
						if(objAtn && objAtn.m_ObjAttributeType == ObjAttributeType.OAT_Terrain){
							terrainHeight = hit.point.y + 0.1f;
							break;
						}
					}
				}	
			}

			if(transform.position.y < terrainHeight){
				transform.position = new Vector3(transform.position.x, terrainHeight, transform.position.z);
			}
		}
		else
		{
			// Otherwise control is taken away for distance divided by speed. Example: 6 units at
			// speed 3 gives 2 seconds of forced movement along the normalized direction, after
			// which ResetCanControl runs.
			SetCannotControl();
			m_RunSpeed = spd;
			float time = Vector3.Distance(tpos, transform.position) / spd;
			Invoke("ResetCanControl", time);
			m_MoveRelativeDirection = (tpos - transform.position).normalized;
		}
	}
	
	public override void ResetCanControl()
	{
		base.ResetCanControl();
		// Restores the run speed that OnCharacterMoveRelativePos replaced with the forced-move
		// speed.
		m_RunSpeed = m_RunSpeedOld;
	}	
	
	#endregion
	
	#region 看向目标	
	public override void TurnLookAtTarget(RoleAttributeBase role)
	{
		base.TurnLookAtTarget(role);
		// While set, Update turns toward this role instead of the steering point.
		m_LookAtTarget = role;	
	}
	
	public override void CancelLookAtTarget()
	{
		base.CancelLookAtTarget();	
		m_LookAtTarget = null;	
	}
	#endregion

	
	/// <summary>
	/// Raises the die event.
	/// </summary>
	public void OnDie()
	{
		CancelActiveRequest();	
	}
	
	
	/// <summary>
	/// Cancels the active request.
	/// </summary>
	public void CancelActiveRequest()
	{
		// Clears arrival and the route and cancels any pending path request, so both movement
		// branches have nothing to follow.
		m_bArrived = false;
		if(m_pathAgent != null){
			m_pathAgent.CancelActiveRequest();
		}
		
        m_path = null;
	}

    /* DEBUG RENDERING */

    void OnDrawGizmos()
    {
        if (m_debugShowPath && null != m_path)
        {
            Gizmos.color = m_debugPathColor;

            // Draws each path segment 0.1 above the ground, then a sphere of arrival radius at the
            // goal.
            for (var i = 1; i < m_path.PointCount; i++)
            {
                var p = m_path.Points[i - 1] + Vector3.up * 0.1f;
                var  n = m_path.Points[i] + Vector3.up * 0.1f;
                Gizmos.DrawLine(p, n);
            }

            Gizmos.color = m_debugGoalColor;
            var g = m_path.Points[m_path.PointCount - 1] + Vector3.up * 0.1f;
            Gizmos.DrawWireSphere(g, m_arrivalDistance);
        }
    }

    /* EVENTS */

    void OnPathRequestSucceeded(SimpleAI.Navigation.IPathRequestQuery request)
    {
        // Reads the solution on the agent manager's terrain. With smoothing on, portal edges are
        // computed and passed to the smoother with the request's start and goal, and the result
        // becomes the new steering route.
        var pathPoints = request.GetSolutionPath(m_pathAgent.PathManager.PathTerrain);
        var smoothedPoints = pathPoints;

        if (m_usePathSmoothing)
        {
            Vector3[] portalLeftSide, portalRightSide;
            m_pathAgent.PathManager.PathTerrain.ComputePortalsForPathSmoothing(pathPoints, out portalLeftSide, out portalRightSide);
            smoothedPoints = SimpleAI.Navigation.PathSmoother.Smooth(pathPoints, request.GetStartPos(), request.GetGoalPos(), portalLeftSide, portalRightSide);
        }

        m_bArrived = false;
        m_path = new SimpleAI.Steering.PolylinePathway(smoothedPoints.Length, smoothedPoints);
    }

    void OnPathRequestFailed()
    {
        // Forwards a failed path request up the hierarchy; a missing receiver is not an error.
        SendMessageUpwards("OnNavigationRequestFailed", SendMessageOptions.DontRequireReceiver);
    }
	
	void OnSteeringRequestSucceeded()
	{
		SendMessageUpwards("OnNavigationRequestSucceeded", SendMessageOptions.DontRequireReceiver);
	}	
}
