/*
 * Polls Unity's keyboard, mouse and on-screen joystick input each frame and turns it into
 * callbacks for handlers registered through the Set and Del methods. Update polls direction first,
 * then buttons, auto-drive, movement state and camera look, because movement state and roll
 * detection read the direction stored just before them. Direction and movement state are cached,
 * and their events fire only when the cached value changes, while buttons fire on their press or
 * release frame. Setting IsRobot or locking input through setInputStatus stops all polling.
 */
using UnityEngine;
using System.Collections;

public class PlayerInPut : MonoBehaviour
{
	public bool IsRobot = false;

	/// <summary>
	/// Assigned in Start rather than Awake, so Instance returns null to code that runs before this
	/// component's Start.
	/// </summary>
	private static PlayerInPut inst;

	/// <summary>
	/// Set by the AutoDrive button; while true, releasing the direction keys emits no zero
	/// direction, and any other direction change clears it.
	/// </summary>
	public bool IsAutoDrive = false;

	/// <summary>
	/// Each Set/Del pair adds or removes a handler on a multicast event; adding the same handler
	/// twice makes it run twice per input, and each Del removes one copy.
	/// </summary>
	public void SetDirectionInput(OnDirectionInput dInput)
	{
		this.OnDirectionInput += dInput;
	}

	public void DelDirectionInput(OnDirectionInput dInput)
	{
		this.OnDirectionInput -= dInput;
	}
	
	public void SetMoveStateInput(OnMoveStateInput msInput)
	{
		this.OnMoveStateInput += msInput;
	}
	
	public void DelMoveStateInput(OnMoveStateInput msInput)
	{
		this.OnMoveStateInput -= msInput;
	}
	
	public void SetPlayerFireDown(OnPlayerFireDown pFireDown)
	{
		this.OnPlayerFireDown += pFireDown;
	}
	
	public void SetPlayerFireUp(OnPlayerFireUp pFireUp)
	{
		// Only the first handler is kept: while one is subscribed, later calls are ignored until
		// RemoveSetPlayerFireUp removes it.
		if (this.OnPlayerFireUp == null)
		{
			this.OnPlayerFireUp += pFireUp;
		}
	}

	public void RemoveSetPlayerFireUp(OnPlayerFireUp pFireUp)
	{
		if (pFireUp != null)
		{
			this.OnPlayerFireUp -= pFireUp;
		}
	}
	
	public void SetPlayerTelescopeDown(OnPlayerTelescopeDown pTelescopeDown)
	{
		this.OnPlayerTelescopeDown += pTelescopeDown;
	}
	
	public void SetPlayerChangeShortCut(OnPlayerChangeShortCut pChangeShortCut)
	{
		this.OnPlayerChangeShortCut += pChangeShortCut;
	}
	
	public void SetPlayerShortCutDown(OnPlayerShortCutDown pShortCutDown)
	{
		this.OnPlayerShortCutDown += pShortCutDown;
	}
	
	public void SetPlayerShortCutUp(OnPlayerShortCutUp pShortCutUp)
	{
		this.OnPlayerShortCutUp += pShortCutUp;
	}
	
	public void SetMouseXChange(OnMouseXChange mouseXChange)
	{
		this.OnMouseXChange += mouseXChange;
	}
	
	public void DelMouseXChange(OnMouseXChange mouseXChange)
	{
		this.OnMouseXChange -= mouseXChange;
	}
	
	public void SetMouseYChange(OnMouseYChange mouseYChange)
	{
		this.OnMouseYChange += mouseYChange;
	}
	
	public void DelMouseYChange(OnMouseYChange mouseYChange)
	{
		this.OnMouseYChange -= mouseYChange;
	}
	
	public void SetPlayerRotateDown(OnPlayerRotateDown playerRotateDown)
	{
		this.OnPlayerRotateDown += playerRotateDown;
	}
	
	public void SetPlayerSellDown(OnPlayerSellDown playerSellDown)
	{
		this.OnPlayerSellDown += playerSellDown;
	}

	public void SetPlayerCarrier(OnPlayerCarrierDown PlayerCarrier)
	{
		OnPlayerCarrier += PlayerCarrier;
	}

