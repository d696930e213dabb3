/*
 * Drives a character's movement, facing and camera pitch, and mirrors them to other peers over
 * RPC. Local input reaches the class through callbacks registered on PlayerInPut. Direction
 * changes are applied locally first, then sent to other peers. Copies that take no input
 * (m_GetInput false) snap their rotation and smooth out position error using the sent pose. Update
 * moves the CharacterController each frame, while robots follow a NavMeshAgent and only derive an
 * animation direction from the mesh rotation. Mounting the skate carrier reparents the mesh and
 * look-at under the carrier and routes direction and turn messages to its SkateOperateDriving
 * until dismount.
 */
using System.Collections;
using UnityEngine;

public class CharacterOperateDriving : Locomotion_Base
{
	public enum Carrier
	{
		Default,
		Skate,
		Sword
	}

	/// <summary>
	/// Set to Skate in OnSkate and back to Default in OffSkate. While it is Skate, Update returns
	/// early and jumping is refused.
	/// </summary>
	public CharacterOperateDriving.Carrier m_Carrier;

	public GameObject m_LookAt;

	/// <summary>
	/// Only ever cleared, in StopControl.
	/// </summary>
	private bool IsAutoDrive;

	public NavMeshAgent m_NavMeshAgent;

	public AutoFighting autoFighting;

	public RoleSkillControl skillControl;

	public SkillIncant skillIncant;

	public SkillDischarge skillDischarge;

	private Transform m_PlayerMesh;

	/// <summary>
	/// Horizontal offset from this transform to the last position received by RPC. Update consumes
	/// it gradually, or snaps when it exceeds m_MaxCorrectionMagnitude.
	/// </summary>
	private Vector3 m_CorrectionDirection = Vector3.zero;

	/// <summary>
	/// Last position received by RPC. Update jumps straight to it when the remaining correction is
	/// too large to smooth.
	/// </summary>
	private Vector3 m_CorrectionPosition = Vector3.zero;

	public AIOfCharacter m_AFC;

	public PlayerInPut.DirectionInput OldDirection;

	public PlayerInPut.DirectionInput CurrentDirection;

	public bool m_RegCallBack;

	/// <summary>
	/// Horizontal error, in world units, above which a received direction update teleports the
	/// character. For example, 5 means a copy more than 5 units off snaps to the sent position.
	/// </summary>
	public float LOCOMOTIONERRORMAX = 5f;

	public string m_PlayerCarriername = "skate_idle";

	public float m_PCScale = 1f;

	public float m_sensitivityX = 1f;

	public float m_sensitivityY = 1f;

	public float m_minimumY = -45f;

	public float m_maximumY = 45f;

	/// <summary>
	/// Local position of the LookAt transform saved when mounting, so OffSkate can restore it after
	/// reparenting.
	/// </summary>
	private Vector3 TempLookAtPos = Vector3.zero;

	private Vector3 TempCharacterMeshPos = Vector3.zero;

	/// <summary>
	/// Carrier prefab filled in by the LoadCarrier coroutine. Mounting and the carrier RPC do
	/// nothing while it is null.
	/// </summary>
	public GameObject m_PlayerCarrier;

	/// <summary>
	/// Live carrier instance, parented to this character. Non-null exactly while mounted.
	/// </summary>
	private GameObject m_PC;

	private Vector3 AutoTargetPos = default(Vector3);

	private Quaternion AutoTargetRot = default(Quaternion);

	private Quaternion LastRoation = Quaternion.identity;

	private PlayerInPut.DirectionInput m_LastDirectionInput;

	private bool m_IsAutoSendTurn;

	public bool useScenesSet;

	/// <summary>
	/// Accumulated camera pitch in degrees, kept inside m_minimumY..m_maximumY.
	/// </summary>
	private float m_MouseY;

	/// <summary>
	/// Baseline pitch limits. SetYTrip widens the clamp relative to these, so widening twice never
	/// compounds.
	/// </summary>
	private float minimumYOld;

	private float maxmumYOld;

	/// <summary>
	/// Throttle flags for turn RPCs. m_IsSendTurn blocks sending for 0.5 s, and needSendTurn
	/// records that a turn happened during that window.
	/// </summary>
	private bool m_IsSendTurn;

	private bool needSendTurn;

	public float m_MouseX;

	/// <summary>
	/// Rotation that remote copies ease toward in Update. Locally it holds the last rotation that
	/// was sent.
	/// </summary>
	private Quaternion m_TargetQuaternion = Quaternion.identity;

	public void CarrierCon()
	{
	}

	/// <summary>
	/// Fills any reference left empty in the inspector from components on this object or its
	/// children. It saves the pitch limits before any trap toggle can change them, then registers
	/// the input, speed-change and trap callbacks.
	/// </summary>
	private void Awake()
	{
		if (m_PlayerInput == null)
		{
			m_PlayerInput = GetComponent<PlayerInPut>();
		}
		if (null == m_CharacterController)
		{
			m_CharacterController = GetComponent<CharacterController>();
		}
		if (null == m_RoleAttribute)
		{
			m_RoleAttribute = GetComponent<RoleAttribute>();
		}
		if (null == m_LocomotionAnimation)
		{
			m_LocomotionAnimation = GetComponentInChildren<CharacterAnimation>();
		}
		if (null == skillControl)
		{
			skillControl = GetComponent<RoleSkillControl>();
		}
		if (null == skillIncant)
		{
			skillIncant = GetComponent<SkillIncant>();
		}
		if (null == skillDischarge)
		{
			skillDischarge = GetComponent<SkillDischarge>();
		}
		if (null == m_NavMeshAgent)
		{
			m_NavMeshAgent = GetComponent<NavMeshAgent>();
		}
		if (null == m_PlayerMesh)
		{
			m_PlayerMesh = base.transform.FindChild("PlayerMesh");
		}
		if (null == m_AFC)
		{
			m_AFC = GetComponent<AIOfCharacter>();
		}
		if (null == autoFighting)
		{
			autoFighting = GetComponent<AutoFighting>();
		}
		minimumYOld = m_minimumY;
		maxmumYOld = m_maximumY;
		SetInputCallBack();
		m_RoleAttribute.AddSpeedChangedEvent(OnSpeedChanged);
		if ((bool)warGUIStarting.Instance)
		{
			warGUIStarting.Instance.initontrap(SetYTrip);
		}
	}

