/*
 * Acts as the central combat HUD controller. It is a singleton set in Awake that takes game events
 * (role birth, revive, death, score updates, wave changes, game over) and passes them to other HUD
 * singletons such as warGUIStarting, warGUIPvpTc, warGUISkillIcon and warGUIMap. Outside PvP,
 * Start subscribes to SpawnPlayerInGroup's game-over and next-wave events. In PvP, finishStart
 * subscribes to game-over and score events once, guarded by a flag. Coroutines run the match
 * clock, a guide countdown, the spawn countdown, the game-over panel sequences and a three-second
 * top-3 PvP banner. Shared state includes the static GuiObj dictionary from warGUI, the local role
 * object and one-shot flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only one instance is reachable through Instance, because each Awake overwrites the static field.
/// UI parts are looked up by name in the GuiObj dictionary inherited from warGUI.
/// </summary>
public class warGUIcentre : warGUI
{
    /// <summary>
    /// Kinds of objects that AddObject can register on the minimap. AddObject handles Player,
    /// Monster, Sign and Trap; NPC and Drop fall through to its default case and are not
    /// registered.
    /// </summary>
    public enum MapMark
    {
        Player = 0,
        Monster,
        NPC,
        Drop,
        Sign,
        Trap
    }

    /// <summary>
    /// Set only through SetWatchmenHp, which clamps the current value to zero or more.
    /// </summary>
    public int _watchmenHpCurValue;
    public int _watchmenHpMaxValue;
    public Int64 leftTime;
    public warGUITeammateInf _TeamInf;
    public GameObject _CopyAwardShield;
    public warGUIPvpTc PVPTime;
    public GameObject promptlyReliveWnd;
    public warGUIHintMessage userHint;
    public warGUIHintMessage sceneHint;
    public warGUIStrikeMark strikeMark;
    public GameObject m_WinEffect;
    public GameObject m_WinEffectIns;

    public GameObject SpwanDesc;
    public UILabel spawnTxt;
    public SpriteNumbers spawnTickSN;

    public GameObject m_SceneHintObj;
    public warGUITopPVP [] warGUITopPVP_TOP3;

    /// <summary>
    /// Null until Awake runs, so callers reading Instance during their own Awake may get null.
    /// </summary>
    private static warGUIcentre inst;


    /// <summary>
    /// Stays true until GUIStart has raised GameStart once. It is cleared only when the event had a
    /// subscriber.
    /// </summary>
    public bool GUIStartSwicth = true;
    /// <summary>
    /// Reset in Start and set by SetWatchmenHp when the watchmen's HP reaches zero.
    /// </summary>
    public bool pveGameOver = false;
    /// <summary>
    /// Set by GUIGuideStart and handed to the PvE balance panel at game over.
    /// </summary>
    public bool m_GuideMode = false;
    /// <summary>
    /// Cleared by the first role-birth call. roleBornAngerMode uses it so the player map mark and
    /// sceneStartFinish happen only on the first birth.
    /// </summary>
    private bool firstBorn = true;

    public event gameStart GameStart;

    /// <summary>
    /// GuiObj is static and shared, so it is emptied here; otherwise it would keep entries for UI
    /// objects destroyed with this scene.
    /// </summary>
    void OnDestroy()
    {
        warGUI.GuiObj.Clear();
    }

    public static warGUIcentre Instance
    {
        get
        {
            return inst;
        }
    }

    /// <summary>
    /// Registering in Awake lets other components find the instance from their Start methods, which
    /// run after every Awake.
    /// </summary>
    void Awake()
    {
        inst = this;
    }

    // Use this for initialization
    void Start()
    {
        // PvE games listen for game over and for the next-wave notice here; PvP subscriptions are
        // made later in finishStart.
        pveGameOver = false;
        if (!SpawnPlayerInGroup.Instance.isPvP())
        {
            SpawnPlayerInGroup.Instance.OnPveGameOver += PveGameOver;
            SpawnPlayerInGroup.Instance.OnNoticeSpawnNextWave += WaveValue;
        }
    }

    /// <summary>
    /// A negative value is clamped, so -5 becomes 0, which also marks the PvE game as over.
    /// MaxValue is stored as given.
    /// </summary>
    public void SetWatchmenHp(int CurValue, int MaxValue)
    {
        if (CurValue < 0) CurValue = 0;
        if (CurValue == 0)
            pveGameOver = true;
        _watchmenHpCurValue = CurValue;
        _watchmenHpMaxValue = MaxValue;
    }

    /// <summary>
    /// Enters guide mode, locks the cursor and shows the Q_skill layout. Names in showList are
    /// shown and names in coolList are deactivated. Names that are not keys in GuiObj are skipped,
    /// and empty arrays do nothing.
    /// </summary>
    public void GUIGuideStart(string [] showList, string [] coolList)
    {
        m_GuideMode = true;
        EscPanel.LockCursor(true);
        WarGUIUserHint(GUIhintType.Q_skill);
       
        if (showList.Length!=0)
        {
            for (int i = 0; i < showList.Length; i ++)
            {
                if(warGUI.GuiObj.ContainsKey(showList[i]))
                {
                    warGUI.showGameObj(warGUI.GuiObj[showList[i]], true);
                }
            }
        }

        if(coolList.Length!=0)
        {
            for (int i = 0; i < coolList.Length; i ++)
            {
                if(warGUI.GuiObj.ContainsKey(coolList[i]))
                {
                    warGUI.GuiObj[coolList[i]].SetActive(false);
                }
            }
        }
    }

    private int tempnum = 0;
    /// <summary>
    /// Each call while the switch is on forwards to warGUIStarting. The event gets "pvpStart" or
    /// "pveStart" from the network mode, and the switch turns off only after the event was raised,
    /// so calls made before any subscriber exists keep forwarding.
    /// </summary>
    public void GUIStart()
    {
        tempnum ++;
        if (GUIStartSwicth)
        {
            warGUIStarting.Instance.GUIStart();
            if (GameStart != null)
            {
                if (Netbase.Singleton.m_IsPvPMode == GameValueDefine.PVP_PVE.PVP)
                {
                    GameStart("pvpStart");
                }
                else 
                {
                    GameStart("pveStart");
                }   
                GUIStartSwicth = false;    
            }
        }
    }
    /// <summary>
    /// Makes sure the PvP game-over and score handlers are attached only once, however often
    /// finishStart runs.
    /// </summary>
    bool plusfun = false;
    /// <summary>
    /// Only PvP mode does work here. After subscribing, it pushes the local player's current group
    /// score so the score display is filled immediately, not on the next score event.
    /// </summary>
    public void finishStart()
    {
        switch (Netbase.Singleton.m_IsPvPMode)
        {
            case GameValueDefine.PVP_PVE.PVE_NOR:
            case GameValueDefine.PVP_PVE.PVE_FB:
                break;
            case GameValueDefine.PVP_PVE.PVP:

                if (SpawnPlayerInGroup.Instance != null && !plusfun)
                {
                    SpawnPlayerInGroup.Instance.OnGameOver += PvpGameOver;
                    SpawnPlayerInGroup.Instance.OnUpdateScore += UpdateScore;
                    plusfun = true;
                }

                PlayerInfo role = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
                if(role != null)
                {
                    PlayerGroup group = PlayerGroup.GetPlayerGroup(role.m_GroupID);
                    if(group !=null)
                    this.UpdateScore(group.m_GroupScore);
                }
                
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Reads scores as flat pairs of side and value: side 1 is the local team and side 2 the enemy,
    /// and any other side is ignored. The array must hold whole pairs. Example: [1,5,2,3] gives my
    /// score 5 and enemy score 3. A null or empty array leaves both at 0.
    /// </summary>
    public void UpdateScore(int [] scores)
    {
        int iMyScore = 0,iEnemyScore = 0 ;
        if ( scores!=null && scores.Length > 0 )
        {
            for ( int i = 0 ; i < scores.Length ; i +=2 )
            {
                if ( scores[i] == 1 )
                {
                    iMyScore = scores[i+1];
                }
                else if ( scores[i] == 2 )
                {
                    iEnemyScore = scores[i+1];
                }
            }
        }
        if (warGUIPromptlyRelive.Instance)
        {
            // The relive panel takes the enemy score first and then the local score, the reverse
            // of the order used for the mode widgets below.
            warGUIPromptlyRelive.Instance.SetTeamScore(iEnemyScore, iMyScore);

        }
        // Only OCCUPY and SLAUGHTER have a score widget to refresh; in other modes only the relive
        // panel receives the scores.
        switch(SpawnPlayerInGroup.Instance.GetGameMode())
        {
            case GameValueDefine.PVP_MODE.OCCUPY:
                if(WarGUIModePointTc.Instance)
                {
                    WarGUIModePointTc.Instance.scoreRefresh(iMyScore,iEnemyScore);
                }
                break;
            case GameValueDefine.PVP_MODE.SLAUGHTER:
                if(warGUIPvpTc.Instance)
                {
                    warGUIPvpTc.Instance.scoreRefresh(iMyScore,iEnemyScore);
                }
                break;

        }

        
    }

    /// <summary>
    /// Activates this object and starts the match clock. timeTotal keeps the starting length so the
    /// background can show how much of it remains.
    /// </summary>
    public void SetGameTimeSpan(float secondTimeSpan)
    {
        gameObject.SetActive(true);
        timeStart = Time.realtimeSinceStartup;
        timeSpan = secondTimeSpan;
        timeTotal = secondTimeSpan;
        StartCoroutine(timer_Elapsed());
    }

    float timeSpan;
    float timeTotal;
    float timeStart;
    /// <summary>
    /// Marks a running countdown so that a second coroutine started during it does not run its own
    /// loop.
    /// </summary>
    bool started;
    /// <summary>
    /// Each pass splits the whole remaining seconds into hours, minutes and seconds: 3725.4 becomes
    /// 3725, giving 1 hour, then 125 leaves 2 minutes, then 5 seconds. It waits one second, then
    /// subtracts the real time that passed since the last stamp. Time.realtimeSinceStartup ignores
    /// timeScale, so the clock follows wall time even when the wait ran long.
    /// </summary>
    IEnumerator timer_Elapsed()
    {
        if (!started)
        {
            started = true;
            while (this.timeSpan > 0)
            {
              
                int timeend = (int)this.timeSpan;
                int hour = timeend / 3600;
                timeend = timeend - (hour * 3600);
                int minute = timeend / 60;
                timeend = timeend - (minute * 60);
                int second = timeend;
                format(hour,minute,second);
                yield return new WaitForSeconds(1);
                float now = Time.realtimeSinceStartup;
                timeSpan = timeSpan - (now - timeStart);
                timeStart = now;
                SetTimeBg(timeSpan,timeTotal);
            }
        }
        started = false;
    }
    /// <summary>
    /// Only minutes and seconds are displayed, so 1 hour 2 minutes 5 seconds reads "02 : 05". When
    /// both hours and minutes are zero and fewer than 10 seconds remain, the large seconds display
    /// is also fed.
    /// </summary>
    void format(int hour, int minute, int second)
    {

        if (warGUIPvpTc.Instance)
        {
            //小于10秒显示
            if(minute <=0 && hour <= 0 && second < 10)
            {
                warGUIPvpTc.Instance.ShowSecond(second);
            }

            warGUIPvpTc.Instance.format(minute.ToString("D2") + " : " + second.ToString("D2"));
        }
    }
    
    /// <summary>
    /// Passes the remaining and total seconds so the PvP timer widget can draw its background from
    /// their ratio.
    /// </summary>
    void SetTimeBg(float cur,float total)
    {
        if(warGUIPvpTc.Instance)
        {
            warGUIPvpTc.Instance.SetTimeBg(cur,total);
        }
    }
    /// <summary>
    /// Starts a separate countdown of whole seconds on the PvP timer widget, independent of the
    /// match clock.
    /// </summary>
    public void GuideTime(int t)
    {
        StartCoroutine(startTime(t));
    }
    /// <summary>
    /// Shows time, time-1, …, 1 at one-second intervals and then hides the display. For example, 3
    /// shows 3, 2 and 1 over three seconds. A value of zero or less hides it at once.
    /// </summary>
    IEnumerator startTime(int time)
    {
        while(time > 0)
        {
            warGUIPvpTc.Instance.ShowSecond(time);
            yield return new WaitForSeconds(1);
            time--;
        }
        warGUIPvpTc.Instance.HideSecond();
    }

    /// <summary>
    /// Every handled type gets a minimap mark. A player in the local player's camp, including the
    /// local player's own object, is also added to the teammate panel when that panel exists. If
    /// the local player's info is missing, the method returns after adding the map mark.
    /// </summary>
    public void AddObject(GameObject obj, warGUIcentre.MapMark type)
    {
        switch (type)
        {
            case warGUIcentre.MapMark.Player:
                warGUIMap.Instance.AddMark(warGUIcentre.MapMark.Player, obj);
                PlayerInfo role = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
                if (role == null) return;
                if (role.m_Camp == obj.GetComponent<RoleAttributeBase>().m_Player.m_Camp &&warGUITeammateInf.Instance)
                {
                    warGUITeammateInf.Instance.AddPlayer(obj);
                }
                break;
            case warGUIcentre.MapMark.Monster:
                warGUIMap.Instance.AddMark(warGUIcentre.MapMark.Monster, obj);
                break;
            case warGUIcentre.MapMark.Sign:
                warGUIMap.Instance.AddMark(warGUIcentre.MapMark.Sign, obj);
                break;
            case MapMark.Trap:
                warGUIMap.Instance.AddMark(warGUIcentre.MapMark.Trap, obj);

                // On the first trap only, the "GUI_TrapWin" entry is removed from GuiObj when the
                // trap window exists. m_fistTrap is set on that first trap whether or not the
                // entry was removed.
                if(!m_fistTrap)
                {
                    if(warPveTrapWin.Instance)
                    {
                        GuiObj.Remove("GUI_TrapWin");
                    }
                    m_fistTrap = true;
                }
                
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Adds same-camp players to the assigned team panel, but unlike AddObject it leaves out the
    /// player's own role.
    /// </summary>
    public void AddTeamInforMoble(GameObject player)
    {
        PlayerInfo role = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
        if (role == null) return;
        if( role.m_Camp ==player.GetComponent<RoleAttributeBase>().m_Player.m_Camp
            && player.GetComponent<RoleAttributeBase>().IsMine() == false
            &&_TeamInf)
        {
          _TeamInf.AddPlayer(player);
        }
    }
    /// <summary>
    /// Holds the most recent role object passed to any of the born methods.
    /// </summary>
    public GameObject meGameObj = null;
    /// <summary>
    /// Lets PvpGameOver show the PvP result panel once; it is reset in onDestroy.
    /// </summary>
    bool isAddListener = false;
    /// <summary>
    /// born by ai
    /// </summary>
    public void roleBornAI(int type, GameObject obj, List<TrapItem> trapList, StaticData.RoleSkills[] skills)
    {
        if (Netbase.Singleton.m_IsPvPMode == GameValueDefine.PVP_PVE.PVP)
        {
            if(warGUIFrontSight.Instance)
            warGUIFrontSight.Instance.SetSightType(warGUIFrontSight.SightType.Sight);
        }


        meGameObj = obj;

        if (firstBorn)
        {
            firstBorn = false;
        }
        if (Netbase.Singleton.m_IsPvPMode == GameValueDefine.PVP_PVE.PVP || SpawnPlayerInGroup.Instance.IsFB())
        {
            if (warGUISkillIcon.Instance)
            {
                warGUISkillIcon.Instance.skillSelect(skills);
            }
            if (warGUIPropIcon.Instance)
            {
                warGUIPropIcon.Instance.propList();
            }
        }
        else
        {
            if (((PlayerInfo)obj.GetComponent<RoleAttributeBase>().m_Player).m_PlayerStateSettingTrap)
            {
                if (warGUISkillIcon.Instance)
                {
                    warGUISkillIcon.Instance.skillSelect(skills);
                }
                if (warGUIPropIcon.Instance)
                {
                    warGUIPropIcon.Instance.propList();
                }
            }
            else
            {
                if (warGUITrap.Instance)
                {
                    warGUITrap.Instance.trapSelect(trapList);
                }
            }
        }

        if (warGUIHeadShow.Instance)
        {
            warGUIHeadShow.Instance.ShowHeadIcon(type);
        }

        RoleAttributeBase roleAttributeBase = obj.GetComponent<RoleAttributeBase>();
        if(roleAttributeBase != null && roleAttributeBase.IsMine())
        {
            roleAttributeBase.OnRoleUpdateHP+= new RoleAttributeBase.OnUpdateHP(showRoleInfor);
        }
    }
    /// <summary>
    /// One-shot flags: one for the first trap registered, one for the first Q-key hint shown.
    /// </summary>
    private bool m_fistTrap = false;
    private bool m_fistQkey = false;
    /// <summary>
    /// Chooses the start panel by mode. PvP shows the normal PvP panel for the current sub-mode and
    /// starts the fight widget. In PVE_NOR, settingTrap false shows the trap panel with trap sight,
    /// and true shows the tower panel with normal sight. Any other mode shows the tower panel. The
    /// FPS display is turned on in every mode when it exists.
    /// </summary>
    public void SetWarGUPublic(GameValueDefine.PVP_PVE gMode, bool settingTrap)
    {
        if (gMode == GameValueDefine.PVP_PVE.PVP)
        {
            GameValueDefine.PVP_MODE pMode = SpawnPlayerInGroup.Instance.GetGameMode();
            warGUIStarting.Instance.ShowPVPNormal(pMode);
            if(warGuiPVPFight.Instance)
                warGuiPVPFight.Instance.StartFight();
        }
        else if (gMode == GameValueDefine.PVP_PVE.PVE_NOR)
        {
            if (!settingTrap)
            {
                warGUIStarting.Instance.showPveNorTrap();
                warGUIFrontSight.Instance.SetSightType(warGUIFrontSight.SightType.Trap);
                
            }
            else
            {
                warGUIStarting.Instance.showPveNorTower();
                warGUIFrontSight.Instance.SetSightType(warGUIFrontSight.SightType.Sight);
            }
        }
        else
        {
            warGUIStarting.Instance.showPveNorTower();
        }

        if (warGUIfps.Instance)
            warGUIfps.Instance.ShowFPS(true);
    }

    /// <summary>
    /// Makes the same skill, prop or trap choice as the born methods, but takes the player state
    /// and vocation from the arguments instead of reading them from a role component.
    /// </summary>
    public void SetGuiSkillData(List<TrapItem> trapList, StaticData.RoleSkills[] skills, bool playerState, int vocation, GameValueDefine.PVP_PVE gMode)
    {
        if (gMode == GameValueDefine.PVP_PVE.PVP || gMode == GameValueDefine.PVP_PVE.PVE_FB)
        {
            if (warGUISkillIcon.Instance)
            {
                warGUISkillIcon.Instance.skillSelect(skills);
            }
            if (warGUIPropIcon.Instance)
            {
                warGUIPropIcon.Instance.propList();
            }
        }
        else
        {
            if (playerState)
            {
                if (warGUISkillIcon.Instance)
                {
                    warGUISkillIcon.Instance.skillSelect(skills);
                }
                if (warGUIPropIcon.Instance)
                {
                    warGUIPropIcon.Instance.propList();
                }
            }
            else
            {
                if (warGUITrap.Instance)
                {
                    warGUITrap.Instance.trapSelect(trapList);
                }
            }
        }

        if (warGUIHeadShow.Instance)
        {
            warGUIHeadShow.Instance.ShowHeadIcon(vocation);
        }
    }

    /// <summary>
    /// role born
    /// </summary>
    public void roleBorn(int roleAct, GameObject obj, List<TrapItem> trapList, StaticData.RoleSkills[] skills, GameValueDefine.PVP_PVE gMode , bool settingTrap)
    {
        meGameObj = obj;

        if (firstBorn)
        {
            firstBorn = false;
        }
        if (ConfigSingle.stand_alone)
        {
            SetWarGUPublic(gMode, settingTrap);
            if (gMode == GameValueDefine.PVP_PVE.PVP || gMode == GameValueDefine.PVP_PVE.PVE_FB)
            {
                if (warGUISkillIcon.Instance)
                {
                    warGUISkillIcon.Instance.skillSelect(skills);
                }
                if (warGUIPropIcon.Instance)
                {
                    warGUIPropIcon.Instance.propList();
                }
            }
            else
            {
                if (((PlayerInfo)obj.GetComponent<RoleAttributeBase>().m_Player).m_PlayerStateSettingTrap)
                {
                    if (warGUISkillIcon.Instance)
                    {
                        warGUISkillIcon.Instance.skillSelect(skills);
                    }
                    if (warGUIPropIcon.Instance)
                    {
                        warGUIPropIcon.Instance.propList();
                    }
                }
                else
                {
                    if (warGUITrap.Instance)
                    {
                        warGUITrap.Instance.trapSelect(trapList);
                    }
                }
            }

            if (warGUIHeadShow.Instance)
            {
                warGUIHeadShow.Instance.ShowHeadIcon(roleAct);
            }
        }

        if (warGUIStarting.Instance)
        {
            warGUIStarting.Instance.FinishStart();
        }
        else
        {
            Debug.LogWarning("NO GUI_Root or warGUIStarting component!11111");
        }

        RoleAttributeBase roleAttributeBase = obj.GetComponent<RoleAttributeBase>();
        if(roleAttributeBase != null && roleAttributeBase.IsMine())
        {
            roleAttributeBase.OnRoleUpdateHP+= new RoleAttributeBase.OnUpdateHP(showRoleInfor);
        }
    }

    /// <summary>
    /// Forwards the local role's HP to the boss-root widget, passing null instead of the sender
    /// object.
    /// </summary>
    public void showRoleInfor(GameObject go, float curHp, float maxHP)
    {
        if(warGUIBossRoot.Instance)
        {
            warGUIBossRoot.Instance.showRoleInfor(null,curHp,maxHP);
        }
    }
    /// <summary>
    /// On the first birth only, the role is placed on the minimap and the map is told the scene
    /// start is finished. The sight is reset on every call.
    /// </summary>
    public void roleBornAngerMode(int type, GameObject obj)
    {
        meGameObj = obj;
        if (firstBorn)
        {
            warGUIMap.Instance.AddMark(warGUIcentre.MapMark.Player, obj);
            warGUIMap.Instance.sceneStartFinish();
            firstBorn = false;
        }

        warGUIFrontSight.Instance.SetSightType(warGUIFrontSight.SightType.Sight);
    }

    /// <summary>
    /// Makes the skill bar visible; the index and skill id do not change what is shown.
    /// </summary>
    public void AngerSkillList(int index, int skillid)
    {
        if (warGUISkillIcon.Instance)
        {
            showGameObj(warGUISkillIcon.Instance.gameObject, true);
        }
    }

    public void AngerDelSkillList(int index,int skillid)
    {
        if (warGUISkillIcon.Instance)
        {
        }
    }

    /// <summary>
    /// Hides the instant-relive window and turns the mobile fight sight back on.
    /// </summary>
    public void OnRoleRelive()
    {
        if (promptlyReliveWnd)
        {
            promptlyReliveWnd.SetActive(false);
        }
        if(warGUITcMobile.InStance)
        warGUITcMobile.InStance.SetFightSight (true);
    }

    /// <summary>
    /// Opens the instant-relive window with the interval truncated to whole seconds (5.9 becomes 5)
    /// and the cost, and hides the mobile fight sight. The strike mark is reset even when no relive
    /// window is assigned.
    /// </summary>
    public void roleRevive(float interval, int promptlyCost)
    {
        if (promptlyReliveWnd)
        {
            promptlyReliveWnd.SetActive(true);
            
            if(warGUIPromptlyRelive.Instance)
            {
                warGUIPromptlyRelive.Instance.StartPromptlyRelive((int)interval, promptlyCost);
            }
            if(warGUITcMobile.InStance)
                warGUITcMobile.InStance.SetFightSight (false);
        }
        if (warGUIStrikeMark.Instance)
        {
            warGUIStrikeMark.Instance.ValueChang(false);
        }
    }

    /// <summary>
    /// Switches the sight to a progress bar that runs for timeValue and hides the skill bar.
    /// roleRescue undoes both and also resets the strike mark.
    /// </summary>
    public void roleDeformation(float timeValue)
    {
        warGUIFrontSight.Instance.SetSightType(warGUIFrontSight.SightType.progress);
        warGUIFrontSight.Instance.Progress.GetComponent<schedule>().timeingAdd(timeValue, 1, 0);
        showGameObj(warGUISkillIcon.Instance.gameObject, false);
    }

    public void roleRescue()
    {
        showGameObj(warGUISkillIcon.Instance.gameObject, true);
        warGUIStrikeMark.Instance.ValueChang(false);
        warGUIFrontSight.Instance.SetSightType(warGUIFrontSight.SightType.Sight);

    }

    /// <summary>
    /// The strike mark is reset on death. The PvP mode cases take no further action.
    /// </summary>
    public void roleDie()
    {

        warGUIStrikeMark.Instance.ValueChang(false);

        if (Netbase.Singleton.m_IsPvPMode == GameValueDefine.PVP_PVE.PVP)
        {
           

            switch (SpawnPlayerInGroup.Instance.GetGameMode())
            {
                case GameValueDefine.PVP_MODE.SLAUGHTER:
                    break;
                case GameValueDefine.PVP_MODE.ANNIHILATE:
                    break;
                case GameValueDefine.PVP_MODE.OCCUPY:
                    break;

            }
        }
    }


    /// <summary>
    /// Opens the game-over panel, hides the relive window and stops movement input. A winOrLose of
    /// 0 is a win and gets the "win" sprite; any other value gets "lose". The icon animation starts
    /// after 0.1 seconds and the award panel after a further 3 seconds, when the win effect is
    /// destroyed. The balance panel then receives the guide flag and whether the local player is
    /// the room owner.
    /// </summary>
    private System.Collections.IEnumerator PVEShowGameOverpanel(int winOrLose, int exp, int money, int teamKill,
            int killCount
            , int deadCount, int morphCount, int helpCount, int guardHp
            , float expPer, int levUpExp, int monsterCounts, float mapStar, int mapId, int gameMode, int vipExp, int vipMoney, string cj)
    {
        warGUIStarting.Instance._switchGameOverPanel(true);
        if (promptlyReliveWnd)
        {
            promptlyReliveWnd.SetActive(false);
        }
        warGUIInPut.Instance.SetMoveAndRotate(false);

        GameObject winEffect = null;
        if (winOrLose == 0)
        {
            warGUIStarting.Instance._GameOverpanel.iconElement.spriteName = "win";
            if (this.m_WinEffect)
            {
                // The prefab's local scale is saved before parenting and then restored, because
                // assigning transform.parent keeps the world transform and would otherwise change
                // localScale under the panel's scaling.
                winEffect = Instantiate(this.m_WinEffect, warGUIStarting.Instance._GameOverpanel.transform.localPosition, warGUIStarting.Instance._GameOverpanel.transform.localRotation) as GameObject;
                Vector3 scale = winEffect.transform.localScale;
                winEffect.transform.parent = warGUIStarting.Instance._GameOverpanel.transform;
                winEffect.transform.localScale = scale;
                winEffect.transform.localPosition = new Vector3(0.0f, 0.0f, 3.0f);

            }
        }
        else
        {
            warGUIStarting.Instance._GameOverpanel.iconElement.spriteName = "lose";
        }
        yield return new WaitForSeconds(0.1f);
        warGUIStarting.Instance._GameOverpanel.iconElement.transform.parent.animation.Play();
        yield return new WaitForSeconds(3);
        if (winEffect)
        {
            DestroyObject(winEffect);
        }
        // Both branches show the tower award panel; instanced games also hide the award shield.
        if (SpawnPlayerInGroup.Instance.IsFB())
        {
            warGUIStarting.Instance.ShowPveAwardTower();
            if (_CopyAwardShield)
            {
                _CopyAwardShield.SetActive(false);
            }
        }
        else
        {
            warGUIStarting.Instance.ShowPveAwardTower();
        }

        bool isWin = winOrLose == 0 ? true : false;
        bool Isserver = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().IsRoomer ? true : false;
        warGUIPveOverPanel.Instance.StartBalance(m_GuideMode, Isserver, isWin, exp, money, teamKill, killCount, deadCount, morphCount, helpCount, guardHp, levUpExp, monsterCounts, mapStar, mapId, gameMode, vipExp, vipMoney, cj);
    }


    /// <summary>
    /// A result of 1 sets the "lose" sprite and 2 sets "drew"; a result of 0 keeps the panel's
    /// current sprite and adds the win effect. The effect is stored in m_WinEffectIns and created
    /// only if none exists yet, so a later round reuses it. After 4 seconds, the effect plays and
    /// the PvP account panel is filled.
    /// </summary>
    private System.Collections.IEnumerator PVPShowGameOverpanel(int result, int exp, int money,
                                                                float expPer, int levUpExp, int vipExp, int vipMoney, string cj)
    {
        if (warGUIRealTimeAccounts.Instace)
        {
            warGUIRealTimeAccounts.Instace.RealTimeAccounts.SetActive(false);
        }
        PlayerInPut.Instance.setInputStatus(false);
        if (m_SceneHintObj)
        {
            m_SceneHintObj.SetActive(false);
        }

        if (promptlyReliveWnd)
        {
            promptlyReliveWnd.SetActive(false);
        }
        warGUIInPut.Instance.SetMoveAndRotate(false);
        warGUIStarting.Instance._switchGameOverPanel(true);
        if (result == 0 && this.m_WinEffect && !m_WinEffectIns)
        {
            m_WinEffectIns = Instantiate(this.m_WinEffect, warGUIStarting.Instance._GameOverpanel.transform.localPosition, warGUIStarting.Instance._GameOverpanel.transform.localRotation) as GameObject;
            Vector3 scale = m_WinEffectIns.transform.localScale;
            m_WinEffectIns.transform.parent = warGUIStarting.Instance._GameOverpanel.transform;
            m_WinEffectIns.transform.localScale = scale;
            m_WinEffectIns.transform.localPosition = new Vector3(0.0f, 0.0f, 3.0f);
        }
        if (result == 1)
        {
            warGUIStarting.Instance._GameOverpanel.iconElement.spriteName = "lose";
        }
        if (result == 2)
        {
            warGUIStarting.Instance._GameOverpanel.iconElement.spriteName = "drew";
        }
        warGUIStarting.Instance._GameOverpanel.iconElement.transform.parent.animation.Play();
        yield return new WaitForSeconds(4);
        if (m_WinEffectIns)
        {
            m_WinEffectIns.GetComponent<EffectController>().Play();
        }

        warGUIStarting.Instance.ShowPVPAccount();
        warGUIpvpGameOver.Instace.SetData(result, exp, money, expPer, levUpExp, vipExp, vipMoney, cj);
    }

    /// <summary>
    /// Handler for SpawnPlayerInGroup's PvE game-over event, subscribed in Start. Nothing is shown
    /// if the start panel is missing.
    /// </summary>
    public void PveGameOver(int winOrLose, int exp, int money, int teamKill, int killCount
        , int deadCount, int morphCount, int helpCount, int guardHp
        , float expPer, int levUpExp, int monsterCounts, float mapStar, int mapId, int gameMode, int vipExp, int vipMoney, string cj)
    {
        if (warGUIStarting.Instance)
        {
            StartCoroutine(PVEShowGameOverpanel(winOrLose, exp, money, teamKill, killCount, deadCount, morphCount, helpCount, guardHp
                , expPer, levUpExp, monsterCounts, mapStar, mapId, gameMode, vipExp, vipMoney, cj));
        }
    }

    /// <summary>
    /// one round game over
    /// </summary>
    private void PvpGameOver(int result, int exp, int money, float expPer, int levUpExp, string cj)
    {

        int teamKill = 0;
        int killCount = 0;
        if(isAddListener) return;
        isAddListener = true;
        if (warGUIStarting.Instance)
        {
            StartCoroutine(PVPShowGameOverpanel(result, exp, money, expPer, levUpExp, teamKill, killCount, cj));
        }
    }

    /// <summary>
    /// Clears both one-time guards and detaches the PvP handlers from SpawnPlayerInGroup.
    /// </summary>
    void onDestroy()
    {
        isAddListener = false;
        plusfun =false;
        SpawnPlayerInGroup.Instance.OnGameOver -= PvpGameOver;
        SpawnPlayerInGroup.Instance.OnUpdateScore -= UpdateScore;
    }
    /// <summary>
    /// hint panel
    /// </summary>
    public void WarGUIUserHint(string message)
    {
        if (userHint)
        {
            userHint.addMessage(message);
        }
        else
        {
            Debug.LogWarning("has no userHint gameobject set in warGUIcentre!");
        }
    }

    /// <summary>
    /// The two trailing texts default to empty strings when the caller gives only the type and main
    /// message.
    /// </summary>
    public void WarGUIKillHonor(int type, string message, string message2 = "", string tt = "")
    {
        if (userHint)
        {
            userHint.addKillHonorMessage(type, message, message2, tt);
        }
        else
        {
            Debug.LogWarning("has no userHint gameobject set in warGUIcentre!");
        }
    }

    public void WarGUISceneHint(string message)
    {
        if (sceneHint)
        {
            sceneHint.addMessage(message);
        }
        else
        {
            Debug.LogWarning("has no sceneHint gameobject set in warGUIcentre!");
        }
    }

    /// <summary>
    /// Maps each hint type to a fixed message or to a change of the Q/Z key hints. Any exception,
    /// such as a name missing from GuiObj or an unassigned userHint, is caught and logged so the
    /// caller continues.
    /// </summary>
    public void WarGUIUserHint(GUIhintType Type)
    {
        try
        {
            switch (Type)
            {
                case GUIhintType.C_keyGuard:
                    userHint.addMessage("必须回到守护者身边才可以选择职业");
                    break;
                case GUIhintType.C_keyEnergy:
                    userHint.addMessage("生命值、法力值全满情况下才可以选择职业");
                    break;
                case GUIhintType.Skill_notCD:
                    userHint.addMessage("该技能CD中，请稍等");
                    break;
                case GUIhintType.Skill_IncantFailed:
                    userHint.addMessage("技能引导失败");
                    break;
                case GUIhintType.Skill_notEnergy:
                    userHint.addMessage("法力值不足，使用技能失败");
                    break;
                case GUIhintType.Skill_silent:
                    userHint.addMessage("沉默状态无法释放技能");
                    break;
                case GUIhintType.Trap_notMoney:
                    userHint.addMessage("战斗晶值不足，无法放置陷阱");
                    break;
                case GUIhintType.Trap_notLicence:
                    userHint.addMessage("该位置不能摆放");
                    break;
                case GUIhintType.Q_noSelect:
                    // The first Q_noSelect swaps the Q-key hint for the G-key hint and shows the
                    // monster icons of wave 0 at the current difficulty.
                    if (!m_fistQkey)
                    {
                        HintManage.Instance.AddHintGv(HintManage.warGuiHint.KeyQHint, false);
                        HintManage.Instance.AddHintGv(HintManage.warGuiHint.KeyGHint, true);
                        StaticData.MonsterPrefabID[] tempIcons = MonsterSpawn.GetWaveMonsterIDs(0, (int)MonsterSpawnTF.m_DifficultyMode);
                        warGUIMonsterWin.Instance.showMonsterIcon(tempIcons);
                        m_fistQkey = true;
                    }
                    break;
                // The active bar slides to y 30 and the other bar to y -200. Switching to skills
                // takes 1 second and switching to traps takes 0.5 seconds.
                case GUIhintType.Q_skill:
                    GuiObj["Hint_Ctr"].transform.FindChild("hintTxt").GetComponent<UILabel>().text = "“[ff0000]Q[ffffff]”切换到陷阱界面";
                    warGUIFrontSight.Instance.SetSightType(warGUIFrontSight.SightType.Sight);
                    TweenPosition.Begin(GuiObj["iconSkill"], 1f, new Vector3(0, 30, 500));
                    TweenPosition.Begin(GuiObj["iconTrap"], 1f, new Vector3(0, -200, 500));
                    break;
                case GUIhintType.Q_trap:
                    GuiObj["Hint_Ctr"].transform.FindChild("hintTxt").GetComponent<UILabel>().text = "“[ff0000]Q[ffffff]”切换到技能界面";
                    warGUIFrontSight.Instance.SetSightType(warGUIFrontSight.SightType.Trap);
                    TweenPosition.Begin(GuiObj["iconSkill"], 0.5f, new Vector3(0, -200, 500));
                    TweenPosition.Begin(GuiObj["iconTrap"], 0.5f, new Vector3(0, 30, 500));
                    // Shares m_fistQkey with Q_noSelect, so whichever of the two runs first does
                    // the one-time swap from the Q hint to the G hint.
                    if (!m_fistQkey)
                    {
                        HintManage.Instance.AddHintGv(HintManage.warGuiHint.KeyQHint, false);
                        HintManage.Instance.AddHintGv(HintManage.warGuiHint.KeyGHint, true);
                        m_fistQkey = true;
                    }
                    break;
                case GUIhintType.Z_key:
                    GuiObj["Hint_Z"].transform.FindChild("hintTxt").GetComponent<UILabel>().text = "“[ff0000]Z[ffffff]”键使用施法材料";
                    break;
                case GUIhintType.Z_keyNull:
                    GuiObj["Hint_Z"].transform.FindChild("hintTxt").GetComponent<UILabel>().text = "“[ff0000]Z[ffffff]”键取消使用施法材料";
                    break;
                case GUIhintType.Z_keySpace:
                    showGameObj(GuiObj["Hint_Z"], false);
                    break;
                case GUIhintType.Q_hintTrap:
                    HintManage.Instance.AddHintGv(HintManage.warGuiHint.KeyQHint, true);
                    GuiObj["Hint_Ctr"].transform.FindChild("hintTxt").GetComponent<UILabel>().text = "“[ff0000]Q[ffffff]”切换到陷阱界面";
                    break;
                case GUIhintType.Skill_NoThew:
                    userHint.addMessage("您的体力不足，不能攻击");
                    break;
                case GUIhintType.CombatItems_notCD:
                    userHint.addMessage("战斗道具cd中，请稍后再使用");
                    break;
                case GUIhintType.Skill_Incanting:
                    userHint.addMessage("技能正在引导中，或释放中，请稍后再试");
                    break;
                default:
                    break;
            }
        }
        catch (Exception e)
        {
            Debug.LogError("error! warGUIcentre line 874." + e);
        }
    }

    /// <summary>
    /// Updates the G-key hint panel for each preparation state. G_keyDownAB, the case where both
    /// sides are ready, hides the G hint and the monster icons and sets the hint timer to 0.
    /// </summary>
    public void GkeyHintPanel(GUIhintType Type)
    {
        switch (Type)
        {
            case GUIhintType.G_timeing:
                break;
            case GUIhintType.G_keyNotLicence:
                WarGUIUserHint("您没有选择陷阱");
                break;
            case GUIhintType.G_keyDownNull:
                PlayerInfo role = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
                if (role != null)
                {
                    PlayerGroup group = PlayerGroup.GetPlayerGroup(role.m_GroupID);
                    if (group.m_PlayerInfo.Count > 1)
                    {
                        GuiObj["Hint_Key_G"].GetComponent<HintText>().updateInf("按下“[ff0000]G[ffffff]”键开始战斗！");
                    }
                    else
                    {
                        GuiObj["Hint_Key_G"].GetComponent<HintText>().updateInf("按下“[ff0000]G[ffffff]”键开始战斗！");
                    }
                }
                HintManage.Instance.AddHintGv(HintManage.warGuiHint.KeyGHint, true);
                break;
            case GUIhintType.G_keyDown:
                GuiObj["Hint_Key_G"].GetComponent<HintText>().updateInf("按下“[ff0000]G[ffffff]”键开始战斗！");
                HintManage.Instance.AddHintGv(HintManage.warGuiHint.KeyGHint, true);
                break;
            case GUIhintType.G_keyDownA:
                GuiObj["Hint_Key_G"].GetComponent<HintText>().updateInf("你已经准备好，敌人将在“%s”秒内来袭！", 60);
                HintManage.Instance.AddHintGv(HintManage.warGuiHint.KeyGHint, true);
                break;
            case GUIhintType.G_keyDownB:
                GuiObj["Hint_Key_G"].GetComponent<HintText>().updateInf("你的队友已准备好，你还有“%s”秒准备时间，按“[ff0000]G[ffffff]”开始战斗！", 60);
                HintManage.Instance.AddHintGv(HintManage.warGuiHint.KeyGHint, true);
                break;
            case GUIhintType.G_keyDownAB:
                HintManage.Instance.AddHintGv(HintManage.warGuiHint.KeyGHint, false);
                warGUIMonsterWin.Instance.HideMonsterIcon();
                GuiObj["Hint_Time"].GetComponent<HintTime>().updateInf(0);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Polls every half second. While a spawner exists, it writes the total wave count for the
    /// current difficulty to the label. Once the wave-0 monster list is available, it builds the
    /// icon names and ends.
    /// </summary>
    public IEnumerator OnStartSpawnMonsterShow()
    {
        while (true)
        {
            if (MonsterSpawn.Instances.Count > 0 && warGUIPveTc.Instance)
            {
                warGUIPveTc.Instance.m_allWave.text = MonsterSpawn.Instances[0].m_MapSpawnMonsterInfo.GetAllWave((int)MonsterSpawnTF.m_DifficultyMode).ToString();
            }
            StaticData.MonsterPrefabID[] ogreID = MonsterSpawn.GetWaveMonsterIDs(0, (int)MonsterSpawnTF.m_DifficultyMode);
            if (ogreID != null)
            {
                string[] orgeIcon = new string[ogreID.Length];
                for (int i = 0; i < ogreID.Length; i++)
                {
                    orgeIcon[i] = IconInfoHelper.GetIconList(0, (int)ogreID[i]).iconName;
                }
                yield break;
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

    // 用于展示率只有当前波数
    public void ShowWaveValue(int curWave)
    {
        curWave += 1;
        if (warGUIPveTc.Instance && warGUIPveTc.Instance.m_nowWave != null)
        {
            warGUIPveTc.Instance.m_nowWave.text = curWave.ToString();
        }
    }

    /// <summary>
    /// Converts the wave number with the first spawner's GetWaveIDWithCount, so at least one
    /// MonsterSpawn instance must exist. In PVE_NOR, the next wave returns the player to the trap
    /// phase: the trap panel opens, the fire button turns off and the local trap shortcut is
    /// switched off.
    /// </summary>
    public void WaveValue(GameValueDefine.PVP_PVE gMode, int timeWave, int newWave, int difficultyMode)
    {
        int rightWave = MonsterSpawn.Instances[0].GetWaveIDWithCount(newWave, difficultyMode);
        // 下一波怪物图标
        StaticData.MonsterPrefabID[] tempIcons = MonsterSpawn.GetWaveMonsterIDs(rightWave, difficultyMode);
        if (gMode == GameValueDefine.PVP_PVE.PVE_NOR)
        {
            warGUIStarting.Instance.showPveNorTrap();
            FireButtonInit.SetFireButtonActive(false);
            PlayerInfo role = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
            if (role != null)
            {
                role.m_RoleAttribute.m_TrapControl.OnChangeShortCut(false);
            }
        }
    }

    private void HideMonsterIconPanel()
    {
        warGUIMonsterWin.Instance.HideMonsterIcon();
    }

    /// <summary>
    /// The last ranking passed to topPvp. It is read from its end, so the last element fills the
    /// first banner slot.
    /// </summary>
    PlayerInfo[] infos;
    /// <summary>
    /// Compares the new ranking with the previous one by the objid of the top two or three entries
    /// before storing it. The list must hold at least two entries, because the second-from-last is
    /// always read.
    /// </summary>
    public IEnumerator topPvp(PlayerInfo[] _infos)
    {
        if (infos != null)
        {
            if (_infos.Length == 2 &&
                _infos[_infos.Length - 1].objid == infos[infos.Length - 1].objid
                && _infos[_infos.Length - 2].objid == infos[infos.Length - 2].objid)
            {
                yield return null;
            }
            else if (_infos.Length > 2 && _infos[_infos.Length - 1].objid == infos[infos.Length - 1].objid
                && _infos[_infos.Length - 2].objid == infos[infos.Length - 2].objid
                && _infos[_infos.Length - 3].objid == infos[infos.Length - 3].objid)
            {
                yield return null;
            }
            infos = _infos;
        }
        else
        {
            infos = _infos;
        }

        // Each call stamps _time. After the 3-second wait, the banners are hidden only if no later
        // call changed the stamp, so an older coroutine does not hide a newer banner.
        _time = Time.time;
        float _NowTime = _time;
        if (warGUITopPVP_TOP3 != null && warGUITopPVP_TOP3.Length > 2)

        {

            warGUITopPVP_TOP3[0].gameObject.SetActive(false);
            warGUITopPVP_TOP3[1].gameObject.SetActive(false);
            warGUITopPVP_TOP3[2].gameObject.SetActive(false);
            warGUITopPVP_TOP3[0].gameObject.SetActive(true);
            warGUITopPVP_TOP3[0].showPage(infos[infos.Length - 1]);
            // The second and third slots appear only for players with a score of at least 1. The
            // third slot also needs a list of more than two entries.
            if (infos[infos.Length - 2].Score < 1)
            {
                warGUITopPVP_TOP3[1].gameObject.SetActive(false);
            }
            else
            {
                warGUITopPVP_TOP3[1].gameObject.SetActive(true);
                warGUITopPVP_TOP3[1].showPage(infos[infos.Length - 2]);
            }

            if (infos.Length > 2)
            {
                if (infos[infos.Length - 3].Score < 1)
                {
                    warGUITopPVP_TOP3[2].gameObject.SetActive(false);
                }
                else
                {
                    warGUITopPVP_TOP3[2].gameObject.SetActive(true);
                    warGUITopPVP_TOP3[2].showPage(infos[infos.Length - 3]);
                }
            }
            else
            {
                warGUITopPVP_TOP3[2].gameObject.SetActive(false);
            }

            yield return new WaitForSeconds(3f);
            if (_NowTime == _time)
            {
                warGUITopPVP_TOP3[0].gameObject.SetActive(false);
                warGUITopPVP_TOP3[1].gameObject.SetActive(false);
                warGUITopPVP_TOP3[2].gameObject.SetActive(false);
            }
        }
        
    }
    
    /// <summary>
    /// Shows or hides the spawn description; the text defaults to empty when hiding.
    /// </summary>
    public void SetDescVisible(bool visible, string txt = "")
    {
        SpwanDesc.SetActive(visible);
        spawnTxt.text = txt;

    }
    /// <summary>
    /// Remaining seconds of the spawn countdown, shared by SetSpawnTime, CountTick and SetStop.
    /// </summary>
    int tick = 0;

    /// <summary>
    /// Resets the remaining seconds and starts a countdown. If one is already running, the new
    /// coroutine exits at once and the running loop continues from the new tick value.
    /// </summary>
    public void SetSpawnTime(int time, string txt)
    {
        tick = time;
        if (spawnTxt)
        {
            spawnTxt.gameObject.SetActive(true);
            spawnTxt.text = txt;
        }
        SpwanDesc.SetActive(true);
        StartCoroutine(CountTick());
    }

    bool ticking = false;
    /// <summary>
    /// times keeps the starting value. When the network mode value is 0, two seconds in (starting
    /// at 10, on the pass where tick is 8) the text is hidden and the trap start button appears.
    /// Each pass shows tick, decrements it and waits one second. Starting at 3, it shows 3, 2 and
    /// 1. When tick reaches 0, the description closes, the start button is clicked, and in FB mode
    /// the battle starts.
    /// </summary>
    IEnumerator CountTick()
    {
        int times = tick;
        if (!ticking)
        {
            ticking = true;
            while (tick > 0 && ticking)
            {
                if (Netbase.Singleton.m_IsPvPMode == 0 && times - 2 == tick)
                {
                    spawnTxt.gameObject.SetActive(false);
                    if (warGUITrap.Instance)
                    {
                        warGUITrap.Instance.startButton.SetActive(true);
                    }
                }
                spawnTickSN.ShowNumber(this.tick);
                tick--;
                yield return new WaitForSeconds(1f);
                if (tick == 0)
                {
                    SpwanDesc.SetActive(false);
                    if (warGUITrap.Instance)
                    {
                        warGUITrap.Instance.ClickStartGameBtn(null);
                    }
                    if (Netbase.Singleton.m_IsPvPMode == GameValueDefine.PVP_PVE.PVE_FB)
                    {
                        SpawnPlayerInGroup.Instance.StartBattle();
                    }
                    ticking = false;
                }
            }
        }

    }
    /// <summary>
    /// Clearing ticking makes the countdown loop exit at its next check after the current
    /// one-second wait, without the zero-tick actions, and hides the number display.
    /// </summary>
    public void SetStop()
    {
        ticking = false;
        this.spawnTickSN.gameObject.SetActive(false);

    }

    /// <summary>
    /// Time stamp of the latest topPvp call, compared after its wait to decide whether to hide the
    /// banners.
    /// </summary>
    private float _time;
}
