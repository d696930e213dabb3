/*
 * Central switch for the battle GUI panels. Each Show or Hide method turns on one layout (hero
 * chooser, PVE tower or trap building, PVE copy map, PVP maps, PVP result or reward panel) and
 * turns the others off, and most of them also hide or show the top bar. Layouts that move between
 * trap building and normal aiming set isTrpe and raise ontrap, so subscribers follow the crosshair
 * mode, which is also set on warGUIFrontSight when it exists. Awake publishes the singleton and
 * hooks the hero-select button, and Start then hides that button and the game-over panel. Other
 * members store drop rewards, open the exit/settings panel and pass start-up and monster/trap
 * setup on to other GUI singletons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static StaticData;



/// <summary>
/// War GUI系统启动的UI控制系统
/// 主要是控制顶栏，左栏，底栏，构造栏显示与否的功能，也提供了某些控件功能。
/// </summary>
public class warGUIStarting : MonoBehaviour
{
    /// <summary>
    ///  顶栏
    /// </summary>
    public GameObject _publicGui;

    /// <summary>
    /// 副本的建造UI
    /// </summary>
    public GameObject _PveNorTower;

    /// <summary>
    /// 副本的陷阱UI
    /// </summary>
    public GameObject _PveNorTrap;

    /// <summary>
    /// 副本的英雄守护者选择界面
    /// </summary>
    public GameObject _PveChangeHero;

    /// <summary>
    /// 副本的建造之钻活动paner
    /// </summary>
    public GameObject _PveAwardTower;


    //WarGUIPVE， WarGUIPVP_Normal是冲锋竞技副本界面子节点轨道图的显示选择
    [HideInInspector]
    public GameObject _WarPVECopy;//一个轨道平面图的容器
    /// <summary>
    /// These map and result panels are hidden in the Inspector but stay public. Most Show methods
    /// call SetActive on them without null checks, so they must be assigned before those methods
    /// run.
    /// </summary>
    [HideInInspector]
    public GameObject _WarPVPNormal;//单人地图模式显示的轨道平面图
    [HideInInspector]
    public GameObject _WarPVPSlaughter;//多人屠杀模式显示的轨道平面图
    [HideInInspector]
    public GameObject _WarPVPOccupy;//占领模式显示的轨道平面图
    [HideInInspector]
    public GameObject _WarPVPAccount;//竞技副本计算和显示界面

    /// <summary>
    /// 英雄选择按钮脚本
    /// </summary>
    public warGUIIcon _HeroSelectButton;

    /// <summary>
    /// 退出按钮面板
    /// </summary>
    public GameObject _WarSystemSetPanel;

    /// <summary>
    /// 结束界面（失败）
    /// </summary>
    public warGUIIcon _GameOverpanel;

    /// <summary>
    /// PVP开始界面UI
    /// </summary>
    public GameObject PVPStartPanel;


    /// <summary>
    /// 掉落ID
    /// </summary>
    public int _DropID = 1;

    /// <summary>
    /// 奖励信息
    /// </summary>
    public string _infor;


    /// <summary>
    /// 副本挑战次数
    /// </summary>
    public int _StoryCopyChallengeCount = 0;


    /// <summary>
    /// Holds the most recently awakened instance, read through Instance.
    /// </summary>
    static warGUIStarting Inst;


    public static warGUIStarting Instance
    {
        get
        {
            return Inst;
        }
    }
    public delegate void OnTrap(bool istrap);

    /// <summary>
    /// Raised with the current trap-mode flag whenever a layout sets isTrpe. The Show methods check
    /// that there is at least one subscriber before raising it.
    /// </summary>
    public event OnTrap ontrap;

    public delegate void IsCat(bool iscat);

    public event IsCat Iscat;

    public bool isCat = false;

    public bool isTrpe = false;

    /// <summary>
    /// Subscribes t and raises the event at once with the current isTrpe, so a late subscriber
    /// starts in the right mode. Every earlier subscriber is also called again.
    /// </summary>
    public void initontrap(OnTrap t)
    {
        this.ontrap += t;
        ontrap(isTrpe);
    }

    /// <summary>
    /// Follows the same pattern as initontrap: it subscribes c and raises Iscat at once with the
    /// current isCat value.
    /// </summary>
    public void initiscat(IsCat c)
    {
        this.Iscat += c;
        Iscat(isCat);
    }


    /// <summary>
    /// Runs after Awake and starts with the hero-select button and the game-over panel hidden.
    /// Hiding the game-over panel also hides the slaughter and occupy maps.
    /// </summary>
    void Start()
    {

        _switchHeroSelectButton(false);
        _switchGameOverPanel(false);
    }

    void Awake()
    {
        Inst = this;

        // Pressing the button drives the highlight and the joystick flag in ButtonEf, and clicking
        // it opens the hero chooser through ReSelectHero.
        if (_HeroSelectButton != null && _HeroSelectButton.gameObject != null)
        {
            UIEventListener.Get(_HeroSelectButton.gameObject).onPress += ButtonEf;
            UIEventListener.Get(_HeroSelectButton.gameObject).onClick += ReSelectHero;
        }

    }

    #region 按键函数
    /// <summary>
    /// 重新选择英雄
    /// </summary>
    /// <param name="obj"></param>
    public void ReSelectHero(GameObject obj)
    {

        // Opens the chooser, which hides the other layouts and the top bar. It then hides the
        // sender's cool element and the hero-select button itself.
        showPveChangeHero();
        warGUIIcon ib = obj.GetComponent<warGUIIcon>();
        ib.coolElement.gameObject.SetActive(false);
        _HeroSelectButton.gameObject.SetActive(false);
    }


    //_HeroSelectButton 的按钮效果通过ButtonEf（这个ButtonEf是由UIEventListener._HeroSelectButton.gameObject事件参数得来的）
    //方法来实现
    /// <summary>
    /// 按钮按下效果
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="isPress"></param>
    public void ButtonEf(GameObject obj, bool isPress)
    {
        // The cool element is shown on both press and release. Only the joysticks' other-button
        // flag follows isPress: it is true while the button is held and false once it is released.
        warGUIIcon ib = obj.GetComponent<warGUIIcon>();
        ib.coolElement.gameObject.SetActive(true);

        if (isPress)
        {
            warGUIInPut.Instance.m_JoystickLeft.SetOtherButton(true);
            warGUIInPut.Instance.m_JoystickRight.SetOtherButton(true);
        }
        else
        {
            warGUIInPut.Instance.m_JoystickLeft.SetOtherButton(false);
            warGUIInPut.Instance.m_JoystickRight.SetOtherButton(false);
        }
    }
    #endregion

    /// <summary>
    /// 设置掉落信息
    /// </summary>
    /// <param name="dropId">掉落ID</param>
    /// <param name="info">奖励信息</param>
    public void SetDropValue(int dropId, string info)
    {
        // Stores the drop ID and reward text for later use. The ID stays at its default of 1 until
        // this is called.
        _DropID = dropId;
        _infor = info;
    }

    #region guiswitch
    /// <summary>
    /// 英雄选择
    /// </summary>
    /// <param name="_switch"></param>
    public void _switchHeroSelectButton(bool _switch)
    {
    }


    /// <summary>
    /// 结束界面
    /// </summary>
    /// <param name="_switch"></param>
    public void _switchGameOverPanel(bool _switch)
    {

        // The game-over panel follows _switch, but the slaughter and occupy maps are hidden either
        // way when they are assigned.
        _GameOverpanel.gameObject.SetActive(_switch);
        if (_WarPVPSlaughter)
        {
            _WarPVPSlaughter.SetActive(false);
        }
        if (_WarPVPOccupy)
        {
            _WarPVPOccupy.SetActive(false);
        }
    }

    /// <summary>
    /// 退出界面 GUI_Wat_SystemSetPanel
    /// </summary>
    /// <param name="_switch"></param>
    public void _switchWarSystemSet(bool _switch)
    {
        // When opening, it shows the panel, turns off the fight sight on warGUITcMobile if that
        // exists, and tells WarSystemSet the settings panel is pressed. Only after that does it
        // sync the sensitivity slider.
        if (_switch)//进入退出界面
        {
            _WarSystemSetPanel.SetActive(true);
            if (warGUITcMobile.InStance)
            {
                warGUITcMobile.InStance.SetFightSight(false);
            }
            WarSystemSet.Instance.PressSet(true);

            if (_WarSystemSetPanel)
            {
                // PlayerPrefs.GetFloat returns 0 for a missing key, so an unsaved sensitivity
                // leaves the slider as it is. A saved value is halved for the slider, so 1.2 shows
                // as 0.6.
                if (PlayerPrefs.GetFloat("sensitivity") != 0)
                {
                    float cur = PlayerPrefs.GetFloat("sensitivity");
                    WarSystemSet.Instance._SensitivityValue.sliderValue = cur / 2;
                }
            }
        }
        else
        {
            _WarSystemSetPanel.SetActive(false);
        }
    }
    /// <summary>
    /// 英雄选择界面
    /// </summary>
    public void showPveChangeHero()
    {
        // Hides the top bar and every PVE and PVP panel, the copy map included. It leaves isTrpe
        // and the crosshair unchanged.
        _PveChangeHero.SetActive(true);
        showPublicGui(false);
        _PveNorTower.SetActive(false);
        _PveNorTrap.SetActive(false);
        _PveAwardTower.SetActive(false);
        _WarPVPNormal.SetActive(false);
        _WarPVPSlaughter.SetActive(false);
        _WarPVPOccupy.SetActive(false);
        _WarPVPAccount.SetActive(false);
        _WarPVECopy.SetActive(false);
    }

    /// <summary>
    /// 是否显示顶栏
    /// </summary>
    /// <param name="_switch"></param>
    public void showPublicGui(bool _switch)
    {
        if (_switch)
        {
            _publicGui.SetActive(true);
        }
        else
        {
            _publicGui.SetActive(false);
        }
    }


    /// <summary>
    /// PVE专属 把准星切换为陷阱模式
    /// </summary>
    public void SetTrapOrFight()
    {
        // Changes only the crosshair. Unlike showPveNorTrap, it leaves isTrpe and ontrap alone.
        if (warGUIFrontSight.Instance)
        {
            warGUIFrontSight.Instance.SetSightType(warGUIFrontSight.SightType.Trap);
        }
    }
    /// <summary>
    /// 建造陷阱
    /// </summary>
    public void showPveNorTrap()
    {
        // Trap-building layout: the trap panel and top bar are shown and the crosshair switches to
        // Trap. isTrpe is set to true before subscribers are told.
        _PveChangeHero.SetActive(false);
        _PveNorTower.SetActive(false);
        _PveNorTrap.SetActive(true);
        _PveAwardTower.SetActive(false);
        _WarPVPNormal.SetActive(false);
        _WarPVPSlaughter.SetActive(false);
        _WarPVPOccupy.SetActive(false);
        showPublicGui(true);
        _WarPVPAccount.SetActive(false);

        if (warGUIFrontSight.Instance)
        {
            warGUIFrontSight.Instance.SetSightType(warGUIFrontSight.SightType.Trap);
        }
        isTrpe = true;
        if(ontrap != null)
        ontrap(isTrpe);
    }

    /// <summary>
    /// 建造瞭望塔
    /// </summary>
    public void showPveNorTower()
    {
        // Tower-building layout, the mirror of showPveNorTrap: the tower panel is shown, the
        // crosshair goes back to normal Sight and isTrpe is reset to false.
        _PveChangeHero.SetActive(false);
        _PveNorTower.SetActive(true);
        _PveNorTrap.SetActive(false);
        _PveAwardTower.SetActive(false);
        _WarPVPNormal.SetActive(false);
        _WarPVPSlaughter.SetActive(false);
        _WarPVPOccupy.SetActive(false);
        showPublicGui(true);
        _WarPVPAccount.SetActive(false);

        if (warGUIFrontSight.Instance)
        {
            warGUIFrontSight.Instance.SetSightType(warGUIFrontSight.SightType.Sight);
        }
        isTrpe = false;
        if (ontrap != null)
            ontrap(isTrpe);
    }

    /// <summary>
    /// 副本通关领奖励展示图版
    /// </summary>
    public void ShowPveAwardTower()
    {
        // The reward layout hides every other panel, including the system set panel and the copy
        // map, and shows the award panel last.
        _switchHeroSelectButton(false);
        _switchGameOverPanel(false);
        _PveChangeHero.SetActive(false);
        _PveNorTower.SetActive(false);
        _PveNorTrap.SetActive(false);
        _WarPVPNormal.SetActive(false);
        _WarPVPSlaughter.SetActive(false);
        _WarPVPOccupy.SetActive(false);
        _WarPVPAccount.SetActive(false);
        _WarSystemSetPanel.SetActive(false);

        showPublicGui(false);
        _WarPVECopy.SetActive(false);

        _PveAwardTower.SetActive(true);
    }
    /// <summary>
    /// 显示普通竞技的轨道平面图
    /// </summary>
    public void ShowGuideNormal()
    {


        // Shows the normal track map with the top bar hidden. HideGuideNormal below is the same
        // except that it hides this map. Neither method touches the occupy map, the result panel
        // or the copy map.
        _PveChangeHero.SetActive(false);
        showPublicGui(false);
        _PveNorTower.SetActive(false);
        _PveNorTrap.SetActive(false);
        _PveAwardTower.SetActive(false);
        _WarPVPNormal.SetActive(true);
        _WarPVPSlaughter.SetActive(false);
        _switchHeroSelectButton(false);

        isTrpe = false;
        if (ontrap != null)
            ontrap(isTrpe);
    }

    public void HideGuideNormal()
    {
        _PveChangeHero.SetActive(false);
        showPublicGui(false);
        _PveNorTower.SetActive(false);
        _PveNorTrap.SetActive(false);
        _PveAwardTower.SetActive(false);
        _WarPVPNormal.SetActive(false);
        _WarPVPSlaughter.SetActive(false);
        _switchHeroSelectButton(false);

        isTrpe = false;
        if (ontrap != null)
            ontrap(isTrpe);
    }

    /// <summary>
    /// pvp开始游戏界面
    /// </summary>
    public void ShowPVPNormal(GameValueDefine.PVP_MODE mode)
    {
        // Slaughter mode shows the normal map plus the slaughter overlay. Any other mode shows the
        // normal map plus the occupy overlay.
        _PveChangeHero.SetActive(false);
        showPublicGui(false);
        _PveNorTower.SetActive(false);
        _PveNorTrap.SetActive(false);
        _PveAwardTower.SetActive(false);
        if (mode == GameValueDefine.PVP_MODE.MODE_SLAUGHTER)
        {
            _WarPVPNormal.SetActive(true);
            _WarPVPSlaughter.SetActive(true);
            _WarPVPOccupy.SetActive(false);
        }
        else
        {
            _WarPVPOccupy.SetActive(true);
            _WarPVPNormal.SetActive(true);
            _WarPVPSlaughter.SetActive(false);
        }
        _WarPVPAccount.SetActive(false);
        // This is the only layout that calls the hero-select switch with true.
        _switchHeroSelectButton(true);

        isTrpe = false;
        if (ontrap != null)
            ontrap(isTrpe);
    }

    /// <summary>
    /// 显示PVP结算界面
    /// </summary>
    public void ShowPVPAccount()
    {
        // The result layout also closes the system set and game-over panels. It leaves isTrpe and
        // the crosshair alone.
        _switchHeroSelectButton(false);
        _PveChangeHero.SetActive(false);
        showPublicGui(false);
        _PveNorTower.SetActive(false);
        _PveNorTrap.SetActive(false);
        _PveAwardTower.SetActive(false);
        _WarPVPNormal.SetActive(false);
        _WarPVPSlaughter.SetActive(false);
        _WarPVPOccupy.SetActive(false);
        _WarSystemSetPanel.SetActive(false);
        _WarPVPAccount.SetActive(true);
        _switchGameOverPanel(false);

    }

    /// <summary>
    /// 副本挑战完成，隐藏各个界面
    /// </summary>
    public void ShowWarPVPAward()
    {
        // Hides the PVE and PVP panels and the top bar. It leaves the copy map, the system set
        // panel, the crosshair and the trap flag as they are.
        _PveChangeHero.SetActive(false);
        showPublicGui(false);
        _PveNorTower.SetActive(false);
        _PveNorTrap.SetActive(false);
        _PveAwardTower.SetActive(false);
        _WarPVPNormal.SetActive(false);
        _WarPVPSlaughter.SetActive(false);
        _WarPVPOccupy.SetActive(false);
        _WarPVPAccount.SetActive(false);

    }

    /// <summary>
    /// 副本挑战
    /// </summary>
    public void ShowWarPVECopy()
    {
        // PVE copy layout: only the copy map stays visible, the crosshair goes back to Sight and
        // the trap flag is cleared for subscribers.
        _PveChangeHero.SetActive(false);
        showPublicGui(false);
        _PveNorTower.SetActive(false);
        _PveNorTrap.SetActive(false);
        _PveAwardTower.SetActive(false);
        _WarPVPNormal.SetActive(false);
        _WarPVPSlaughter.SetActive(false);
        _WarPVPOccupy.SetActive(false);
        _WarPVPAccount.SetActive(false);
        _WarPVECopy.SetActive(true);

        if (warGUIFrontSight.Instance)
        {
            warGUIFrontSight.Instance.SetSightType(warGUIFrontSight.SightType.Sight);
        }

        isTrpe = false;
        if (ontrap != null)
            ontrap(isTrpe);      
    }




    #endregion

    /// <summary>
    /// 切换职业按键状态
    /// </summary>
    bool m_ChangeVocDown;
    /// <summary>
    /// Sets m_ChangeVocDown to true while the ChangeVocation axis is above 0.1 and keeps it there.
    /// It clears the flag as soon as the axis drops back.
    /// </summary>
    void Update()
    {
        if (Input.GetAxis("ChangeVocation") > 0.1)
        {
            if (!m_ChangeVocDown)
            {
                m_ChangeVocDown = true;
            }
        }
        else
        {
            m_ChangeVocDown = false;
        }
    }
    /// <summary>
    /// GUIStart
    /// </summary>
    public void GUIStart()
    {
        List<RoleAct> _roleActList = new List<RoleAct>();
        if (UserDataHelper.GetPrivateUserData().UID == RoleInfo.SelfRoleID)
        {
 
        }
    }

    /// <summary>
    /// 游戏开始初始化完成
    /// </summary>
    public void FinishStart()
    {
        // Passes the start-up completion on to warGUIcentre and logs a warning when warGUIcentre
        // does not exist.
        if (warGUIcentre.Instance)
        {
            warGUIcentre.Instance.finishStart();
        }
        else
        {
            Debug.LogWarning("There was no warGUIcentre Instance!<warGUIStarting.FinishStart>");
        }
    }

    /// <summary>
    /// 怪物和陷阱
    /// </summary>
    /// <returns></returns>
    IEnumerator  orgeAndtrap()
    {
        // This coroutine checks every 0.5 s until MonsterSpawn reports that all monsters are
        // loaded. It then passes the local player's trap list and the monster IDs for the current
        // difficulty to InitOrgeAndTraps. A missing spawner or missing player info is logged as an
        // error instead.
        if (SpawnPlayerInGroup.Instance)
        {
            while (!MonsterSpawn.IsAllMonsterLoadOk())
            {
                yield return new WaitForSeconds(0.5f);
            }

            PlayerInfo pInfo = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();

            if (pInfo != null)
            {
                MonsterPrefabID[] monsterIDs = MonsterSpawn.GetMonsterIDs((int)MonsterSpawnTF.m_DifficultyMode);
                InitOrgeAndTraps(pInfo.m_TrapItemList, monsterIDs);
            }
            else
            {
                Debug.LogError("There was no LocalPlayerInfo!");
            }

        }
        else
        {
            Debug.LogError("SpawnPlayerInGroup.Instance is null!orgeAndtrap");
        }

    }

    /// <summary>
    /// 初始化怪物和陷阱
    /// </summary>
    /// <param name="traps"></param>
    /// <param name="monsterIDs"></param>
    void InitOrgeAndTraps(List<TrapItem> traps, MonsterPrefabID[] monsterIDs)
    {
    }

    void InitOrgeAndTraps(RoleTraps[] traps, MonsterPrefabID[] monsterIDs)
    {

        try
        {
            // The trap window is updated only when GUI_TrapWin is registered in warGUI.GuiObj. Any
            // exception thrown there is logged as a warning and swallowed.
            if (warGUI.GuiObj.ContainsKey("GUI_TrapWin"))
            {
                warPveTrapWin.Instance.changIcon(monsterIDs, traps);
            }
            else
            {
                Debug.LogWarning("There was no GuiObje name is GUI_TrapWin!");
            }


        }
        catch
        {
            Debug.LogWarning("InitOrgeAndTraps Error!");
        }
        // Runs after the try block, so the score panel gets the monster IDs even when the trap
        // window update failed or was skipped.
        warGUIPveScore.Instance.UpdateInf(monsterIDs);
    }

}
