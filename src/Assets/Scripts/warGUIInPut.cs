/*
 * Per-frame keyboard dispatcher for the match HUD, and owner of the mobile joysticks. The
 * warTeamTalk button toggles chat: the first press shows the input panel and, 0.03 s later, sets
 * inputStatus and focuses the field; the next press sends the trimmed text, clears it and hides
 * the panel. While inputStatus is set, Update ignores every other hotkey. The other keys toggle
 * the role-select, score, map, trap and FPS panels. Instance is assigned in Start, not Awake.
 */
using System;
using UnityEngine;

public class warGUIInPut : warGUI
{
	private enum talkMode
	{
		nullTalk,
		teamTalk,
		allTalk
	}

	private talkMode TalkStatus;

	public MoveJoystick_Mobile m_JoystickLeftPrefab;

	public Joystick_Mobile m_JoystickRightPrefab;

	public Joystick_Mobile m_JoystickRight;

	public MoveJoystick_Mobile m_JoystickLeft;

	/// <summary>
	/// True from the delayed ActivationInput until the message is sent; it gates every hotkey
	/// except chat.
	/// </summary>
	private bool inputStatus;

	private static warGUIInPut inst;

	/// <summary>
	/// Raised with "c_Key" whenever the role key opens an attempt at the panel, whether or not the
	/// panel actually opened.
	/// </summary>
	public event keyDownMessage keyValue;

	/// <summary>
	/// Receives true when chat opens and false when it is sent.
	/// </summary>
	public event inputMessage inPutSwitch;

	public static warGUIInPut Instance
	{
		get
		{
			return inst;
		}
	}

	/// <summary>
	/// Each joystick is created only when a prefab exists and none is assigned yet; it is parented
	/// here at the local origin with unit scale.
	/// </summary>
	private void Start()
	{
		inst = this;
		if ((bool)m_JoystickLeftPrefab && m_JoystickLeft == null)
		{
			m_JoystickLeft = UnityEngine.Object.Instantiate(m_JoystickLeftPrefab) as MoveJoystick_Mobile;
			if ((bool)m_JoystickLeft)
			{
				m_JoystickLeft.transform.parent = base.transform;
				m_JoystickLeft.transform.localScale = new Vector3(1f, 1f, 1f);
				m_JoystickLeft.transform.localPosition = new Vector3(0f, 0f, 0f);
			}
		}
		if ((bool)m_JoystickRightPrefab && m_JoystickRight == null)
		{
			m_JoystickRight = UnityEngine.Object.Instantiate(m_JoystickRightPrefab) as Joystick_Mobile;
			m_JoystickRight.transform.parent = base.transform;
			m_JoystickRight.transform.localScale = new Vector3(1f, 1f, 1f);
			m_JoystickRight.transform.localPosition = new Vector3(0f, 0f, 0f);
		}
	}

	/// <summary>
	/// Shows or hides both joysticks together, skipping any that are missing.
	/// </summary>
	public void SetMoveAndRotate(bool visible)
	{
		if ((bool)m_JoystickRight)
		{
			m_JoystickRight.gameObject.SetActive(visible);
		}
		if ((bool)m_JoystickLeft)
		{
			m_JoystickLeft.gameObject.SetActive(visible);
		}
	}

