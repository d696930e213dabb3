/*
 * Moves a ride that carries a character: it borrows the rider's input flag, attribute and
 * animation, moves with a CharacterController, and destroys itself once the rider's locomotion is
 * gone. CarryObject starts it, Init runs 0.1 s later to fill references and hook input callbacks,
 * and Update turns the chosen direction into movement each frame. Local direction input is passed
 * on to the local player's CharacterOperateDriving; remote updates bring a position and rotation
 * that Update eases toward.
 */
using System.Collections;
using UnityEngine;

public class SkateOperateDriving : Locomotion_Base {
	
	public CharacterAnimation m_DriverAnimation = null;
	public Locomotion_Base m_PlayerLocomotion = null;
	
	/// <summary>
	/// Scales the whole per-frame displacement in Update, including correction and gravity.
	/// </summary>
	public float m_SkateRate = 2.0f;

	/// <summary>
	/// With on, copies the rider's locomotion settings, starts the destroy watch and schedules
	/// Init. With off, the object goes to this object's parent and input callbacks are removed, but
	/// only if it is the driver animation's driving character or no driver animation was set.
	/// </summary>
	public void CarryObject(GameObject obj, bool on)
	{
		if (on)
		{
			m_PlayerLocomotion = obj.GetComponent<Locomotion_Base>();
			m_DriverAnimation = (CharacterAnimation)obj.GetComponent<Locomotion_Base>().m_LocomotionAnimation;
			m_DriverOld = obj.transform.parent;
			m_GetInput = obj.GetComponent<Locomotion_Base>().m_GetInput;
			m_RoleAttribute = obj.GetComponent<Locomotion_Base>().m_RoleAttribute;
			StartCoroutine(CheckDestroy());
			Invoke("Init", 0.1f);
		}
		else if (m_DriverAnimation)
		{
			if (obj == m_DriverAnimation.m_CharacterDriving.gameObject)
			{
				obj.transform.parent = transform.parent;
				DelInputCallBack();
			}
		}
		else
		{
			obj.transform.parent = transform.parent;
			DelInputCallBack();
		}
	}

	public void SetDirection(PlayerInPut.DirectionInput sd)
	{
		m_DirectionInput = sd;
		OnDirectionInputChanged(sd);
	}

	/// <summary>
	/// Polls once a second; Unity's null check on a destroyed component ends the loop, and this
	/// object is then destroyed.
	/// </summary>
	IEnumerator CheckDestroy()
	{
		while (m_PlayerLocomotion)
		{
			yield return new WaitForSeconds(1.0f);
		}
		Destroy(gameObject);
	}

	// Use this for initialization
	void Start()
	{
	}

	Transform m_DriverOld;

	/// <summary>
	/// Fills missing references from the parent (input, controller, attribute) or this object
	/// (animation). The parent must have a CharacterController, since detectCollisions is set
	/// without a check.
	/// </summary>
	public void Init()
	{
		if (m_PlayerInput == null)
		{
			m_PlayerInput = transform.parent.GetComponent<PlayerInPut>();
		}
		if (null == m_CharacterController)
		{
			m_CharacterController = transform.parent.GetComponent<CharacterController>();
		}
		if (null == m_RoleAttribute)
		{
			m_RoleAttribute = transform.parent.GetComponent<RoleAttribute>();
		}
		if (null == m_LocomotionAnimation)
		{
			m_LocomotionAnimation = GetComponent<CharacterAnimation>();
		}
		SetInputCallBack();

		if (m_RoleAttribute)
		{
			m_RoleAttribute.AddSpeedChangedEvent(OnSpeedChanged);
		}
		m_CharacterController.detectCollisions = true;
		if (m_PlayerInput && m_GetInput)
		{
			OnDirectionInputChanged(m_PlayerInput.GetCharacterDirectionInput());
		}
	}

	bool m_RegCallBack = false;

