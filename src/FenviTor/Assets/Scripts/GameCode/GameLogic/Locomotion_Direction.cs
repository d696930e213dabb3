/*
 * Moves a character from eight-way direction input, jump and roll requests and mouse turning, and
 * keeps its copies in step over Unity's legacy networking RPCs. Start fills in component
 * references and registers the input callbacks on PlayerInPut. Direction and turn changes go to
 * the server, which applies them and forwards them to the players in the sender's group. When
 * m_GetInput is false, received positions and rotations become a correction offset and a target
 * rotation that Update works off each frame. Update then moves the CharacterController in one of
 * three modes: externally driven, rolling, or normal running with gravity and jump animation.
 */
using UnityEngine;
using RF_Action;
	
public class Locomotion_Direction : Locomotion_Base
{
	public GameObject m_LookAt;
	/// <summary>
	/// Distance above which a received position only logs a warning; Update decides whether to snap
	/// by m_MaxCorrectionMagnitude instead.
	/// </summary>
	public float LOCOMOTIONERRORMAX	= 5;
	/// <summary>
	/// Horizontal offset still to walk off toward the last received position; Update shrinks it
	/// every frame until it is zero.
	/// </summary>
	Vector3 m_CorrectionDirection = Vector3.zero;
	/// <summary>
	/// Last received position, used by Update to snap outright when the offset is larger than
	/// m_MaxCorrectionMagnitude.
	/// </summary>
	Vector3 m_CorrectionPosition = Vector3.zero;