	private void Update()
	{
		if (Input.GetButtonDown("warTeamTalk"))
		{
			enterInputEvent();
		}
		if (inputStatus)
		{
			return;
		}
		// A local z below 400 is the state in which this key opens the panel; otherwise the key
		// closes it. In PvE the panel opens only while the local role is inside
		// MonsterTargetPosition's protected area; elsewhere the player gets a C_keyGuard hint
		// instead.
		if (Input.GetButtonDown("warRoleSelect"))
		{
			if ((bool)warGUIraceSelect.Instance)
			{
				if (warGUIraceSelect.Instance.transform.localPosition.z < 400f)
				{
					if (Netbase.Singleton.m_IsPvPMode == GameValueDefine.PVP_PVE.PVP)
					{
						warGUIraceSelect.Instance.PanelVisible(true);
					}
					else if ((bool)MonsterTargetPosition.Instance && MonsterTargetPosition.Instance.IsInProtected((SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_RoleAttribute as RoleAttribute)))
					{
						warGUIraceSelect.Instance.PanelVisible(true);
					}
					else
					{
						warGUIcentre.Instance.WarGUIUserHint(GUIhintType.C_keyGuard);
					}
					if (keyValue != null)
					{
						keyValue("c_Key");
					}
				}
				else if ((bool)warGUIraceSelect.Instance)
				{
					warGUIraceSelect.Instance.PanelVisible(false);
				}
			}
		}
		// Hold-to-show: pressing shows the PvP or PvE score board, and releasing hides it.
		if (Input.GetButtonDown("warScore"))
		{
			if (warGUIcentre.Instance.m_GuideMode)
			{
			}
			if (Netbase.Singleton.m_IsPvPMode == GameValueDefine.PVP_PVE.PVP)
			{
				if ((bool)warGUIPvpScore.Instance)
				{
					warGUIPvpScore.Instance.PanelVisible(true);
				}
			}
			else if ((bool)warGUIPveScore.Instance)
			{
				warGUIPveScore.Instance.PanelVisible(true);
			}
		}
		if (Input.GetButtonUp("warScore"))
		{
			if (Netbase.Singleton.m_IsPvPMode == GameValueDefine.PVP_PVE.PVP)
			{
				if ((bool)warGUIPvpScore.Instance)
				{
					warGUIPvpScore.Instance.PanelVisible(false);
				}
			}
			else if ((bool)warGUIPveScore.Instance)
			{
				warGUIPveScore.Instance.PanelVisible(false);
			}
		}
		// The big map is also hold-to-show.
		if (Input.GetButtonDown("warBigMap") && (bool)warGUIBigMap.Instance)
		{
			warGUIBigMap.Instance.PanelVisible(true);
		}
		if (Input.GetButtonUp("warBigMap") && (bool)warGUIBigMap.Instance)
		{
			warGUIBigMap.Instance.PanelVisible(false);
		}
		// Same z < 400 toggle as role select, but keyed on the GUI_TrapWin entry. Opening also
		// queues KeyVHint when the fourth hint panel's z is above 400.
		if (Input.GetButtonDown("warTrap") && warGUI.GuiObj.ContainsKey("GUI_TrapWin"))
		{
			if (warGUI.GuiObj["GUI_TrapWin"].transform.localPosition.z < 400f)
			{
				if ((bool)warPveTrapWin.Instance)
				{
					warPveTrapWin.Instance.PanelVisible(true);
				}
				if (HintManage.Instance.hintPanel[3].transform.localPosition.z > 400f)
				{
					HintManage.Instance.AddHintGv(HintManage.warGuiHint.KeyVHint, false);
				}
			}
			else if ((bool)warPveTrapWin.Instance)
			{
				warPveTrapWin.Instance.PanelVisible(false);
			}
		}
		// The early return only leaves Update, and this is its last check.
		if (Input.GetButtonDown("FPS"))
		{
			if (!warGUIfps.Instance)
			{
				return;
			}
			if (warGUIfps.Instance.m_upFPS)
			{
				warGUIfps.Instance.ShowFPS(false);
			}
			else
			{
				warGUIfps.Instance.ShowFPS(true);
			}
		}
	}

	/// <summary>
	/// Shows the panel and raises inPutSwitch(true) at once, but inputStatus turns on only after
	/// the 0.03 s Invoke, so hotkeys stay live until then.
	/// </summary>
	private void setTalkMode(bool isTeam)
	{
		Invoke("ActivationInput", 0.03f);
		if (inPutSwitch != null)
		{
			inPutSwitch(true);
		}
		warGUI.showGameObj(warGUI.GuiObj["inputPanel"], true);
		if (isTeam)
		{
			TalkStatus = talkMode.teamTalk;
		}
		else
		{
			TalkStatus = talkMode.allTalk;
		}
	}

	/// <summary>
	/// Marks chat as active and selects the UIInput so it receives keystrokes.
	/// </summary>
	private void ActivationInput()
	{
		inputStatus = true;
		warGUI.GuiObj["inputPanel"].GetComponent<UIInput>().selected = true;
	}

	/// <summary>
	/// Send path: notify listeners, send the trimmed text, clear the field, reset to allTalk and
	/// hide the panel. Otherwise it opens chat in team mode.
	/// </summary>
	private void enterInputEvent()
	{
		if (inputStatus)
		{
			if (inPutSwitch != null)
			{
				inPutSwitch(false);
			}
			SpawnPlayerInGroup.Instance.SengChatMessage(warGUI.GuiObj["inputPanel"].GetComponent<UIInput>().text.Trim());
			warGUI.GuiObj["inputPanel"].GetComponent<UIInput>().text = string.Empty;
			TalkStatus = talkMode.allTalk;
			inputStatus = false;
			warGUI.showGameObj(warGUI.GuiObj["inputPanel"], false);
		}
		else
		{
			setTalkMode(true);
		}
	}
}