	/// <summary>
	/// The m_RegCallBack flag keeps callbacks from being added twice; registering needs both an
	/// input component and m_GetInput.
	/// </summary>
	public void SetInputCallBack()
	{
		if (!m_RegCallBack)
		{
			if (m_PlayerInput && m_GetInput)
			{
				m_RegCallBack = true;
				m_PlayerInput.SetMoveStateInput(OnMoveStateInputChanged);
				m_PlayerInput.SetDirectionInput(OnDirectionInputChanged);
			}
		}
	}

	public void DelInputCallBack()
	{
		// The flag is cleared even if the input component is gone, so a later SetInputCallBack can
		// register again.
		if (m_RegCallBack)
		{
			if (m_PlayerInput)
			{
				m_PlayerInput.DelMoveStateInput(OnMoveStateInputChanged);
				m_PlayerInput.DelDirectionInput(OnDirectionInputChanged);
			}
			m_RegCallBack = false;
		}
	}
	
	public void OnCharacterTurnX(float mouseX)
	{
		if (SpawnPlayerInGroup.Instance)
		{
			PlayerInfo playerInfo = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
			if (playerInfo != null && playerInfo.m_RoleAttribute != null)
			{
				playerInfo.m_RoleAttribute.GetComponent<CharacterOperateDriving>().OnCharacterTurnX(mouseX);
			}
		}
	}

	private float m_MouseX = 0;

	private Quaternion m_TargetQuaternion = Quaternion.identity;
	public Vector3 m_Skate = Vector3.zero;
	private Quaternion m_Roat = Quaternion.identity;
	public float m_RoatEuler = 15;
	/// <summary>
	/// Horizontal offset beyond which a correction logs a warning; it does not stop the correction.
	/// </summary>
	public float LOCOMOTIONERRORMAX = 5.0f;

	Vector3 m_CorrectionDirection = Vector3.zero;
	Vector3 m_CorrectionPosition = Vector3.zero;

	/// <summary>
	/// Height is snapped at once, the horizontal offset is left for Update to close, and rotation
	/// is applied at once only while a direction is held.
	/// </summary>
	public void OnSkateMouseX(Vector3 pos, Quaternion rot)
	{
		m_CorrectionPosition = pos;
		m_CorrectionDirection = pos - transform.position;
		m_CorrectionDirection.y = 0;

		transform.position = new Vector3(transform.position.x, pos.y, transform.position.z);

		if (m_CorrectionDirection.magnitude > LOCOMOTIONERRORMAX)
		{
			Debug.LogWarning("The Locomotion magnitude is too big!");
		}

		if ((int)m_DirectionInput != (int)PlayerInPut.DirectionInput.MI_zero)
		{
			m_TargetQuaternion = rot;
			transform.rotation = rot;
		}
		else
		{
			m_TargetQuaternion = rot;
		}
	}

	private Vector3 DirectionTemp;

	public void OnMoveStateInputChanged(PlayerInPut.MoveStateInput moveStateInput)
	{
		if (m_LocomotionAnimation)
		{
			m_LocomotionAnimation.OnMoveStateInputChanged(moveStateInput);
		}
		m_MoveStateInput = moveStateInput;
	}

	/// <summary>
	/// When a local player with an attribute exists, the direction goes to its
	/// CharacterOperateDriving and this object's move vector is not recomputed here; otherwise the
	/// int overload runs with the current transform.
	/// </summary>
	public void OnDirectionInputChanged(PlayerInPut.DirectionInput directionInput)
	{
		m_DirectionInput = directionInput;
		m_DirectionInputOld = m_DirectionInput;

		if (SpawnPlayerInGroup.Instance)
		{
			PlayerInfo playerInfo = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
			if (playerInfo != null && playerInfo.m_RoleAttribute != null)
			{
				playerInfo.m_RoleAttribute.GetComponent<CharacterOperateDriving>().OnDirectionInputChanged(m_DirectionInput);
			}
			else
			{
				OnDirectionInputChanged((int)m_DirectionInput, transform.position, transform.rotation);
			}
		}
	}
	