	public void DelPlayerCarrier(OnPlayerCarrierDown playerCarrier)
	{
		OnPlayerCarrier -= playerCarrier;
	}
	
	public void SetPlayerUseReagent(OnPlayerUseReagent PlayerUseReagent)
	{
		this.OnPlayerUseReagent += PlayerUseReagent;
	}
	
	public void SetPlayerFullScreen(OnPlayerFullScreen PlayerFullScreen)
	{
		this.OnPlayerFullScreen += PlayerFullScreen;
	}

	/// <summary>
	/// 获取输入数据 方向
	/// </summary>
	/// -----------------------------------------------------------------------------------
	public DirectionInput GetCharacterDirectionInput()
	{
		return m_DirectionInput;
	}
	/// <summary>
	/// 获取输入数据 移动状态
	/// </summary>
	/// -----------------------------------------------------------------------------------
	public MoveStateInput GetCharacterMoveStateInput()
	{
		return m_MoveStateInput;
	}
	/// <summary>
	/// 获取输入数据 技能
	/// </summary>
	/// -----------------------------------------------------------------------------------
	public SkillInput GetCharactSkillInput()
	{
		return m_SkillInput;
	}
	/// <summary>
	/// 获取输入数据 开火
	/// </summary>
	/// -----------------------------------------------------------------------------------
	public FireInput GetCharacterFireInput()
	{
		return m_FireInput;
	}

	/// <summary>
	/// 初始化
	/// </summary>
	/// -----------------------------------------------------------------------------------
	void Awake()
	{
		// A negative dead zone is raised to zero, so the sign calculations in GetPlayerInputDir
		// still divide only by a value whose absolute size exceeds zero.
		if (m_MinZone < 0)
		{
			m_MinZone = 0.0f;
		}
	}

	void Start()
	{
		inst = this;
		if (m_RoleSkillControl == null)
		{
			m_RoleSkillControl = GetComponent<RoleSkillControl>();
		}

		// PlayerPrefs.GetFloat returns 0 for a missing key, so both an unsaved key and a saved
		// zero keep the inspector's _SensitivityValue.
		if (PlayerPrefs.GetFloat("sensitivity") != 0)
		{
			_SensitivityValue = PlayerPrefs.GetFloat("sensitivity");
		}
	}

	/// <summary>
	/// 屏幕锁
	/// </summary>
	/// -----------------------------------------------------------------------------------
	public void setInputStatus(bool inputSwitch)
	{
		// True blocks all per-frame polling in Update; false resumes it.
		inputStatus = inputSwitch;
	}

	void Update()
	{
		if(!IsRobot)
		{
			if(!inputStatus)
			{
				// 获取输入数据的方向
				GetPlayerInputDir();
				// 获取输入数据的技能
				GetPlayerInputSkill();
				// 获取输入是否Auto
				CheckAutoDrive();
				// 判断输入数据的行动状态
				SetPlayerMoveStateInput();

				//摄像机视角改变
				GetMouseX();
				GetMouseY();
			}
		}
		else
		{
			DoRobot();
		}
	}

	void DoRobot()
	{
	}

	void CheckAutoDrive()
	{
		if (Input.GetButtonDown("AutoDrive")) InvokeAutoDrive();
	}

	void InvokeAutoDrive()
	{
		IsAutoDrive = true;
		// Emits forward without changing m_DirectionInput, so the next real direction change is
		// still compared against the previously stored value.
		if (this.OnDirectionInput != null)
			this.OnDirectionInput(PlayerInPut.DirectionInput.MI_forward);
	}