	/// <summary>
	/// The argument is not used, and the skate bundle is loaded asynchronously. m_PlayerCarrier
	/// stays null until the download finishes, so early mount requests are ignored.
	/// </summary>
	public void LoadCarrier(int propid)
	{
		StartCoroutine(LoadCarrier());
	}

	/// <summary>
	/// m_RegCallBack makes this idempotent, so calling it twice does not register the handlers
	/// twice. It only acts for the input-owning instance with a PlayerInPut present.
	/// </summary>
	public void SetInputCallBack()
	{
		if (!m_RegCallBack && m_GetInput && base.m_PlayerInput)
		{
			m_RegCallBack = true;
			m_PlayerInput.SetMoveStateInput(OnMoveStateInputChanged);
			m_PlayerInput.SetPlayerCarrier(OnPlayerCarrier);
			m_PlayerInput.SetDirectionInput(OnDirectionInputChanged);
			m_PlayerInput.SetMouseXChange(OnCharacterTurnX);
			m_PlayerInput.SetMouseYChange(OnCharacterTurnY);
		}
	}

	/// <summary>
	/// Mirror of SetInputCallBack that removes the same five handlers. It only runs when they were
	/// registered.
	/// </summary>
	public void DelInputCallBack()
	{
		if (m_RegCallBack && m_GetInput && base.m_PlayerInput)
		{
			m_RegCallBack = false;
			m_PlayerInput.DelMoveStateInput(OnMoveStateInputChanged);
			m_PlayerInput.DelPlayerCarrier(OnPlayerCarrier);
			m_PlayerInput.DelDirectionInput(OnDirectionInputChanged);
			m_PlayerInput.DelMouseXChange(OnCharacterTurnX);
			m_PlayerInput.DelMouseYChange(OnCharacterTurnY);
		}
	}

	private IEnumerator LoadCarrier()
	{
		// On success the bundle's main asset becomes the carrier prefab. Unload(false) then frees
		// the bundle while keeping the loaded prefab usable.
		WWW www = BundleLoad.GetAssetBundle("skate/skate_prefab.unity3d", ServerConfig.Instance.version, false);
		yield return www;
		if (string.IsNullOrEmpty(www.error))
		{
			m_PlayerCarrier = (GameObject)www.assetBundle.mainAsset;
			www.assetBundle.Unload(false);
		}
		else
		{
			Debug.LogError("Come to WWW error :" + www.error);
		}
	}