	/// <summary>
	/// Set once the callbacks are registered, so SetInputCallBack registers them at most once.
	/// </summary>
	private bool m_RegCallBack = false;
	public float m_sensitivityX = 1f;
	public float m_sensitivityY = 1f;
	public float m_minimumY = -45f;
	public float m_maximumY = 45f;
	/// <summary>
	/// Accumulated vertical look angle, kept within m_minimumY..m_maximumY.
	/// </summary>
	private float m_MouseY = 0f;
	/// <summary>
	/// Rotation the character should reach; on copies without input Update eases toward it while
	/// idle, and on the input side it holds the last rotation sent.
	/// </summary>
	private Quaternion m_TargetQuaternion = Quaternion.identity;
	/// <summary>
	/// True for 0.2 s after a turn RPC is sent while the mouse moves, limiting how often turns are
	/// sent.
	/// </summary>
	private bool m_IsSendTurn = false;
	/// <summary>
	/// Last horizontal mouse delta, passed to the run animation.
	/// </summary>
	private float m_MouseX = 0;
	/// <summary>
	/// Each reference is looked up only if unset, and the animation falls back to a child
	/// component. m_RoleAttribute must be found here, because it is used without a check to
	/// subscribe to speed changes.
	/// </summary>
	void Start()
	{
		if (m_PlayerInput == null)
		{
			m_PlayerInput = this.GetComponent<PlayerInPut>();
		}
		if (null == m_CharacterController)
		{
			m_CharacterController = this.GetComponent<CharacterController>();

		}
		if (null == m_RoleAttribute)
		{
			m_RoleAttribute = this.GetComponent<RoleAttribute>();
		}
		if (null == m_LocomotionAnimation)
		{
			m_LocomotionAnimation = this.GetComponent<CharacterAnimation>();
		}
		if (null == m_LocomotionAnimation)
		{
			m_LocomotionAnimation = this.GetComponentInChildren<CharacterAnimation>();
		}
		
		SetInputCallBack();

		m_RoleAttribute.AddSpeedChangedEvent(OnSpeedChanged);
	}	
	/// <summary>
	/// Does nothing while input is off or PlayerInPut is missing, so it can be called again later
	/// once they are set.
	/// </summary>
	public void SetInputCallBack()
	{
		if (!m_RegCallBack && m_GetInput && m_PlayerInput)
		{
			m_RegCallBack = true;
			m_PlayerInput.SetMouseXChange(OnCharacterTurnX);
			m_PlayerInput.SetMouseYChange(OnCharacterTurnY);
			m_PlayerInput.SetMoveStateInput(OnMoveStateInputChanged);
			m_PlayerInput.SetDirectionInput(OnDirectionInputChanged);
		}
	}
	/// <summary>
	/// Unlike IsCanRoll, this does not check IsDead, and IsCanRoll does not check m_IsJumpLanding.
	/// </summary>
	public override bool IsCanJump()
	{
		//如果在跳跃落地过程中，不能翻滚和跳跃, 翻滚过程中，不能跳跃和翻滚
		if (!m_CharacterController.isGrounded
			|| m_IsJumpLanding
			|| (!m_RoleAttribute.CanMove())
			|| m_Rolling
			|| (!m_CharacterCanControl)
			|| (m_RoleAttribute.IsWaitDead())
			)
		{
			return false;
		}
		return true;
	}
	public override bool IsCanRoll()
	{
		if (!m_CharacterController.isGrounded
			|| (!m_RoleAttribute.CanMove())
			|| m_Rolling
			|| (!m_CharacterCanControl)
			|| (m_RoleAttribute.IsDead())
			|| (m_RoleAttribute.IsWaitDead())
			)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Replays the last direction, which sends it over the network again and rebuilds the move
	/// vector.
	/// </summary>
	public override void OnResetStop()
	{
		OnDirectionInputChanged(m_DirectionInputOld);
	}

#region CallBack
	/// <summary>
	/// Sends the input to the server when a local player with a role attribute exists, otherwise
	/// applies it directly; any exception during the lookup or send falls back to applying it
	/// locally.
	/// </summary>
	public void OnDirectionInputChanged(PlayerInPut.DirectionInput directionInput)
	{
		m_DirectionInput = directionInput;
		m_DirectionInputOld = m_DirectionInput;
		try
		{
			if (SpawnPlayerInGroup.Instance)
			{
				PlayerInfo pInfo = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
				if (pInfo != null && pInfo.m_RoleAttribute != null)
				{
					this.RPC("RPC_DirectionInputChanged", RPCMode.Server, (int)m_DirectionInput, this.transform.position, this.transform.rotation);
				}
				else
				{
                    this.RPC_OnDirectionInputChanged((int)m_DirectionInput, this.transform.position, this.transform.rotation);
				}
			}
		}
		catch
		{
            this.RPC_OnDirectionInputChanged((int)m_DirectionInput, this.transform.position, this.transform.rotation);
		}
	}
	
	/// <summary>
	/// Server side: applies the input to the server's copy, then forwards it to every player in the
	/// group without excluding the sender; a failed send is logged and the loop goes on.
	/// </summary>
	[RPC]
	private void RPC_DirectionInputChanged(int directionInput, Vector3 pos, Quaternion rot)
	{
		RPC_OnDirectionInputChanged(directionInput, pos, rot);
		PlayerInfo[] pInfos = SpawnPlayerInGroup.Instance.GetPlayerInfosInGroup(m_RoleAttribute.m_Player.m_GroupID);
		if (pInfos != null && pInfos.Length > 0)
		{
			foreach (PlayerInfo p in pInfos)
			{
				try
				{
					this.RPC("RPC_OnDirectionInputChanged", p.objid, (int)m_DirectionInput, pos, rot);
				}
				catch
				{
					UnityEngine.Debug.Log("There was no pInfo.m_Player!");
				}
			}
		}
	}

	/// <summary>
	/// A non-zero direction sends OnMove to this object and its children. On copies without input,
	/// rotation and height are taken at once and the horizontal gap is kept for Update. For
	/// example, at (0,0,0) receiving (3,2,4) sets y to 2 and stores (3,0,4), magnitude 5, which is
	/// not above 5, so no warning is logged.
	/// </summary>
	[RPC]
	private void RPC_OnDirectionInputChanged(int directionInput, Vector3 pos, Quaternion rot)
	{
		if ((int)directionInput != (int)PlayerInPut.DirectionInput.MI_zero)
		{
			this.BroadcastMessage("OnMove", SendMessageOptions.DontRequireReceiver);
		}
		
		if (!m_GetInput)
		{
			m_TargetQuaternion = rot;
			this.transform.rotation = rot;
			
			m_CorrectionPosition = pos;
			m_CorrectionDirection = pos - this.transform.position;
			m_CorrectionDirection.y = 0;
			this.transform.position = new Vector3(this.transform.position.x, pos.y,this.transform.position.z);
			if (m_CorrectionDirection.magnitude > LOCOMOTIONERRORMAX)
			{
				Debug.LogWarning("The Locomotion magnitude is too big!");
			}
		}

		m_DirectionInput = (PlayerInPut.DirectionInput)directionInput;
		m_DirectionInputOld = m_DirectionInput;

		// Directions are in local space (x right, z forward). Diagonals are normalized, so (1,0,1)
		// becomes about (0.707,0,0.707) and diagonal speed matches straight speed. The backward
		// cases make Update use the back speed, and the default case leaves the move vector
		// unchanged.
		switch (m_DirectionInput)
		{
		case PlayerInPut.DirectionInput.MI_backward:
			m_MoveDirectionInput = new Vector3(0,0,-1).normalized;
			m_IsRunBack = true;
			break;
		case PlayerInPut.DirectionInput.MI_left_back:
			m_MoveDirectionInput = new Vector3(-1,0,-1).normalized;
			m_IsRunBack = true;
			break;
		case PlayerInPut.DirectionInput.MI_right_back:
			m_MoveDirectionInput = new Vector3(1,0,-1).normalized;
			m_IsRunBack = true;
			break;
			
		case PlayerInPut.DirectionInput.MI_forward:
			m_MoveDirectionInput = new Vector3(0,0,1).normalized;
			m_IsRunBack = false;
			break;
		case PlayerInPut.DirectionInput.MI_left:
			m_MoveDirectionInput = new Vector3(-1,0,0).normalized;
			m_IsRunBack = false;
			break;
		case PlayerInPut.DirectionInput.MI_left_front:
			m_MoveDirectionInput = new Vector3(-1,0,1).normalized;
			m_IsRunBack = false;
			break;
	
		case PlayerInPut.DirectionInput.MI_right:
			m_MoveDirectionInput = new Vector3(1,0,0).normalized;
			m_IsRunBack = false;
			break;
		case PlayerInPut.DirectionInput.MI_right_front:
			m_MoveDirectionInput = new Vector3(1,0,1).normalized;
			m_IsRunBack = false;
			break;

		case PlayerInPut.DirectionInput.MI_zero:
			m_MoveDirectionInput = new Vector3(0,0,0).normalized;
			m_IsRunBack = false;
			break;
		default:
			m_IsRunBack = false;
			break;
		}
	}
	/// <summary>
	/// Only jump and roll act at once, and only when their checks pass; the other states are just
	/// stored.
	/// </summary>
	public void OnMoveStateInputChanged(PlayerInPut.MoveStateInput moveStateInput)
	{
		m_MoveStateInput = moveStateInput;
		switch (m_MoveStateInput)
		{
		case PlayerInPut.MoveStateInput.MSI_idle:
			break;
		case PlayerInPut.MoveStateInput.MSI_jump:
			if (IsCanJump())
			{
				DoJump();
			}
			break;
		case PlayerInPut.MoveStateInput.MSI_roll:
			if (IsCanRoll())
			{
				DoRoll();
			}
			break;
		case PlayerInPut.MoveStateInput.MSI_run:
			break;
		case PlayerInPut.MoveStateInput.MSI_DoubleJump:
			break;
		default:
			break;
		}
	}
#endregion
	
	void Update()
	{
		//Check is other player
		Vector3 correction = Vector3.zero;
		Vector3 MoveDirection = Vector3.zero;
		float runSpeed = m_RunSpeed;
		if (!m_GetInput)
		{
			if (transform.rotation != m_TargetQuaternion && m_DirectionInput == PlayerInPut.DirectionInput.MI_zero)
			{
				// Turn rate is eight times the remaining angle, clamped to 100..1000 degrees per
				// second, then turned into a lerp fraction. For a 30° gap: 240°/s, and at 0.02 s
				// that is 4.8°, so tRotate = 0.16.
				float diffrotSpeed = Quaternion.Angle(transform.rotation, m_TargetQuaternion) * 8;
				if (diffrotSpeed < 100f)
				{
					diffrotSpeed = 100f;
				}
				if (diffrotSpeed > 1000)
				{
					diffrotSpeed = 1000f;
				}
				float tRotate = Time.deltaTime * diffrotSpeed / Quaternion.Angle(transform.rotation, m_TargetQuaternion);
				if (tRotate > 1)
				{
					tRotate = 1f;
				}
				transform.rotation = Quaternion.Lerp(transform.rotation, m_TargetQuaternion, tRotate);
			}
			
			// Small offsets are walked off at m_RunSpeed and added as a world-space velocity. With
			// offset 0.1, speed 6 and 0.02 s, the step of 0.12 would overshoot, so the velocity
			// becomes 0.1/0.02 = 5 and the offset ends this frame.
			float magnitude = Vector3.Magnitude(m_CorrectionDirection);
			if (magnitude != 0)
			{
				if (magnitude > m_MaxCorrectionMagnitude)
				{
					transform.position = m_CorrectionPosition;
					m_CorrectionDirection = Vector3.zero;
				}
				else
				{
					correction = m_CorrectionDirection;
					correction = correction.normalized * runSpeed;
					if (Vector3.Magnitude(correction * Time.deltaTime) > magnitude)
					{
						correction = m_CorrectionDirection / Time.deltaTime;
						m_CorrectionDirection = Vector3.zero;
					}
					else
					{
						m_CorrectionDirection -= correction * Time.deltaTime;
					}
				}
			}
		}

		// While control is taken away, the character moves along the world-space
		// m_MoveRelativeDirection with gravity; the return skips input movement and the network
		// correction.
		if (!m_CharacterCanControl)
		{
			if (!m_CharacterController.isGrounded)
				m_MoveDirectionY -= m_Gravity * Time.deltaTime;
			
			Vector3 direction = m_MoveRelativeDirection * m_RunSpeed;
			direction.y = m_MoveDirectionY;
			m_CharacterController.Move(direction * Time.deltaTime);
			Debug.Log(direction+":"+direction * Time.deltaTime);
			return;
		}
		

		// A roll moves along m_RollDirection in local space at base speed and restarts the roll
		// animation every frame until m_Rolling clears.
		if (m_Rolling)
		{
			if (!m_CharacterController.isGrounded)
				m_MoveDirectionY -= m_Gravity * Time.deltaTime;
			
			Vector3 direction = transform.TransformDirection(m_RollDirection) * m_RunSpeedBase;
			direction.y = m_MoveDirectionY;
			m_CharacterController.Move(direction * Time.deltaTime);
			if (null == m_LocomotionAnimation)
			{
				m_LocomotionAnimation = this.GetComponentInChildren<CharacterAnimation>();
			}
			if (m_LocomotionAnimation)
			{
				m_LocomotionAnimation.Roll(m_DirectionInput);
			}
			return;
		}
		if (m_IsRunBack)
		{
			runSpeed = m_BackSpeed;
		}
		// In the air, horizontal speed drops to 80% while vertical speed is non-zero. The jump
		// state is up above the threshold, down below its negative, and top in between. A missing
		// animation is fetched from the children instead, so that frame plays nothing.
		if (!m_CharacterController.isGrounded)
		{
			if (m_Gravity > 0)
			{
				if (m_MoveDirectionY != 0)
				{
					runSpeed *= 0.8f;
				}
				m_MoveDirectionY -= m_Gravity * Time.deltaTime;
				if (!m_SkillAniPlaying)
				{
					if (m_MoveDirectionY > m_MoveDirectionYChangeAct)
					{
						m_JumpState = PlayerInPut.JumpState.JS_Up;
						if (m_LocomotionAnimation != null)
						{
							m_LocomotionAnimation.Jump(PlayerInPut.JumpState.JS_Up);
						}
						else
						{
							m_LocomotionAnimation = this.GetComponentInChildren<CharacterAnimation>();
						}
					}
					else if (m_MoveDirectionY < -m_MoveDirectionYChangeAct)
					{
						m_JumpState = PlayerInPut.JumpState.JS_Down;
						if (m_LocomotionAnimation != null)
						{
							m_LocomotionAnimation.Jump(PlayerInPut.JumpState.JS_Down);
						}
						else
						{
							m_LocomotionAnimation = this.GetComponentInChildren<CharacterAnimation>();
						}
					}
					else
					{
						m_JumpState = PlayerInPut.JumpState.JS_Top;
						if (m_LocomotionAnimation != null)
						{
							m_LocomotionAnimation.Jump(PlayerInPut.JumpState.JS_Top);
						}
						else
						{
							m_LocomotionAnimation = this.GetComponentInChildren<CharacterAnimation>();
						}
					}
				}
			}
		}
		else
		{
			// Landing after a down or top state starts a timer of m_JumpLandingAnimationTime that
			// calls ResetJumpLanding, and speed is halved until it runs out.
			if (m_MoveDirectionY < m_DownSpeedMax)
			{
				m_MoveDirectionY = m_DownSpeedMax;
			}
			if (m_JumpState == PlayerInPut.JumpState.JS_Down ||
			    m_JumpState == PlayerInPut.JumpState.JS_Top ||
			    m_IsJumpLanding
			    )
			{
				if (!m_IsJumpLanding)
				{
					m_IsJumpLanding = true;
					this.Invoke("ResetJumpLanding", m_JumpLandingAnimationTime);
					m_JumpState = PlayerInPut.JumpState.JS_Landing;
					if (m_LocomotionAnimation != null)
					{
						m_LocomotionAnimation.Jump(PlayerInPut.JumpState.JS_Landing);
					}
					else
					{
						m_LocomotionAnimation = this.GetComponentInChildren<CharacterAnimation>();
					}
				}
				runSpeed = runSpeed/2;
			}
			else if(m_LocomotionAnimation != null)
			{
				m_LocomotionAnimation.Run(m_DirectionInput, m_MouseX);
			} 
			else {
				m_LocomotionAnimation = this.GetComponentInChildren<CharacterAnimation>();
			}
		}		

		// When movement is blocked, horizontal motion is zero, but vertical speed is still applied
		// so gravity keeps working.
		if (!m_RoleAttribute.CanMove())
		{
			MoveDirection.x = 0;
			MoveDirection.z = 0;
			
		}
		else
		{
			MoveDirection = m_MoveDirectionInput * runSpeed;
		}
		
		MoveDirection.y =m_MoveDirectionY;
		// The move vector is local, so TransformDirection turns it with the facing; the correction
		// is already in world space and is added afterwards.
		MoveDirection = transform.TransformDirection(MoveDirection)+ correction;	
		m_CharacterController.Move(MoveDirection * Time.deltaTime);
		
		// Anything that falls below -20000 is put back at a local height of 100.
		if (this.transform.localPosition.y < -20000)
		{
			this.transform.localPosition = new Vector3(this.transform.localPosition.x, 100, this.transform.localPosition.z);
		}
	}	
	/// <summary>
	/// Only pitches m_LookAt. The angle is negated because a positive Euler X tilts downward in
	/// Unity, so positive mouse movement looks up.
	/// </summary>
	public void OnCharacterTurnY(float mouseY)
	{
		if (!m_RoleAttribute.CanTurn())
		{
			return;
		}
		if (m_GetInput)
		{
			m_MouseY += mouseY* m_sensitivityY;
			m_MouseY = Mathf.Clamp(m_MouseY, m_minimumY, m_maximumY);
			m_LookAt.transform.localEulerAngles = new Vector3(-m_MouseY, 0, 0);
		}
	}
	/// <summary>
	/// Turns the body at once. While the mouse moves, a turn is sent at most every 0.2 s; when the
	/// delta is zero, the final rotation is sent if it changed, so receivers end on the exact
	/// heading.
	/// </summary>
	public void OnCharacterTurnX(float mouseX)
	{
		if (!m_RoleAttribute.CanTurn())
		{
			return;
		}
		m_MouseX = mouseX;
		if (m_GetInput && m_RoleAttribute.CanTurn())
		{
			if (mouseX != 0)
			{
				try
				{
					// Any failure updating the sight is ignored so that the turn still happens.
					warGUIFrontSight.Instance.GetSightRot(mouseX);
				}
				catch
				{
				}
				transform.Rotate(0, mouseX*m_sensitivityX, 0);
				if (!m_IsSendTurn)
				{
					m_IsSendTurn = true;
					this.Invoke("ResetSendTurn", 0.2f);
					if (m_TargetQuaternion != transform.rotation)
					{
						m_TargetQuaternion = transform.rotation;
						this.RPC("RPC_CharacterTurnX", RPCMode.Server, transform.position, transform.rotation);
					}
				}
			}
			else
			{
				if (m_TargetQuaternion != transform.rotation)
				{
					m_TargetQuaternion = transform.rotation;
					this.RPC("RPC_CharacterTurnX", RPCMode.Server, transform.position, transform.rotation);
				}
			}
		}
	}
	
	/// <summary>
	/// Server side: applies the turn to the server's copy, then forwards it to every group member
	/// except the sender.
	/// </summary>
	[RPC]
	private void RPC_CharacterTurnX(Vector3 pos, Quaternion rot)
	{
		PlayerInfo[] pInfos = SpawnPlayerInGroup.Instance.GetPlayerInfosInGroup(m_RoleAttribute.m_Player.m_GroupID);
		//Now,local also correct
		RPC_OnCharacterTurnX(pos, rot);
		foreach (PlayerInfo p in pInfos)
		{
			if (p.objid != m_RoleAttribute.m_Player.objid)
			{
				this.RPC("RPC_OnCharacterTurnX", p.objid, pos, rot);
			}
		}
	}
	
	/// <summary>
	/// Applies the same position correction as a direction change. While moving, the rotation is
	/// taken at once; while idle, only the target is set and Update eases toward it.
	/// </summary>
	[RPC]
	private void RPC_OnCharacterTurnX(Vector3 pos, Quaternion rot)
	{
		m_CorrectionPosition = pos;
		m_CorrectionDirection = pos - this.transform.position;
		m_CorrectionDirection.y = 0;
		this.transform.position = new Vector3(this.transform.position.x, pos.y,this.transform.position.z);
		if (m_CorrectionDirection.magnitude > LOCOMOTIONERRORMAX)
		{
			Debug.LogWarning("The Locomotion magnitude is too big!");
		}
		if ((int)m_DirectionInput != (int)PlayerInPut.DirectionInput.MI_zero)
		{
			m_TargetQuaternion = rot;
			this.transform.rotation = rot;
		}
		else
		{
			m_TargetQuaternion = rot;
		}
	}
	private void ResetSendTurn()
	{
		m_IsSendTurn = false;
	}
	#region Character Exteral Action
	/// <summary>
	/// The back speed is 80% of the run speed, so 5 gives 4. m_RunSpeedOld keeps the value so
	/// ResetCanControl can restore it.
	/// </summary>
	public override void OnSpeedChanged(float wspd, float brspd)
	{
		m_RunSpeedOld = wspd;
		m_RunSpeed = wspd;
		m_BackSpeed = m_RunSpeed*0.8f;
	}
	
	
	
	/// <summary>
	/// Speed zero or less teleports to tpos and lifts the character onto terrain. First a 50-unit
	/// ray is cast down from tpos; if no hit is marked as terrain, a 100-unit ray is cast from 100
	/// units above along local up. The first terrain hit in the unsorted RaycastAll array is used,
	/// and height is only ever raised.
	/// </summary>
	public override void OnCharacterMoveRelativePos(int spk, Vector3 tpos, float pp, float spd)
	{
		if (spd <= 0)
		{
			this.transform.position = tpos;
			float getY = 0;
			RaycastHit[] retHits = Physics.RaycastAll(this.transform.position, new Vector3(0, -1, 0), 50);
			if (retHits.Length > 0)
			{
				foreach (RaycastHit retHit in retHits)
				{
					ObjAttribute obj_a = retHit.collider.gameObject.GetComponent<ObjAttribute>();
					if (obj_a && obj_a.m_ObjAttributeType == ObjAttributeType.OAT_Terrain)
					{
						getY = retHit.point.y+0.1f;
						break;
					}
				}
			}
			
			if (getY == 0)
			{
				Vector3 pos = this.transform.TransformPoint(new Vector3(0,100,0));
				retHits = Physics.RaycastAll(pos, new Vector3(0, -1, 0), 100);
				if (retHits.Length > 0)
				{
					foreach (RaycastHit retHit in retHits)
					{
						ObjAttribute obj_a = retHit.collider.gameObject.GetComponent<ObjAttribute>();
						if (obj_a && obj_a.m_ObjAttributeType == ObjAttributeType.OAT_Terrain)
						{
							getY = retHit.point.y+0.1f;
							break;
						}
					}
				}
				
				
			}
			if (this.transform.position.y < getY)
			{
				this.transform.position = new Vector3(this.transform.position.x, getY, this.transform.position.z);
			}
			
			return;
		}
		
		// A positive speed takes control away for distance/speed seconds, such as 10 units at 5
		// giving 2 s. Update moves along the stored direction until ResetCanControl runs.
		SetCannotControl();
		m_RunSpeed = spd;
		
		float cptime = Vector3.Distance(tpos, this.transform.position)/spd;
		this.Invoke("ResetCanControl", cptime);
		
		m_MoveRelativeDirection = (tpos - this.transform.position).normalized;
		
		Debug.Log(cptime+":"+m_MoveRelativeDirection);
	}
	/// <summary>
	/// Also sends a zero direction, so the character stops here and on every copy that receives it.
	/// </summary>
	public override void StopControl()
	{
		base.StopControl();
		OnDirectionInputChanged(PlayerInPut.DirectionInput.MI_zero);
	}
	/// <summary>
	/// Restores the speed saved by OnSpeedChanged and clears the direction that Update used while
	/// control was taken away.
	/// </summary>
	public override void ResetCanControl()
	{
		base.ResetCanControl();
		m_RunSpeed = m_RunSpeedOld;
		m_MoveRelativeDirection = Vector3.zero;
	}
	#endregion
}