	/// <summary>
	/// 获取输入数据
	/// </summary>
	/// -----------------------------------------------------------------------------------
	void GetPlayerInputDir()
	{
		int moveX = 0;
		int moveY = 0;
		// Each axis is reduced to its sign once it passes the dead zone m_MinZone; for example a
		// raw value of -0.7 gives -1, and 0.05 gives 0.
		if (Mathf.Abs(Input.GetAxisRaw("Horizontal")) > m_MinZone)
		{
			moveX = (int)(Input.GetAxisRaw("Horizontal") / Mathf.Abs(Input.GetAxisRaw("Horizontal")));
		}
		if (Mathf.Abs(Input.GetAxisRaw("Vertical")) > m_MinZone)
		{
			moveY = (int)(Input.GetAxisRaw("Vertical") / Mathf.Abs(Input.GetAxisRaw("Vertical")));
		}

		// When the GUI's left joystick exists, any of its components past the dead zone overrides
		// the keyboard value for that axis.
		if((warGUIInPut.Instance != null) && (warGUIInPut.Instance.m_JoystickLeft))
		{
			if (Mathf.Abs(warGUIInPut.Instance.m_JoystickLeft.position.x) > m_MinZone)
			{
				moveX = (int)(warGUIInPut.Instance.m_JoystickLeft.position.x / Mathf.Abs(warGUIInPut.Instance.m_JoystickLeft.position.x));
			}
			if (Mathf.Abs(warGUIInPut.Instance.m_JoystickLeft.position.y) > m_MinZone)
			{
				moveY = (int)(warGUIInPut.Instance.m_JoystickLeft.position.y / Mathf.Abs(warGUIInPut.Instance.m_JoystickLeft.position.y));
			}
		}


		// Packs both signs as 3*x + y to match the enum values: right plus forward gives 3 + 1 = 4
		// (MI_right_front), left plus backward gives -3 - 1 = -4 (MI_left_back).
		DirectionInput newDI = (DirectionInput)(moveX * 3 + moveY);

		if (m_DirectionInput != newDI)
		{ 
			m_DirectionInput = newDI;
			// The new direction is stored before this check, so during auto-drive a release to
			// zero is remembered but not announced; any other change ends auto-drive and is
			// announced.
			if (IsAutoDrive && (int)newDI == 0) return;
			IsAutoDrive = false;
			if (this.OnDirectionInput != null)
				this.OnDirectionInput(newDI);
		}
	}


	/// <summary>
	/// 获取输入数据
	/// </summary>
	/// -----------------------------------------------------------------------------------
	public int GetFireButtonDown()
	{
		// Invokes the event directly, so a handler must be subscribed; with several handlers the
		// last one's return value is returned, as with any multicast delegate.
		return this.OnPlayerFireDown();
	}

	public void GetFireButtonUp()
	{
		this.OnPlayerFireUp();
	}


	/// <summary>
	/// 获取输入数据
	/// </summary>
	/// -----------------------------------------------------------------------------------
	void GetPlayerInputSkill()
	{
		#region 瞄准镜 buy 快捷键 roate sell

		// Each press is polled only while its event has a subscriber; the strings are Input
		// Manager button names, with FireRight driving the telescope event.
		if (this.OnPlayerTelescopeDown != null && Input.GetButtonDown("FireRight"))
			this.OnPlayerTelescopeDown();
		if (this.OnPlayerChangeShortCut != null && Input.GetButtonDown("ChangeShortCut"))
			this.OnPlayerChangeShortCut();
		if (this.OnPlayerRotateDown != null && Input.GetButtonDown("Rotate"))
			this.OnPlayerRotateDown();
		if (this.OnPlayerSellDown != null && Input.GetButtonDown("Sell"))
			this.OnPlayerSellDown();
		if (OnPlayerCarrier != null && Input.GetButtonDown("Carrier"))
			OnPlayerCarrier();

		if (this.OnPlayerUseReagent != null && Input.GetButtonDown("UseReagent"))
			this.OnPlayerUseReagent();

		if (this.OnPlayerFullScreen != null && Input.GetButtonDown("FullScreen"))
			this.OnPlayerFullScreen();
		#endregion

		#region 快捷键
		// ShortCut1 to ShortCut9 map to slots 0 to 8 and ShortCut0 maps to slot 9, following
		// keyboard number order.
		if (this.OnPlayerShortCutDown != null)
		{
			if (Input.GetButtonDown("ShortCut1"))
				this.OnPlayerShortCutDown(0);
			if (Input.GetButtonDown("ShortCut2"))
				this.OnPlayerShortCutDown(1);
			if (Input.GetButtonDown("ShortCut3"))
				this.OnPlayerShortCutDown(2);
			if (Input.GetButtonDown("ShortCut4"))
				this.OnPlayerShortCutDown(3);
			if (Input.GetButtonDown("ShortCut5"))
				this.OnPlayerShortCutDown(4);
			if (Input.GetButtonDown("ShortCut6"))
				this.OnPlayerShortCutDown(5);
			if (Input.GetButtonDown("ShortCut7"))
				this.OnPlayerShortCutDown(6);
			if (Input.GetButtonDown("ShortCut8"))
				this.OnPlayerShortCutDown(7);
			if (Input.GetButtonDown("ShortCut9"))
				this.OnPlayerShortCutDown(8);
			if (Input.GetButtonDown("ShortCut0"))
				this.OnPlayerShortCutDown(9);
		}
		if (this.OnPlayerShortCutUp != null)
		{
			if (Input.GetButtonUp("ShortCut1"))
				this.OnPlayerShortCutUp(0);
			if (Input.GetButtonUp("ShortCut2"))
				this.OnPlayerShortCutUp(1);
			if (Input.GetButtonUp("ShortCut3"))
				this.OnPlayerShortCutUp(2);
			if (Input.GetButtonUp("ShortCut4"))
				this.OnPlayerShortCutUp(3);
			if (Input.GetButtonUp("ShortCut5"))
				this.OnPlayerShortCutUp(4);
			if (Input.GetButtonUp("ShortCut6"))
				this.OnPlayerShortCutUp(5);
			if (Input.GetButtonUp("ShortCut7"))
				this.OnPlayerShortCutUp(6);
			if (Input.GetButtonUp("ShortCut8"))
				this.OnPlayerShortCutUp(7);
			if (Input.GetButtonUp("ShortCut9"))
				this.OnPlayerShortCutUp(8);
			if (Input.GetButtonUp("ShortCut0"))
				this.OnPlayerShortCutUp(9);
		}
		#endregion
	}