	/// <summary>
	/// Maps a direction code to a local-space unit move vector and a tilt. Riders without
	/// m_GetInput also adopt the given rotation and queue a position correction as OnSkateMouseX
	/// does. Diagonals are normalized, so (-1,0,1) becomes about (-0.707,0,0.707); an unknown code
	/// keeps the previous move vector.
	/// </summary>
	public virtual void OnDirectionInputChanged(int directionInput, Vector3 pos, Quaternion rot)
	
	{
		if (directionInput != (int)PlayerInPut.DirectionInput.MI_zero)
		{
			BroadcastMessage("OnMove", SendMessageOptions.DontRequireReceiver);
		}
		if (!m_GetInput)
		{
			m_TargetQuaternion = rot;
			transform.rotation = rot;
			m_CorrectionPosition = pos;
			m_CorrectionDirection = pos - transform.position;
			m_CorrectionDirection.y = 0;

			transform.position = new Vector3(transform.position.x, pos.y, transform.position.z);

			if (m_CorrectionDirection.magnitude > LOCOMOTIONERRORMAX)
			{
				Debug.LogWarning("The Locomotion magnitude is too big!");
			}

		}

		m_DirectionInput = (PlayerInPut.DirectionInput)directionInput;
		m_DirectionInputOld = m_DirectionInput;
	    switch (m_DirectionInput)
		{
			case PlayerInPut.DirectionInput.MI_backward:    //S
				m_MoveDirectionInput = new Vector3(0, 0, -1).normalized;
				m_Roat = Quaternion.Euler(-m_RoatEuler, 0, 0);
				m_IsRunBack = true;
				break;
			case PlayerInPut.DirectionInput.MI_left_back:   //SA
				m_MoveDirectionInput = new Vector3(-1, 0, -1).normalized;
				m_Roat = Quaternion.Euler(m_RoatEuler / 2, 0, m_RoatEuler / 2);
				m_IsRunBack = true;

				break;
			case PlayerInPut.DirectionInput.MI_right_back:  //SD
				m_MoveDirectionInput = new Vector3(1, 0, -1).normalized;
				m_Roat = Quaternion.Euler(m_RoatEuler / 2, 0, -m_RoatEuler / 2);
				m_IsRunBack = true;
				break;
			case PlayerInPut.DirectionInput.MI_forward:     //W
				m_MoveDirectionInput = new Vector3(0, 0, 1).normalized;
				m_Roat = Quaternion.Euler(m_RoatEuler, 0, 0);
				m_IsRunBack = false;
				break;
			case PlayerInPut.DirectionInput.MI_left:      //A
				m_MoveDirectionInput = new Vector3(-1, 0, 0).normalized;
				m_Roat = Quaternion.Euler(0, 0, m_RoatEuler);
				m_IsRunBack = false;
				break;
			case PlayerInPut.DirectionInput.MI_left_front:    //WA
				m_MoveDirectionInput = new Vector3(-1, 0, 1).normalized;
				m_Roat = Quaternion.Euler(-m_RoatEuler / 2, 0, m_RoatEuler / 2);
				m_IsRunBack = false;
				break;
			case PlayerInPut.DirectionInput.MI_right:     //D
				m_MoveDirectionInput = new Vector3(1, 0, 0).normalized;
				m_Roat = Quaternion.Euler(0, 0, -m_RoatEuler);
				m_IsRunBack = false;
				break;
			case PlayerInPut.DirectionInput.MI_right_front:   //WD
				m_MoveDirectionInput = new Vector3(1, 0, 1).normalized;
				m_Roat = Quaternion.Euler(-m_RoatEuler / 2, 0, -m_RoatEuler / 2);
				m_IsRunBack = false;
				break;
			case PlayerInPut.DirectionInput.MI_zero:
				m_MoveDirectionInput = new Vector3(0, 0, 0).normalized;
				m_Roat = Quaternion.Euler(0, 0, 0);
				m_IsRunBack = false;
				break;
			default:
				m_IsRunBack = false;
				break;
		}
	}