	/// <summary>
	/// Jumping requires ground contact, no landing or roll in progress, control, a living role, and
	/// no carrier.
	/// </summary>
	public override bool IsCanJump()
	{
		if (m_CharacterController.isGrounded && !m_IsJumpLanding && m_RoleAttribute.CanMove() && !m_Rolling && m_CharacterCanControl && !m_RoleAttribute.IsWaitDead() && m_Carrier == Carrier.Default)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Asks the server to toggle the carrier. The flag is true when no carrier instance exists,
	/// which means a mount is requested.
	/// </summary>
	public override void OnPlayerCarrier()
	{
		ObjectExtend.RPC(this, "RPC_OnPlayerCarrier", RPCMode.Server, new object[] { m_PC == null });
	}

	public PlayerInPut.DirectionInput GetLastDirectionInput()
	{
		return m_LastDirectionInput;
	}

	/// <summary>
	/// Receives the carrier toggle: up mounts and false dismounts. Nothing happens until the
	/// carrier prefab has loaded.
	/// </summary>
	[RPC]
	private void RPC_OnPlayerCarrierBack(bool up)
	{
		if ((bool)m_PlayerCarrier)
		{
			if (up)
			{
				OnSkate();
			}
			else
			{
				OffSkate();
			}
		}
	}

	/// <summary>
	/// Refuses to mount when a carrier already exists or the role is dead or waiting to die.
	/// </summary>
	public void OnSkate()
	{
		if (!m_PlayerCarrier)
		{
			return;
		}
		if (!(m_PC == null) || m_RoleAttribute.IsWaitDead() || m_RoleAttribute.IsDead())
		{
			return;
		}
		if (m_RoleAttribute.IsMine())
		{
			if ((bool)warGUIFrontSight.Instance)
			{
				warGUIFrontSight.Instance.SetSightType(warGUIFrontSight.SightType.CarryTool);
			}
		}
		GameObject m_ChangeAnimalEffect = GetComponent<RoleAttribute>().m_ChangeAnimalEffect;
		GameObject gameObject = null;
		if ((bool)m_ChangeAnimalEffect && !gameObject)
		{
			gameObject = (Object.Instantiate(m_ChangeAnimalEffect, base.transform.position, base.transform.rotation) as GameObject);
		}
		// Remembers the direction held at mount time, which GetLastDirectionInput hands out later.
		m_LastDirectionInput = m_PlayerInput.GetCharacterDirectionInput();
		m_PC = (Object.Instantiate(m_PlayerCarrier, base.transform.position, base.transform.localRotation) as GameObject);
		Transform transform = GetComponent<GameObjectQuote>().CharacterMesh.transform;
		// The mesh and look-at local positions are saved before reparenting them under the
		// carrier.
		TempCharacterMeshPos = transform.localPosition;
		Transform transform2 = GetComponent<GameObjectQuote>().LookAt.transform;
		TempLookAtPos = transform2.localPosition;
		// The carrier is zeroed under this transform before the mesh and look-at are attached,
		// then raised one unit. The attached parts therefore rise with it.
		m_PC.transform.parent = base.transform;
		m_PC.transform.localPosition = Vector3.zero;
		m_PC.transform.localRotation = Quaternion.identity;
		transform2.parent = m_PC.transform;
		transform.parent = m_PC.transform;
		m_PC.transform.localPosition = Vector3.up;
		RoleSkillControl component = GetComponent<RoleSkillControl>();
		NetworkView component2 = m_PC.GetComponent<NetworkView>();
		if (null == component2)
		{
			Debug.LogError("Error while spawning player, prefab should have network views!");
		}
		else
		{
			m_Carrier = Carrier.Skate;
			// Releases any held left-fire before riding.
			component.OnKeyFireLeftUp();
			if ((bool)m_PC)
			{
				m_PC.GetComponent<SkateOperateDriving>().CarryObject(base.gameObject, true);
			}
			if ((bool)base.m_PlayerInput && m_GetInput)
			{
				// While riding, direction keys no longer reach OnDirectionInputChanged here.
				// Received direction RPCs are forwarded to the carrier instead.
				m_PlayerInput.DelDirectionInput(OnDirectionInputChanged);
			}
		}
	}

	/// <summary>
	/// Undoes OnSkate: it returns the look-at and mesh to this transform, releases the carrier,
	/// re-enables direction input and destroys the instance.
	/// </summary>
	public void OffSkate()
	{
		if (!(m_PC != null))
		{
			return;
		}
		Transform transform = GetComponent<GameObjectQuote>().LookAt.transform;
		Transform transform2 = GetComponent<GameObjectQuote>().CharacterMesh.transform;
		transform.parent = base.transform;
		transform2.parent = base.transform;
		// The look-at goes back to its saved local position, while the mesh is reset to the local
		// origin with no rotation.
		transform.localPosition = TempLookAtPos;
		transform2.localPosition = Vector3.zero;
		transform2.localRotation = Quaternion.identity;
		m_PC.GetComponent<SkateOperateDriving>().CarryObject(base.gameObject, false);
		m_Carrier = Carrier.Default;
		if ((bool)base.m_PlayerInput && m_GetInput)
		{
			m_PlayerInput.SetDirectionInput(OnDirectionInputChanged);
			// The carrier's current direction is adopted and broadcast at once, so walking
			// continues seamlessly in the direction ridden.
			m_DirectionInput = m_PC.GetComponent<SkateOperateDriving>().GetDirection();
			OnDirectionInputChanged(m_DirectionInput);
		}
		if (m_RoleAttribute.m_Player != null && m_RoleAttribute.IsMine() && (bool)warGUIFrontSight.Instance)
		{
			// m_PlayerStateSettingTrap true selects the Sight reticle, and false selects Trap.
			if (((PlayerInfo)m_RoleAttribute.m_Player).m_PlayerStateSettingTrap)
			{
				warGUIFrontSight.Instance.SetSightType(warGUIFrontSight.SightType.Sight);
			}
			else
			{
				warGUIFrontSight.Instance.SetSightType(warGUIFrontSight.SightType.Trap);
			}
		}
		GameObject m_ChangeAnimalEffect = GetComponent<RoleAttribute>().m_ChangeAnimalEffect;
		GameObject gameObject = null;
		if ((bool)m_ChangeAnimalEffect && !gameObject)
		{
			gameObject = (Object.Instantiate(m_ChangeAnimalEffect, base.transform.position, base.transform.rotation) as GameObject);
		}
		Object.Destroy(m_PC);
		// Only the y and w components of the local rotation are copied into the new rotation, and
		// x and z are set to zero.
		base.transform.rotation = new Quaternion(0f, base.transform.localRotation.y, 0f, base.transform.localRotation.w);
		m_PC = null;
	}

	/// <summary>
	/// Same grounding, control and life checks as jumping, but allowed while on a carrier.
	/// </summary>
	public override bool IsCanRoll()
	{
		if (!m_CharacterController.isGrounded || !m_RoleAttribute.CanMove() || m_Rolling || !m_CharacterCanControl || m_RoleAttribute.IsDead() || m_RoleAttribute.IsWaitDead())
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Re-applies and re-broadcasts the last known direction.
	/// </summary>
	public override void OnResetStop()
	{
		OnDirectionInputChanged(m_DirectionInputOld);
	}

	/// <summary>
	/// Entry point for local direction input. It updates state and then broadcasts, but only once a
	/// local player with a role exists.
	/// </summary>
	public void OnDirectionInputChanged(PlayerInPut.DirectionInput directionInput)
	{
		m_DirectionInput = directionInput;
		m_DirectionInputOld = m_DirectionInput;
		if ((bool)SpawnPlayerInGroup.Instance)
		{
			PlayerInfo localPlayerInfo = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
			if (localPlayerInfo != null && localPlayerInfo.m_RoleAttribute != null)
			{
				// Applied locally through a direct call first, so the owner never waits on the
				// network. Other peers get the same call unless running stand-alone.
				RPC_OnDirectionInputChanged((int)m_DirectionInput, base.transform.position, base.transform.rotation);
				if (!ConfigSingle.stand_alone)
				{
					ObjectExtend.RPC(this, "RPC_OnDirectionInputChanged", RPCMode.Others, new object[] { (int)m_DirectionInput, base.transform.position, base.transform.rotation });
				}
			}
		}
	}

	/// <summary>
	/// Shared handler for direction messages. For robots the first argument is reused:
	/// SetDestination sends an object id there, which picks the auto-fight target.
	/// </summary>
	[RPC]
	private void RPC_OnDirectionInputChanged(int directionInput, Vector3 pos, Quaternion rot)
	{
		if (!m_RoleAttribute.IsRobot())
		{
			if (m_Carrier == Carrier.Skate && m_PC != null)
			{
				// While riding, direction updates belong to the carrier and this character's own
				// movement state is left untouched.
				m_PC.GetComponent<SkateOperateDriving>().OnDirectionInputChanged(directionInput, pos, rot);
				return;
			}
			// Any non-zero direction interrupts incanting and discharging skills.
			if (directionInput != 0)
			{
				if ((bool)skillIncant)
				{
					skillIncant.OnMove();
				}
				if ((bool)skillDischarge)
				{
					skillDischarge.OnMove();
				}
			}
			// Copies without input snap rotation and height immediately. Only the horizontal gap
			// is kept in m_CorrectionDirection, so Update can close it smoothly.
			if (!m_GetInput)
			{
				m_TargetQuaternion = rot;
				base.transform.rotation = rot;
				m_CorrectionPosition = pos;
				m_CorrectionDirection = pos - base.transform.position;
				m_CorrectionDirection.y = 0f;
				base.transform.position = new Vector3(base.transform.position.x, pos.y, base.transform.position.z);
				// Example: if the copy is 7 units off and LOCOMOTIONERRORMAX is 5, it teleports to
				// pos instead of sliding.
				if (m_CorrectionDirection.magnitude > LOCOMOTIONERRORMAX)
				{
					Debug.LogWarning("The Locomotion magnitude is too big!");
					base.transform.position = new Vector3(pos.x, pos.y, pos.z);
				}
			}
			m_DirectionInput = (PlayerInPut.DirectionInput)directionInput;
			m_DirectionInputOld = m_DirectionInput;
			// Maps the enum to a local-space unit vector. Diagonals are normalized, so (1,0,1)
			// becomes about (0.707,0,0.707) and keeps the same speed as straight moves. All three
			// backward directions set m_IsRunBack so Update uses m_BackSpeed.
			switch (m_DirectionInput)
			{
			case PlayerInPut.DirectionInput.MI_backward:
				m_MoveDirectionInput = new Vector3(0f, 0f, -1f).normalized;
				m_IsRunBack = true;
				break;
			case PlayerInPut.DirectionInput.MI_left_back:
				m_MoveDirectionInput = new Vector3(-1f, 0f, -1f).normalized;
				m_IsRunBack = true;
				break;
			case PlayerInPut.DirectionInput.MI_right_back:
				m_MoveDirectionInput = new Vector3(1f, 0f, -1f).normalized;
				m_IsRunBack = true;
				break;
			case PlayerInPut.DirectionInput.MI_forward:
				m_MoveDirectionInput = new Vector3(0f, 0f, 1f).normalized;
				m_IsRunBack = false;
				break;
			case PlayerInPut.DirectionInput.MI_left:
				m_MoveDirectionInput = new Vector3(-1f, 0f, 0f).normalized;
				m_IsRunBack = false;
				break;
			case PlayerInPut.DirectionInput.MI_left_front:
				m_MoveDirectionInput = new Vector3(-1f, 0f, 1f).normalized;
				m_IsRunBack = false;
				break;
			case PlayerInPut.DirectionInput.MI_right:
				m_MoveDirectionInput = new Vector3(1f, 0f, 0f).normalized;
				m_IsRunBack = false;
				break;
			case PlayerInPut.DirectionInput.MI_right_front:
				m_MoveDirectionInput = new Vector3(1f, 0f, 1f).normalized;
				m_IsRunBack = false;
				break;
			case PlayerInPut.DirectionInput.MI_zero:
				m_MoveDirectionInput = new Vector3(0f, 0f, 0f).normalized;
				m_IsRunBack = false;
				break;
			// Unknown values keep the previous move vector and only clear m_IsRunBack.
			default:
				m_IsRunBack = false;
				break;
			}
		}
		else
		{
			// Robots path toward the received position whenever the agent is usable.
			if (base.gameObject.activeSelf && (bool)m_NavMeshAgent && m_NavMeshAgent.enabled)
			{
				m_NavMeshAgent.SetDestination(pos);
			}
			// Zero or negative ids only move the robot and pick no target.
			if (directionInput <= 0)
			{
				return;
			}
			PlayerInfo playerInfo = SpawnPlayerInGroup.Instance.GetPlayerInfo(directionInput);
			if (playerInfo != null && (bool)playerInfo.m_RoleAttribute)
			{
				autoFighting.SetTarget(playerInfo.m_RoleAttribute);
			}
		}
	}

	/// <summary>
	/// Clears m_IsAutoSendTurn.
	/// </summary>
	private void ResetAutoSendTurn()
	{
		m_IsAutoSendTurn = false;
	}

	/// <summary>
	/// The animation is told about every move-state change first. Jump and roll then start only if
	/// their checks pass.
	/// </summary>
	public void OnMoveStateInputChanged(PlayerInPut.MoveStateInput moveStateInput)
	{
		if ((bool)m_LocomotionAnimation)
		{
			m_LocomotionAnimation.OnMoveStateInputChanged(moveStateInput);
		}
		m_MoveStateInput = moveStateInput;
		switch (m_MoveStateInput)
		{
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
		}
	}

	/// <summary>
	/// Per-frame movement. Robots are driven by the NavMeshAgent; riders return early. Everyone
	/// else moves the CharacterController from the current direction, gravity, jump state and
	/// network correction.
	/// </summary>
	private void Update()
	{
		if (m_RoleAttribute.IsRobot())
		{
			if (m_RoleAttribute.IsDead())
			{
				if ((bool)m_NavMeshAgent)
				{
					m_NavMeshAgent.speed = 0f;
				}
				CurrentDirection = PlayerInPut.DirectionInput.MI_zero;
				return;
			}
			// During a forced move the character falls under gravity and slides along
			// m_MoveRelativeDirection at m_RunSpeed, with the agent halted.
			if (!m_CharacterCanControl)
			{
				if (!m_CharacterController.isGrounded)
				{
					m_MoveDirectionY -= m_Gravity * Time.deltaTime;
				}
				Vector3 vector = m_MoveRelativeDirection * m_RunSpeed;
				vector.y = m_MoveDirectionY;
				m_NavMeshAgent.speed = 0f;
				CurrentDirection = PlayerInPut.DirectionInput.MI_zero;
				m_CharacterController.Move(vector * Time.deltaTime);
				return;
			}
			if (!m_RoleAttribute.CanMove())
			{
				m_NavMeshAgent.speed = 0f;
				CurrentDirection = PlayerInPut.DirectionInput.MI_zero;
				return;
			}
			if ((bool)m_PlayerMesh && m_NavMeshAgent.enabled)
			{
				// A remaining distance of zero means the agent has arrived, so the animation goes
				// idle.
				if (m_NavMeshAgent.remainingDistance == 0f)
				{
					CurrentDirection = PlayerInPut.DirectionInput.MI_zero;
				}
				else
				{
					// The mesh rotation's y component is bucketed in steps of 0.125, giving cases
					// -8..8. For example, y=0.3 gives (int)2.4=2, a front diagonal, and y=0.9
					// gives 7, backward at m_BackSpeed. The sign of w*y picks the side within a
					// bucket pair.
					float y = m_PlayerMesh.localRotation.y;
					float w = m_PlayerMesh.localRotation.w;
					switch ((int)(y / 0.125f))
					{
					case 0:
						CurrentDirection = PlayerInPut.DirectionInput.MI_forward;
						m_NavMeshAgent.speed = m_RunSpeed;
						break;
					case -2:
					case -1:
					case 1:
					case 2:
						if (w * y <= 0f)
						{
							CurrentDirection = PlayerInPut.DirectionInput.MI_left_front;
						}
						else
						{
							CurrentDirection = PlayerInPut.DirectionInput.MI_right_front;
						}
						m_NavMeshAgent.speed = m_RunSpeed;
						break;
					case -4:
					case -3:
					case 3:
					case 4:
						if (w * y < 0f)
						{
							CurrentDirection = PlayerInPut.DirectionInput.MI_right;
						}
						else
						{
							CurrentDirection = PlayerInPut.DirectionInput.MI_left;
						}
						m_NavMeshAgent.speed = m_RunSpeed;
						break;
					case -6:
					case -5:
					case 5:
					case 6:
						if (w * y < 0f)
						{
							CurrentDirection = PlayerInPut.DirectionInput.MI_right_back;
						}
						else
						{
							CurrentDirection = PlayerInPut.DirectionInput.MI_left_back;
						}
						m_NavMeshAgent.speed = m_RunSpeed;
						break;
					case -8:
					case -7:
					case 7:
					case 8:
						CurrentDirection = PlayerInPut.DirectionInput.MI_backward;
						m_NavMeshAgent.speed = m_BackSpeed;
						break;
					}
				}
				// The animation is only retriggered on change. When the animation reference is
				// missing, the direction stays unrecorded so the change is retried next frame.
				if (CurrentDirection != OldDirection)
				{
					if (m_LocomotionAnimation != null)
					{
						m_LocomotionAnimation.Run(CurrentDirection, 0f);
						OldDirection = CurrentDirection;
					}
					else
					{
						m_LocomotionAnimation = m_PlayerMesh.GetComponentInChildren<CharacterAnimation>();
					}
				}
			}
			return;
		}
		if (m_Carrier == Carrier.Skate)
		{
			return;
		}
		Vector3 vector2 = Vector3.zero;
		Vector3 vector4 = Vector3.zero;
		float num = m_RunSpeed;
		// Forced move for a player: gravity plus a slide along m_MoveRelativeDirection at the
		// current run speed, with no input handling.
		if (!m_CharacterCanControl)
		{
			if (!m_CharacterController.isGrounded)
			{
				m_MoveDirectionY -= m_Gravity * Time.deltaTime;
			}
			Vector3 vector5 = m_MoveRelativeDirection * num;
			vector5.y = m_MoveDirectionY;
			m_CharacterController.Move(vector5 * Time.deltaTime);
			return;
		}
		if (!m_RoleAttribute.CanMove())
		{
			return;
		}
		if (!m_GetInput)
		{
			// Turn speed is eight times the remaining angle, clamped to 100..1000 degrees per
			// second, and t is that frame's share of the angle. With 50 degrees left, speed is 400
			// and dt=0.02 turns 8 degrees (t=0.16). With 5 degrees left, speed clamps to 100 and
			// t=0.4.
			if (base.transform.rotation != m_TargetQuaternion)
			{
				float a = Quaternion.Angle(base.transform.rotation, m_TargetQuaternion);
				float num2 = a * 8f;
				if (num2 < 100f)
				{
					num2 = 100f;
				}
				if (num2 > 1000f)
				{
					num2 = 1000f;
				}
				float t = Time.deltaTime * num2 / Quaternion.Angle(base.transform.rotation, m_TargetQuaternion);
				if (t > 1f)
				{
					t = 1f;
				}
				base.transform.rotation = Quaternion.Lerp(base.transform.rotation, m_TargetQuaternion, t);
			}
			float num3 = Vector3.Magnitude(m_CorrectionDirection);
			if (num3 != 0f)
			{
				// Gaps beyond m_MaxCorrectionMagnitude teleport. Smaller ones are walked off at
				// run speed.
				if (num3 > m_MaxCorrectionMagnitude)
				{
					base.transform.position = m_CorrectionPosition;
					m_CorrectionDirection = Vector3.zero;
				}
				else
				{
					vector4 = m_CorrectionDirection;
					vector4 = vector4.normalized * num;
					// If this frame's step would overshoot, the velocity is set to cover exactly
					// the remainder. For example, with run speed 5 and dt 0.02 the step is 0.1; a
					// 0.06 gap yields gap/0.02, a speed of 3 for one frame.
					if (Vector3.Magnitude(vector4 * Time.deltaTime) > num3)
					{
						vector4 = m_CorrectionDirection / Time.deltaTime;
						m_CorrectionDirection = Vector3.zero;
					}
					else
					{
						m_CorrectionDirection -= vector4 * Time.deltaTime;
					}
				}
			}
		}
		// A roll moves along m_RollDirection at the base run speed, ignoring direction input, and
		// skips the rest of the frame.
		if (m_Rolling)
		{
			if (!m_CharacterController.isGrounded)
			{
				m_MoveDirectionY -= m_Gravity * Time.deltaTime;
			}
			Vector3 vector6 = base.transform.TransformDirection(m_RollDirection) * m_RunSpeedBase;
			vector6.y = m_MoveDirectionY;
			m_CharacterController.Move(vector6 * Time.deltaTime);
			if (null == m_LocomotionAnimation)
			{
				m_LocomotionAnimation = GetComponentInChildren<CharacterAnimation>();
			}
			if ((bool)m_LocomotionAnimation)
			{
				m_LocomotionAnimation.Roll(m_DirectionInput);
			}
			return;
		}
		if (m_IsRunBack)
		{
			num = m_BackSpeed;
		}
		if (!m_CharacterController.isGrounded)
		{
			if (m_Gravity > 0f)
			{
				// Any vertical motion in the air slows horizontal speed to 80%.
				if (m_MoveDirectionY != 0f)
				{
					num *= 0.8f;
				}
				m_MoveDirectionY -= m_Gravity * Time.deltaTime;
				if (!m_SkillAniPlaying)
				{
					// The sign and size of vertical speed relative to m_MoveDirectionYChangeAct
					// picks the up, down or top jump pose. No pose is set while an AIOfCharacter
					// is enabled.
					if (m_MoveDirectionY > m_MoveDirectionYChangeAct && !GetComponent<AIOfCharacter>().enabled)
					{
						m_JumpState = PlayerInPut.JumpState.JS_Up;
						if (m_LocomotionAnimation != null)
						{
							m_LocomotionAnimation.Jump(PlayerInPut.JumpState.JS_Up);
						}
						else
						{
							m_LocomotionAnimation = GetComponentInChildren<CharacterAnimation>();
						}
					}
					else if (m_MoveDirectionY < 0f - m_MoveDirectionYChangeAct && !GetComponent<AIOfCharacter>().enabled)
					{
						m_JumpState = PlayerInPut.JumpState.JS_Down;
						if (m_LocomotionAnimation != null)
						{
							m_LocomotionAnimation.Jump(PlayerInPut.JumpState.JS_Down);
						}
						else
						{
							m_LocomotionAnimation = GetComponentInChildren<CharacterAnimation>();
						}
					}
					else if (!GetComponent<AIOfCharacter>().enabled)
					{
						m_JumpState = PlayerInPut.JumpState.JS_Top;
						if (m_LocomotionAnimation != null)
						{
							m_LocomotionAnimation.Jump(PlayerInPut.JumpState.JS_Top);
						}
						else
						{
							m_LocomotionAnimation = GetComponentInChildren<CharacterAnimation>();
						}
					}
				}
			}
		}
		else
		{
			// While grounded, vertical speed is held no lower than m_DownSpeedMax.
			if (m_MoveDirectionY < m_DownSpeedMax)
			{
				m_MoveDirectionY = m_DownSpeedMax;
			}
			// Touching down after a fall or apex starts a landing that lasts
			// m_JumpLandingAnimationTime. Speed is halved for as long as landing is in progress.
			if (m_JumpState == PlayerInPut.JumpState.JS_Down || m_JumpState == PlayerInPut.JumpState.JS_Top || m_IsJumpLanding)
			{
				if (!m_IsJumpLanding)
				{
					m_IsJumpLanding = true;
					Invoke("ResetJumpLanding", m_JumpLandingAnimationTime);
					m_JumpState = PlayerInPut.JumpState.JS_Landing;
					if (m_LocomotionAnimation != null)
					{
						m_LocomotionAnimation.Jump(PlayerInPut.JumpState.JS_Landing);
					}
					else
					{
						m_LocomotionAnimation = GetComponentInChildren<CharacterAnimation>();
					}
				}
				num /= 2f;
			}
			else if (m_LocomotionAnimation != null)
			{
				// m_MouseX is passed along so the run animation can react to turning.
				m_LocomotionAnimation.Run(m_DirectionInput, m_MouseX);
			}
			else
			{
				m_LocomotionAnimation = GetComponentInChildren<CharacterAnimation>();
			}
		}
		if (!m_RoleAttribute.CanMove())
		{
			vector2.x = 0f;
			vector2.z = 0f;
		}
		else
		{
			vector2 = m_MoveDirectionInput * num;
		}
		vector2.y = m_MoveDirectionY;
		// Input velocity is local and turned to world space. The correction vector4 is already
		// world-space, so it is added afterwards.
		vector2 = base.transform.TransformDirection(vector2) + vector4;
		if (m_CharacterController.enabled)
		{
			m_CharacterController.Move(vector2 * Time.deltaTime);
		}
		// Falling below -20000 revives the character through RoleAttribute.
		if (base.transform.localPosition.y < -20000f)
		{
			m_RoleAttribute.Relive();
		}
	}

	/// <summary>
	/// Ignored unless useScenesSet. When applied, it also updates the baselines that SetYTrip
	/// widens from.
	/// </summary>
	public void SetYMinAndMax(float min, float max)
	{
		if (useScenesSet)
		{
			m_minimumY = min;
			minimumYOld = min;
			m_maximumY = max;
			maxmumYOld = max;
		}
	}

	/// <summary>
	/// Trap mode widens the pitch range by 15 degrees each side around the baselines; for example,
	/// -45..45 becomes -60..60. Turning it off restores the baselines.
	/// </summary>
	public void SetYTrip(bool istrap)
	{
		if (istrap)
		{
			m_minimumY = minimumYOld - 15f;
			m_maximumY = maxmumYOld + 15f;
		}
		else
		{
			m_minimumY = minimumYOld;
			m_maximumY = maxmumYOld;
		}
	}

	/// <summary>
	/// Mouse Y accumulates into m_MouseY and is clamped, then applied negated as pitch on m_LookAt.
	/// </summary>
	public void OnCharacterTurnY(float mouseY)
	{
		if (!m_RoleAttribute.CanTurn())
		{
			return;
		}
		if (m_GetInput)
		{
			m_MouseY += mouseY * m_sensitivityY;
			m_MouseY = Mathf.Clamp(m_MouseY, m_minimumY, m_maximumY);
			m_LookAt.transform.localEulerAngles = new Vector3(0f - m_MouseY, 0f, 0f);
		}
	}

	/// <summary>
	/// Sends at most one turn RPC per 0.5 s. A turn inside the window only sets needSendTurn, and
	/// ResetSendTurn then sends the latest rotation once. Nothing is sent when the rotation equals
	/// the last sent one.
	/// </summary>
	public void RotateChanged()
	{
		if (!m_IsSendTurn)
		{
			m_IsSendTurn = true;
			needSendTurn = false;
			Invoke("ResetSendTurn", 0.5f);
			if (m_TargetQuaternion != base.transform.rotation)
			{
				m_TargetQuaternion = base.transform.rotation;
				if (!ConfigSingle.stand_alone)
				{
					ObjectExtend.RPC(this, "RPC_OnCharacterTurnX", RPCMode.Others, new object[] { base.transform.position, base.transform.rotation });
				}
			}
		}
		else
		{
			needSendTurn = true;
		}
	}

	public void OnCharacterTurnX(float mouseX)
	{
		if (!m_RoleAttribute.CanTurn())
		{
			return;
		}
		// Stored even when zero, so the run animation in Update sees the turn stop.
		m_MouseX = mouseX;
		if (m_GetInput && m_RoleAttribute.CanTurn())
		{
			if (mouseX != 0f)
			{
				if ((bool)warGUIFrontSight.Instance)
				{
					warGUIFrontSight.Instance.GetSightRot(mouseX);
				}
				// Yaw is applied directly to this transform. RotateChanged runs on every call,
				// including zero input, so any unsent rotation still goes out.
				base.transform.Rotate(0f, mouseX * m_sensitivityX, 0f);
				RotateChanged();
			}
			else
			{
				RotateChanged();
			}
		}
	}

	/// <summary>
	/// Receives another peer's turn. While riding it goes to the carrier. Otherwise height snaps,
	/// and the horizontal gap is smoothed like a direction update but never teleported here.
	/// </summary>
	[RPC]
	private void RPC_OnCharacterTurnX(Vector3 pos, Quaternion rot)
	{
		if (m_PC != null)
		{
			m_PC.GetComponent<SkateOperateDriving>().OnSkateMouseX(pos, rot);
			return;
		}
		m_CorrectionPosition = pos;
		m_CorrectionDirection = pos - base.transform.position;
		m_CorrectionDirection.y = 0f;
		base.transform.position = new Vector3(base.transform.position.x, pos.y, base.transform.position.z);
		if (m_CorrectionDirection.magnitude > LOCOMOTIONERRORMAX)
		{
			Debug.LogWarning("The Locomotion magnitude is too big!");
		}
		// While moving, rotation snaps at once. While standing, only the target is set and Update
		// eases toward it.
		if (m_DirectionInput != 0)
		{
			m_TargetQuaternion = rot;
			base.transform.rotation = rot;
		}
		else
		{
			m_TargetQuaternion = rot;
		}
	}

	/// <summary>
	/// Ends the throttle window. If a turn was held back, it sends the current rotation and opens a
	/// new 0.5 s window.
	/// </summary>
	private void ResetSendTurn()
	{
		m_IsSendTurn = false;
		if (needSendTurn)
		{
			m_IsSendTurn = true;
			needSendTurn = false;
			m_TargetQuaternion = base.transform.rotation;
			ObjectExtend.RPC(this, "RPC_OnCharacterTurnX", RPCMode.Others, new object[] { base.transform.position, base.transform.rotation });
			Invoke("ResetSendTurn", 0.5f);
		}
	}

	public void SetCharacterTargetQuaternion(Quaternion target)
	{
		m_TargetQuaternion = target;
	}

	/// <summary>
	/// m_RunSpeedOld always takes the new speed so ResetCanControl can restore it. The live speed
	/// changes only while controllable, with back speed at 80%; for example, 6 gives 4.8.
	/// </summary>
	public override void OnSpeedChanged(float wspd, float brspd)
	{
		m_RunSpeedOld = wspd;
		if (IsCanControl())
		{
			m_RunSpeed = wspd;
			m_BackSpeed = m_RunSpeed * 0.8f;
		}
	}

	/// <summary>
	/// A speed of zero or less teleports to tpos. A positive speed removes control and walks there
	/// in a straight line until ResetCanControl.
	/// </summary>
	public override void OnCharacterMoveRelativePos(int spk, Vector3 tpos, float pp, float spd)
	{
		if (spd <= 0f)
		{
			base.transform.position = tpos;
			float y = 0f;
			// Terrain is searched first by casting 50 units down from the new position. When that
			// finds no terrain, y is still 0 and a second cast goes from 100 units above down 100
			// units. The character is only raised, to 0.1 above the hit, never lowered.
			RaycastHit[] array = Physics.RaycastAll(base.transform.position, Vector3.down, 50f);
			if (array.Length > 0)
			{
				RaycastHit[] array2 = array;
				foreach (RaycastHit raycastHit in array2)
				{
					ObjAttribute component = raycastHit.collider.gameObject.GetComponent<ObjAttribute>();
					if ((bool)component && component.m_ObjAttributeType == ObjAttributeType.OAT_Terrain)
					{
						y = raycastHit.point.y + 0.1f;
						break;
					}
				}
			}
			if (y == 0f)
			{
				array = Physics.RaycastAll(base.transform.TransformPoint(Vector3.up * 100f), Vector3.down, 100f);
				if (array.Length > 0)
				{
					RaycastHit[] array3 = array;
					foreach (RaycastHit raycastHit2 in array3)
					{
						ObjAttribute component2 = raycastHit2.collider.gameObject.GetComponent<ObjAttribute>();
						if ((bool)component2 && component2.m_ObjAttributeType == ObjAttributeType.OAT_Terrain)
						{
							y = raycastHit2.point.y + 0.1f;
							break;
						}
					}
				}
			}
			if (base.transform.position.y < y)
			{
				base.transform.position = new Vector3(base.transform.position.x, y, base.transform.position.z);
			}
		}
		else
		{
			SetCannotControl();
			m_RunSpeed = spd;
			// Control returns after distance divided by speed; for example, 10 units at speed 5
			// takes 2 s. Update's forced-move branch covers that distance at m_RunSpeed.
			float time = Vector3.Distance(tpos, base.transform.position) / spd;
			Invoke("ResetCanControl", time);
			m_MoveRelativeDirection = (tpos - base.transform.position).normalized;
		}
	}

	/// <summary>
	/// Also broadcasts a zero direction so every copy stops.
	/// </summary>
	public override void StopControl()
	{
		base.StopControl();
		IsAutoDrive = false;
		OnDirectionInputChanged(PlayerInPut.DirectionInput.MI_zero);
	}

	/// <summary>
	/// Restores the speed saved by OnSpeedChanged and ends any forced-move slide.
	/// </summary>
	public override void ResetCanControl()
	{
		base.ResetCanControl();
		m_RunSpeed = m_RunSpeedOld;
		m_BackSpeed = m_RunSpeed * 0.8f;
		m_MoveRelativeDirection = Vector3.zero;
	}

	/// <summary>
	/// Paths locally, then sends the object id through the direction RPC, where robot copies use it
	/// to pick their fight target.
	/// </summary>
	public void SetDestination(int objid, Vector3 targetPos)
	{
		if ((bool)m_NavMeshAgent && m_NavMeshAgent.enabled)
		{
			m_NavMeshAgent.SetDestination(targetPos);
		}
		if (!ConfigSingle.stand_alone && Netbase.IsConnected())
		{
			ObjectExtend.RPC(this, "RPC_OnDirectionInputChanged", RPCMode.Others, new object[] { objid, targetPos, base.transform.rotation });
		}
	}

	/// <summary>
	/// The agent is stopped, cleared and warped, so it does not pull the character back toward its
	/// old path. Its destination is then set to the new spot.
	/// </summary>
	public override void SetPosition(Vector3 pos)
	{
		base.transform.position = pos;
		if ((bool)m_NavMeshAgent && m_NavMeshAgent.enabled)
		{
			m_NavMeshAgent.Stop();
			m_NavMeshAgent.ResetPath();
			m_NavMeshAgent.Warp(pos);
			m_NavMeshAgent.SetDestination(pos);
		}
	}

	/// <summary>
	/// Returns 0 when there is no usable agent.
	/// </summary>
	public float GetRemainingDistance()
	{
		if ((bool)m_NavMeshAgent && m_NavMeshAgent.enabled)
		{
			return m_NavMeshAgent.remainingDistance;
		}
		return 0f;
	}

	/// <summary>
	/// Returns 0 when there is no usable agent.
	/// </summary>
	public float GetCurMoveSpd()
	{
		if ((bool)m_NavMeshAgent && m_NavMeshAgent.enabled)
		{
			return m_NavMeshAgent.speed;
		}
		return 0f;
	}
}