	void OnPlayerShortCutUp_0() { this.OnPlayerShortCutDown(0); }
	void OnPlayerShortCutUp_1() { this.OnPlayerShortCutDown(1); }
	void OnPlayerShortCutUp_2() { this.OnPlayerShortCutDown(2); }
	void OnTrapShortCutUp_0() { this.OnPlayerShortCutDown(0); }
	void OnTrapShortCutUp_1() { this.OnPlayerShortCutDown(1); }
	void OnTrapShortCutUp_2() { this.OnPlayerShortCutDown(2); }

	/// <summary>
	/// Reports a roll either from the Roll button or from a double tap: a direction, a release,
	/// then the same direction again, before old entries expire.
	/// </summary>
	private bool GetRollDoubleClick()
	{
		if (Input.GetButtonDown("Roll"))
		{
			return true;
		}

		// The timer runs across frames and is reset only when an old entry expires or a roll is
		// detected.
		DoubleClickTime += Time.deltaTime;
		// Only the four straight directions and zero are recorded; diagonals leave the history
		// untouched.
		switch (m_DirectionInput)
		{
			case DirectionInput.MI_right:
			case DirectionInput.MI_forward:
			case DirectionInput.MI_left:
			case DirectionInput.MI_backward:
			case DirectionInput.MI_zero:
				{
					if (DirList.Count > 0)
					{
						if ((int)DirList[DirList.Count - 1] != (int)m_DirectionInput)
							DirList.Add(m_DirectionInput);
					}
					else
					{
						// The history can only start from zero, so a tap sequence must begin with
						// released keys; later entries are added only when they differ from the
						// last one.
						if ((int)m_DirectionInput == (int)DirectionInput.MI_zero)
							DirList.Add(m_DirectionInput);
					}
				}
			break;
		}
		// Keeps only the newest three entries.
		if (DirList.Count > 3) DirList.RemoveRange(0, DirList.Count-3);
		// Every DoubleClickCD seconds the oldest entry is dropped; with the default 0.16 s, a slow
		// second tap finds its first tap already gone.
		if (DoubleClickTime >= DoubleClickCD && DirList.Count > 0) { DirList.RemoveAt(0); DoubleClickTime = 0; }

		// Matches [d, zero, d]: zero, forward, zero, forward trims to forward, zero, forward and
		// reports a roll; the direction is set back to d and the history restarts.
		if (DirList.Count == 3 && (int)DirList[1] == (int)DirectionInput.MI_zero && (int)DirList[0] == (int)DirList[2]) {DoubleClickTime=0;m_DirectionInput = (DirectionInput)DirList[0];DirList.Clear();return true;}
		return false;
	}
	int PlanTrap()
	{
		return this.OnPlayerFireDown();
	}

