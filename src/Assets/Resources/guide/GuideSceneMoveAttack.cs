/*
 * Guide model that starts a single-player guide match on map m_MapId and hands over to role
 * selection once the level is loaded. OnStart either requests the game directly, when no
 * SpawnPlayerInGroup exists yet, or subscribes to its group-login event; the request is debounced
 * by the static m_ScenesStartLoad and sent 0.1 s later. On login the static m_ScenesLoaded records
 * the map and the skip button is shown, and both skipping and StartSelectRole act only while
 * m_ScenesLoaded equals m_MapId. Because the markers are static they outlive the instance, so
 * another model for the same map does not send the request again.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Guide scene move attack.
/// 引导场景拉镜头.
/// </summary>
public class GuideSceneMoveAttack : GuideModel
{
	/// <summary>
	/// The skip button.
	/// </summary>
	public GuideSkipButt m_SkipButton;
	
	/// <summary>
	/// The m_load hint.
	/// </summary>
	public GameObject m_loadHint;
	
	/// <summary>
	/// The m_ scenes start load.
	/// 引导过程中不可替换，不可中断.
	/// </summary>
	static int m_ScenesStartLoad = -1000;
	
	/// <summary>
	/// The m_ scenes loaded.
	/// 引导过程中不可替换，不可中断.
	/// 死亡后不可替换，不可中断.
	/// 受伤时候退出房间不可替换不可中断.
	/// </summary>
	static int m_ScenesLoaded = -1000;

    /// <summary>
    /// The m_ map identifier.
    /// </summary>
    public int m_MapId = -1000;

    /// <summary>
    /// The m_ role2 choice.
    /// </summary>
    public StaticData.RoleAct m_Role2Choice = StaticData.RoleAct.CannonMan;

    public UICamera m_Camera;

	public override void OnStart()
	{
		// With no SpawnPlayerInGroup there is no login event to wait for, so the game is requested
		// straight away.
		if (!SpawnPlayerInGroup.Instance)
			OnClickGuideButton();
        SetUpModel.isGuideBattle = true;
        if (SpawnPlayerInGroup.Instance)
		    SpawnPlayerInGroup.Instance.OnNetWorkLoginGroupOk += OnNetWorkLoginGroupOk;
	}

    public void OnClickSkipButton()
    {
        if (m_ScenesLoaded == m_MapId)
        {
            OnGuideOver();
            EscPanel.CursorState = lockCursor;
        }
    }

    public bool lockEscPanel = true;
    public bool lockCursor = true;
	
	public void OnClickGuideButton()
	{
		// -1000 means unset; e.g. m_MapId 5 with m_ScenesStartLoad -1000 records 5 and schedules
		// OnStartGame, while a repeat call for map 5 does nothing.
		if (m_MapId>-1000 && m_MapId != m_ScenesStartLoad)
		{
			m_ScenesStartLoad = m_MapId;
			Invoke("OnStartGame", 0.1f);
		}
	}
	
	void OnStartGame()
	{
		CancelInvoke("OnStartGame");
        if (m_MapId > -1000)
            JALMENO.RPC.GuideAction.SendQuickStartPersonGame(m_MapId, false);
	}
	
	public void ShowSkipButton()
	{
		if (m_SkipButton)
		{
			m_SkipButton.SkipButton(true);
			Destroy(m_loadHint);
		}
	}
	
    public void OnNetWorkLoginGroupOk()
	{
        m_ScenesLoaded = m_MapId;
		ShowSkipButton();
	}

	/// <summary>
	/// Starts the select role.
	/// 选择队伍,关闭摄像头.
	/// </summary>
	public void StartSelectRole()
	{
        if (m_MapId == m_ScenesLoaded)
		{
            if (m_Camera)
            {
                m_Camera.camera.enabled = false;
                AudioListener al = m_Camera.GetComponent<AudioListener>();
                if (al) al.enabled = false;
            }
            if (m_Role2Choice != StaticData.RoleAct.AnyOne)
            {
                SpawnPlayerInGroup.Instance.SelectRace((int)m_Role2Choice);
                string[] hideGUIElement = { "GUI_Sight" };
                string[] showGUIElement = { 
                                              "GUI_Race",
                                              "GUI_TrapWin",
                                              "Pve_Score",
                                              "Pvp_GameOver",
                                              "Pvp_Score",
                                              "iconSkill"
                                          };
                warGUIcentre.Instance.GUIGuideStart(hideGUIElement, showGUIElement);
            }
		}
	}

    // Wait level loaded.
    public IEnumerator CheckLoadedLevel()
    {
        // Polls every 0.5 s until the login handler has recorded this map, then runs role
        // selection once and ends.
        while (true)
        {
            if (m_MapId == m_ScenesLoaded)
            {
                StartSelectRole();
                break;
            }
            yield return new WaitForSeconds(0.5f);
        }
    }
}