	Vector3 m_CorrectionVelocity = Vector3.zero;

	/// <summary>
	/// Horizontal velocity is direction times m_RS, or zero while the attribute forbids moving. For
	/// riders without m_GetInput, idle rotation and the stored position are eased toward first;
	/// gravity builds while airborne, then velocity goes to world space with the world-space
	/// correction added.
	/// </summary>
	void Update()
	{
		Vector3 velocity = Vector3.zero;
		Vector3 CorrectionVelocity = Vector3.zero;
		float speed = m_RoleAttribute.m_RS;

		if (!m_RoleAttribute.CanMove())
		{
			velocity.x = 0;
			velocity.z = 0;
		}
		else
		{
			velocity = m_MoveDirectionInput * speed;
		}

		if (!m_GetInput)
		{
			// Turn speed is eight times the remaining angle, clamped to 100..1000 degrees per
			// second, and t is one frame's step over the angle. At 30 degrees: 240 deg/s, and with
			// deltaTime 0.02, t = 0.16. At 5 degrees, 40 is raised to 100, so t = 0.4; t is capped
			// at 1.
			if ((transform.rotation != m_TargetQuaternion) && (m_DirectionInput == PlayerInPut.DirectionInput.MI_zero))
			{
				float rotAngle = Quaternion.Angle(transform.rotation, m_TargetQuaternion);
				float targetspeed = rotAngle * 8;
				if (targetspeed < 100)
				{
					targetspeed = 100;
				}
				if (targetspeed > 1000)
				{
					targetspeed = 1000;
				}
				float t = Time.deltaTime * targetspeed / Quaternion.Angle(transform.rotation, m_TargetQuaternion);
				if (t > 1.0)
				{
					t = 1.0f;
				}
				transform.rotation = Quaternion.Lerp(transform.rotation, m_TargetQuaternion, t);
			}

			float CorrectionMagnitude = Vector3.Magnitude(m_CorrectionDirection);
			if (CorrectionMagnitude != 0)
			{
				// Offsets beyond m_MaxCorrectionMagnitude snap; smaller ones close at movement
				// speed.
				if (CorrectionMagnitude > m_MaxCorrectionMagnitude)
				{
					transform.position = m_CorrectionPosition;
					m_CorrectionDirection = Vector3.zero;
				}
				else
				{
					CorrectionVelocity = m_CorrectionDirection;
					CorrectionVelocity = CorrectionVelocity.normalized * speed;

					// If a full step would overshoot, velocity covers just the remainder: offset
					// 0.1, speed 6, deltaTime 0.02 gives a step of 0.12, so velocity becomes
					// 0.1/0.02 = 5 and the offset clears.
					if (Vector3.Magnitude(CorrectionVelocity * Time.deltaTime) > CorrectionMagnitude)
					{
						CorrectionVelocity = m_CorrectionDirection / Time.deltaTime;
						m_CorrectionDirection = Vector3.zero;
					}
					else
					{
						m_CorrectionDirection = m_CorrectionDirection - CorrectionVelocity * Time.deltaTime;
					}
				}
			}
		}

		if (m_CharacterController)
		{
			if (!m_CharacterController.isGrounded)
			{
				m_MoveDirectionY -= m_Gravity * Time.deltaTime;
				velocity.y = m_MoveDirectionY;
			}
		}
		velocity = transform.TransformDirection(velocity) + CorrectionVelocity;

		if (m_CharacterController)
		{
			m_CharacterController.Move(velocity * Time.deltaTime * m_SkateRate); //这里的坐骑要调整速度
		}

		if (m_DriverAnimation != null)
		{
			m_DriverAnimation.Drive(m_DirectionInput, m_MouseX);
		}
	}
}