	bool GetPlayerCarrier() { return false; }
	private void JumpButtonDown()
	{
		jumpbuttondown = true;
	}

	/// <summary>
	/// Consumes the flag set by JumpButtonDown, so one press yields a jump state for a single
	/// frame.
	/// </summary>
	bool GetPlayerInputJump()
	{
		if (jumpbuttondown)
		{
			jumpbuttondown = false;
			return true;
		}
		return false;
	}
	/// <summary>
	/// 改变输入数据的状态
	/// </summary>
	/// -----------------------------------------------------------------------------------
	void SetPlayerMoveStateInput()
	{
		// Priority is jump, then roll, then run for any non-zero direction, else idle; because of
		// short-circuiting, roll tracking does not advance on a jump frame.
		MoveStateInput newState = MoveStateInput.MSI_idle;
		if (GetPlayerInputJump())
		{
			newState = MoveStateInput.MSI_jump;
		}
		else if (GetRollDoubleClick())
		{
            newState = MoveStateInput.MSI_roll;
		}
		else if ((int)m_DirectionInput != (int)DirectionInput.MI_zero)
		{
                newState = MoveStateInput.MSI_run;
		}

		// Only changes are announced, so holding a direction raises MSI_run once.
		if (m_MoveStateInput != newState)
		{
			m_MoveStateInput = newState;
			if (this.OnMoveStateInput != null)
			{
                this.OnMoveStateInput(newState);
			}

		}
	}

    public float GetMouseX()
    {
        float mouseX = 0;

        mouseX = Input.GetAxis("Mouse X") * _SensitivityValue;
        // When the right joystick exists it replaces the mouse value every frame, even while it
        // reads zero.
        if ((warGUIInPut.Instance != null) && (bool)(warGUIInPut.Instance.m_JoystickRight))
        {
            mouseX = warGUIInPut.Instance.m_JoystickRight.position.x * _SensitivityValue;
        }


        if (mouseX != 0)
        {
            LastMouseX = mouseX;
            if (this.OnMouseXChange != null)
			{
				// The global sensitivity is fetched only while a handler is subscribed; otherwise
				// the return value uses the last stored m_sensitivityX.
				m_sensitivityX = SetUpHelper.Instance.MouseSensitiveValue;
                this.OnMouseXChange(mouseX * m_sensitivityX * TempMouse);
			}
        }
        else
        {
            // After movement stops, a single zero is sent so listeners can halt; later idle frames
            // send nothing.
            if (LastMouseX != 0)
            {
                LastMouseX = 0;
                if (this.OnMouseXChange != null)
                    this.OnMouseXChange(0);
            }

        }
		// Example: an axis value of 2, _SensitivityValue 0.5 and m_sensitivityX 1 return 1;
		// TempMouse scales only the event value, not this result.
		return mouseX * m_sensitivityX;
    }

    public float GetMouseY()
    {
        float deltaY = 0;

        // Vertical look is scaled by both _SensitivityValue and _YTimes, so the defaults give 0.5
        // * 0.5 = 0.25 of the raw axis.
        deltaY = Input.GetAxis("Mouse Y") * (_SensitivityValue * _YTimes);
        if ((warGUIInPut.Instance != null) && (bool)(warGUIInPut.Instance.m_JoystickRight))
        {
            deltaY = warGUIInPut.Instance.m_JoystickRight.position.y * (_SensitivityValue * _YTimes);
        }


        if (deltaY != 0)
        {
            m_sensitivityY = SetUpHelper.Instance.MouseSensitiveValue;
            // MouseY accumulates the scaled deltas within m_minimumY to m_maximumY, but
            // subscribers get the unclamped delta, and no zero is sent when movement stops.
            MouseY += deltaY * m_sensitivityY;
            MouseY = Mathf.Clamp(MouseY, m_minimumY, m_maximumY);
            if (this.OnMouseYChange != null)
                this.OnMouseYChange(deltaY * m_sensitivityY * TempMouse);
        }
		// Returns the delta before m_sensitivityY and TempMouse are applied, whereas GetMouseX
		// applies its sensitivity.
		return deltaY;
    }


    public enum CameraMove
    {
        CM_zero,
    }

	/// <summary>
	/// Values are 3*x + y for x and y in -1..1, so each of the nine sign pairs has a unique value
	/// from -4 to 4; MI_Any lies outside that range and GetPlayerInputDir never produces it.
	/// </summary>
	public enum DirectionInput
	{
		MI_Any = -10,
		MI_zero = 0,
		MI_forward = 1,
		MI_right_front = 4,
		MI_right = 3,
		MI_right_back = 2,
		MI_backward = -1,
		MI_left_back = -4,
		MI_left = -3,
		MI_left_front = -2
	}

	public enum FireInput
	{
		FI_default = 0,
		FI_down = 1,
		FI_up = 2,
		FI_click = 3
	}

	public enum MoveStateInput
	{
		MSI_idle = 0,
		MSI_run = 1,
		MSI_jump = 2,
		MSI_roll = 3,
		MSI_DoubleJump = 4,
		InJurd = 5,
	}

	public enum SkillInput
	{
		SI_default = 0,
		SI_skill_1 = 1,
		SI_skill_2 = 2,
		SI_skill_3 = 3
	}

	public enum JumpState
	{
		JS_Up,
		JS_Top,
		JS_Down,
		JS_Landing
	}

	public float	CamerDis_Now = 5.0f;
	public float	CamerDis_Max = 6.0f;
	public float	CamerDis_Min = 4.0f;
	public float CamerfieldOfView = 70;
	public float _SensitivityValue = 0.5f;
	public float _YTimes = 0.5f;

	private event OnDirectionInput			OnDirectionInput;
	private event OnMoveStateInput			OnMoveStateInput;
	private event OnPlayerFireDown			OnPlayerFireDown;
	private event OnPlayerFireUp			OnPlayerFireUp;
	private event OnPlayerTelescopeDown		OnPlayerTelescopeDown;
	private event OnPlayerChangeShortCut	OnPlayerChangeShortCut;
	private event OnPlayerShortCutDown		OnPlayerShortCutDown;
	private event OnPlayerShortCutUp		OnPlayerShortCutUp;
	private event OnMouseXChange			OnMouseXChange;
	private event OnMouseYChange			OnMouseYChange;
	private event OnPlayerRotateDown		OnPlayerRotateDown;
	private event OnPlayerSellDown			OnPlayerSellDown;
	private event OnPlayerCarrierDown		OnPlayerCarrier;
	private event OnPlayerUseReagent		OnPlayerUseReagent;
	private event OnPlayerFullScreen		OnPlayerFullScreen;

	/// <summary> 操作角色的方向 </summary>
	private DirectionInput					m_DirectionInput = DirectionInput.MI_forward;
	/// <summary> 操作角色的动作 </summary>
	public	MoveStateInput					m_MoveStateInput;
	/// <summary> 操作角色的技能 </summary>
	private SkillInput						m_SkillInput;
	/// <summary> 操作攻击 </summary>				
	private FireInput						m_FireInput;

	public RoleSkillControl					m_RoleSkillControl;

	/// <summary>
	/// Compared with absolute axis and joystick values; a component must exceed it to count as
	/// input.
	/// </summary>
	private float	m_MinZone = 0.1f;																		//获取的最小系数
	private bool	inputStatus = false;																		//屏蔽输入数据

	/// <summary>
	/// Recent direction history for double-tap rolls, trimmed to at most three DirectionInput
	/// entries.
	/// </summary>
	System.Collections.ArrayList DirList = new System.Collections.ArrayList();
	public float DoubleClickCD = 0.16f;
	private float DoubleClickTime = 0;
	private bool jumpbuttondown = false;//跳跃多次判定

	public  float m_sensitivityX = 1.0F;									//X、Y轴灵敏度
    public  float m_sensitivityY = 1.0F;
    public  float m_minimumY = -45F;										//Y角度最大、最小值
	public  float m_maximumY = 45F;
	public float TempMouse = 1;
    private float MouseY = 0;
    private float LastMouseX = 0;

	public static PlayerInPut Instance
	{
		get
		{
			return inst;
		}
	}
}
