/*
 * Lets a role pick a trap, shows a preview copy that follows the crosshair over trap grids, and
 * places, rotates and sells traps. The component's enabled flag serves as the switch between trap
 * mode and skill mode. Trap prefabs are loaded once by their table name and cached in a static
 * dictionary shared by all roles. Each frame, SelectTarget or SelectNoneTarget records the grid,
 * hit, sell target and preview state, and the key handlers registered in Init act on them. Most
 * handlers return early while the component is disabled.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 陷阱管理: 选陷阱, 在网格上预览/布防/旋转/出售, 一键布防, 陷阱模式与技能模式的切换
/// </summary>
public class TrapSkillControl : MonoBehaviour
{
    public RoleAttributeBase m_RoleAttribute;
    public RoleSkillControl m_SkillControl;

    public int m_TrapSetCount = 0;                          //本局布下过的陷阱数

    public event Action<TrapState> OnSelectTrapStateChanged; //预览陷阱状态改变
    public event Action<TrapAttributeComponent> OnSetATrapEvent;
    public event Action<bool> OnEnableTrapSkill;            //陷阱模式开关

    private static Dictionary<StaticData.RoleTraps, TrapAttributeComponent> ms_TrapPrefabs = new Dictionary<StaticData.RoleTraps, TrapAttributeComponent>();

    private TrapAttributeComponent m_CurTrap;               //当前选中陷阱的预览
    private TrapGridComponent m_CurGrid;                    //准星所在的网格
    private RaycastHit m_CurHit;
    /// <summary>
    /// Holds the last state reported through OnSelectTrapStateChanged; placing requires TS_CanPlan.
    /// </summary>
    private TrapState m_CurState = TrapState.TS_Null;
    private TrapAttributeComponent m_SellTarget;            //准星所指自己的陷阱
    /// <summary>
    /// The preview rotation passed to the grid, toggled between 0 and 1 by OnKeyRotateDown.
    /// </summary>
    private int m_Rotate = 0;
    /// <summary>
    /// Traps this role has placed, used by selling and by AddTrapBuff.
    /// </summary>
    private List<TrapAttributeComponent> m_SetTraps = new List<TrapAttributeComponent>();
    /// <summary>
    /// Keeps Init from registering the input callbacks twice.
    /// </summary>
    private bool m_RegCallBack;

    /// <summary>
    /// 陷阱预设: 按陷阱表里的名字从 TrapPrefabs 读取
    /// </summary>
    public static TrapAttributeComponent GetTrapObjPrefab(StaticData.RoleTraps trapId)
    {
        TrapAttributeComponent prefab;
        // A cached prefab that Unity has destroyed compares false, so it is loaded again rather
        // than returned.
        if (ms_TrapPrefabs.TryGetValue(trapId, out prefab) && prefab)
        {
            return prefab;
        }

        TrapItem item = TrapItemHelper.GetTrapInfoByXml((int)trapId);
        if (item == null)
        {
            Debug.LogWarning("There is no trap in the TrapItemHelper id is " + trapId);
            return null;
        }

        // Nothing is cached when loading fails, so a later call tries again.
        GameObject obj = Resources.Load(ResourcePath.GM_TRAP_PREFABS + item.trapName) as GameObject;
        prefab = obj ? obj.GetComponent<TrapAttributeComponent>() : null;
        if (prefab)
        {
            // The id is written onto the prefab so every preview made from it carries it, and
            // SelectTrap compares that id to decide whether to reuse the preview.
            prefab.m_TrapID = trapId;
            ms_TrapPrefabs[trapId] = prefab;
        }
        return prefab;
    }

    void Awake()
    {
        FindControls();
        Invoke("Init", 0.1f);
    }

    private void FindControls()
    {
        if (m_RoleAttribute == null)
        {
            m_RoleAttribute = GetComponent<RoleAttributeBase>();
        }
        if (m_SkillControl == null)
        {
            m_SkillControl = GetComponent<RoleSkillControl>();
        }
    }

    //输入回调在角色归属确定之后注册
    void Init()
    {
        FindControls();
        PlayerInPut input = GetComponent<PlayerInPut>();
        // Only the local player's role gets key callbacks; other roles' copies of this component
        // stay passive.
        if (!m_RegCallBack && input != null && m_RoleAttribute != null && m_RoleAttribute.IsMine())
        {
            m_RegCallBack = true;
            input.SetPlayerFireDown(OnKeyTrapLeftDown);
            input.SetPlayerShortCutDown(OnKeyShortCutDown);
            input.SetPlayerRotateDown(OnKeyRotateDown);
            input.SetPlayerSellDown(OnKeySellDown);
            input.SetPlayerChangeShortCut(OnKeyChangeShortCut);
        }
    }

    void OnDestroy()
    {
        if (m_CurTrap)
        {
            // The preview is instantiated without a parent, so it does not go away with this role
            // and must be destroyed here.
            Destroy(m_CurTrap.gameObject);
        }
    }

    private PlayerInfo GetPlayerInfo()
    {
        return m_RoleAttribute != null ? m_RoleAttribute.m_Player as PlayerInfo : null;
    }

    private void SetSelectState(TrapState state)
    {
        if (m_CurState != state)
        {
            m_CurState = state;
            if (OnSelectTrapStateChanged != null)
            {
                OnSelectTrapStateChanged(state);
            }
        }
    }

    private void UserHint(GUIhintType type)
    {
        if (warGUIcentre.Instance && m_RoleAttribute != null && m_RoleAttribute.IsMine())
        {
            warGUIcentre.Instance.WarGUIUserHint(type);
        }
    }

    /// <summary>
    /// 选中要布的陷阱, 生成它的预览
    /// </summary>
    public bool SelectTrap(StaticData.RoleTraps trapId)
    {
        TrapAttributeComponent prefab = GetTrapObjPrefab(trapId);
        if (!prefab)
        {
            return false;
        }

        // A preview of the same trap is kept. A different trap replaces it with a fresh hidden
        // copy.
        if (!m_CurTrap || m_CurTrap.m_TrapID != trapId)
        {
            if (m_CurTrap)
            {
                Destroy(m_CurTrap.gameObject);
            }
            m_CurTrap = Instantiate(prefab) as TrapAttributeComponent;
            m_CurTrap.ShowTrapState(TrapState.TS_Hide);
            // The state is assigned directly, so OnSelectTrapStateChanged is not raised for this
            // reset.
            m_CurState = TrapState.TS_Hide;
        }

        // Grid highlighting shows only in trap mode, and OnChangeShortCut shows it on entering.
        if (enabled)
        {
            TrapGridComponent.ShowCanPlanGrid(m_CurTrap);
        }
        if (warGUITrap.Instance && m_RoleAttribute != null && m_RoleAttribute.IsMine())
        {
            warGUITrap.Instance.trapSelect(trapId);
        }
        return true;
    }

    /// <summary>
    /// 一键布防时指定网格
    /// </summary>
    public void SetTrapGrid(TrapGridComponent grid)
    {
        m_CurGrid = grid;
    }

    public bool CheckSetTrap(int idx, int gridPart)
    {
        return m_CurTrap && m_CurGrid && m_CurGrid.CheckPlanTrap(m_CurTrap, idx, gridPart);
    }

    /// <summary>
    /// 一键布防: 用 crystalCur 判断费用, 扣费由调用者做
    /// </summary>
    public bool AutoSetTrap(int idx, int gridPart, int rotate, float crystalCur)
    {
        if (!m_CurTrap || !m_CurGrid)
        {
            return false;
        }
        // Cost is judged against crystalCur, not the player's own count. A crystal shortage shows
        // a hint, and any other refusal returns false silently.
        GameEnum.SkillReturn ret = m_CurTrap.CheckCanUseTrap(GetPlayerInfo(), crystalCur);
        if (ret != GameEnum.SkillReturn.SR_OK)
        {
            if (ret == GameEnum.SkillReturn.SR_ErrCrystal)
            {
                UserHint(GUIhintType.Trap_notMoney);
            }
            return false;
        }
        m_CurGrid.AutoSetTrap(m_RoleAttribute, m_CurTrap, idx, gridPart, rotate);
        return true;
    }

    /// <summary>
    /// 准星每帧所指: 网格上预览陷阱, 自己的陷阱作为出售目标
    /// </summary>
    public void SelectTarget(ObjAttribute obj, RaycastHit hit)
    {
        if (!enabled)
        {
            return;
        }

        TrapAttributeComponent trap = obj.GetComponent<TrapAttributeComponent>();
        // Only a trap that is already placed and passes IsAccountSkillHit becomes the sell target;
        // anything else clears it.
        m_SellTarget = (trap && trap.IsSet && trap.IsAccountSkillHit()) ? trap : null;

        m_CurHit = hit;
        TrapGridComponent grid = obj.GetComponent<TrapGridComponent>();
        // Falls back to the collider actually hit when the targeted object carries no grid.
        if (!grid && hit.collider)
        {
            grid = hit.collider.GetComponent<TrapGridComponent>();
        }
        m_CurGrid = grid;

        // Without a preview, only the sell target and the grid are tracked.
        if (!m_CurTrap)
        {
            return;
        }
        if (grid)
        {
            // Affordability is passed in so the grid can report the pay state instead of a
            // placeable one.
            bool cannotPay = m_CurTrap.CheckCanUseTrap(GetPlayerInfo()) != GameEnum.SkillReturn.SR_OK;
            SetSelectState(grid.PlanTrapHit(cannotPay, m_CurTrap, hit, m_Rotate));
        }
        else
        {
            m_CurTrap.transform.position = hit.point;
            m_CurTrap.ShowTrapState(TrapState.TS_CannotPlan_Grid);
            SetSelectState(TrapState.TS_CannotPlan_Grid);
        }
    }

    public void SelectNoneTarget(Transform trans)
    {
        if (!enabled)
        {
            return;
        }
        m_SellTarget = null;
        m_CurGrid = null;
        if (m_CurTrap)
        {
            m_CurTrap.transform.position = trans.position;
            m_CurTrap.ShowTrapState(TrapState.TS_CannotPlan_Grid);
            SetSelectState(TrapState.TS_CannotPlan_Grid);
        }
    }

    /// <summary>
    /// 在准星处布下预览中的陷阱, 返回 GameEnum.TrapReturn
    /// </summary>
    public int OnKeyTrapLeftDown()
    {
        if (!enabled)
        {
            return (int)GameEnum.TrapReturn.TR_Err;
        }
        if (!m_CurTrap)
        {
            UserHint(GUIhintType.Q_noSelect);
            return (int)GameEnum.TrapReturn.TR_ErrEmptyTrap;
        }
        // Placement relies on the state from the last SelectTarget. A pay failure gets the crystal
        // hint, and every other state gets the placement hint.
        if (!m_CurGrid || m_CurState != TrapState.TS_CanPlan)
        {
            if (m_CurState == TrapState.TS_CannotPlan_Pay)
            {
                return CrystalErr();
            }
            UserHint(GUIhintType.Trap_notLicence);
            return (int)GameEnum.TrapReturn.TR_ErrPlace;
        }

        PlayerInfo pInfo = GetPlayerInfo();
        // Cost is checked again at the moment of the key press.
        if (m_CurTrap.CheckCanUseTrap(pInfo) != GameEnum.SkillReturn.SR_OK)
        {
            return CrystalErr();
        }

        int ret = m_CurGrid.SetTrapHit(m_RoleAttribute, m_CurTrap, m_CurHit, m_Rotate);
        // The crystal display is updated only when the grid accepted the trap, UseTrapStart
        // succeeded and the role is the local player's.
        if (ret == (int)GameEnum.TrapReturn.TR_OK && m_CurTrap.UseTrapStart(pInfo) && SpawnPlayerInGroup.Instance && m_RoleAttribute.IsMine())
        {
            SpawnPlayerInGroup.Instance.UpdateCrystal(pInfo.CrystalCur);
        }
        return ret;
    }

    private int CrystalErr()
    {
        UserHint(GUIhintType.Trap_notMoney);
        if (warGUITrap.Instance && m_RoleAttribute.IsMine())
        {
            warGUITrap.Instance.IconSwicth(m_CurTrap.m_TrapID);
        }
        return (int)GameEnum.TrapReturn.TR_ErrCrystal;
    }

    /// <summary>
    /// 快捷键 key 选玩家陷阱列表里的第 key 个
    /// </summary>
    public void OnKeyShortCutDown(int key)
    {
        if (!enabled)
        {
            return;
        }
        PlayerInfo pInfo = GetPlayerInfo();
        // Example: key 0 picks the first trap in the player's list; keys past the end are ignored.
        if (pInfo != null && key >= 0 && key < pInfo.m_TrapItemList.Count)
        {
            SelectTrap((StaticData.RoleTraps)pInfo.m_TrapItemList[key].trapId);
        }
    }

    public void OnKeyRotateDown()
    {
        if (enabled)
        {
            m_Rotate = (m_Rotate + 1) % 2;
        }
    }

    /// <summary>
    /// 出售准星所指的自己的陷阱, 返还结晶
    /// </summary>
    public void OnKeySellDown()
    {
        if (!enabled || !m_SellTarget)
        {
            return;
        }
        TrapAttributeComponent trap = m_SellTarget;
        // Cleared before selling, so another key press before the next SelectTarget cannot sell
        // the same trap again.
        m_SellTarget = null;
        PlayerInfo pInfo = GetPlayerInfo();
        if (trap.SellTrap(pInfo) && SpawnPlayerInGroup.Instance && m_RoleAttribute.IsMine())
        {
            SpawnPlayerInGroup.Instance.UpdateCrystal(pInfo.CrystalCur);
        }
        trap.SellTrap();
        m_SetTraps.Remove(trap);
    }

    /// <summary>
    /// Q 键: 陷阱模式与技能模式互换; 新手引导中须 CanChangeShortCut
    /// </summary>
    public void OnKeyChangeShortCut()
    {
        PlayerInfo pInfo = GetPlayerInfo();
        // Mode switching is ignored in PVP matches. In guide mode it is also ignored until the
        // player is allowed to switch.
        if (pInfo == null || Netbase.Singleton.m_IsPvPMode == GameValueDefine.PVP_PVE.PVP)
        {
            return;
        }
        if (warGUIcentre.Instance && warGUIcentre.Instance.m_GuideMode && !pInfo.CanChangeShortCut)
        {
            return;
        }

        // Example: in trap mode enabled is true, so trapOn is false and OnChangeShortCut(true)
        // returns to skill mode, then showPveNorTower is called.
        bool trapOn = !enabled;
        OnChangeShortCut(!trapOn);
        if (warGUIStarting.Instance)
        {
            if (trapOn)
            {
                warGUIStarting.Instance.showPveNorTrap();
            }
            else
            {
                warGUIStarting.Instance.showPveNorTower();
            }
        }
    }

    /// <summary>
    /// en 为 true: 回到技能模式(陷阱关); false: 进入陷阱模式
    /// </summary>
    public void OnChangeShortCut(bool en)
    {
        // The parameter means skill mode, so trap mode is its negation. The skill control is told
        // first, then enabled changes.
        bool trapOn = !en;
        if (m_SkillControl)
        {
            m_SkillControl.OnChangeShortCut(trapOn);
        }
        enabled = trapOn;

        if (trapOn)
        {
            if (m_CurTrap)
            {
                TrapGridComponent.ShowCanPlanGrid(m_CurTrap);
            }
        }
        else
        {
            // Leaving trap mode drops the targets so no stale grid or sell target is used later.
            // It also hides the preview and clears grid highlighting.
            m_SellTarget = null;
            m_CurGrid = null;
            if (m_CurTrap)
            {
                m_CurTrap.ShowTrapState(TrapState.TS_Hide);
                SetSelectState(TrapState.TS_Hide);
            }
            TrapGridComponent.ShowCanPlanGrid(null);
        }

        if (OnEnableTrapSkill != null)
        {
            OnEnableTrapSkill(trapOn);
        }
    }

    /// <summary>
    /// 网格通知: 本角色的陷阱已布下
    /// </summary>
    public void OnSetATrap(TrapAttributeComponent trap)
    {
        m_SetTraps.Add(trap);
        // Counts placements; selling does not lower it.
        ++m_TrapSetCount;
        trap.SetTrapEffecetAndSound();
        if (OnSetATrapEvent != null)
        {
            OnSetATrapEvent(trap);
        }
    }

    /// <summary>
    /// 拾取陷阱瓶: 已布下的陷阱立即冷却完毕
    /// </summary>
    public void AddTrapBuff()
    {
        // Destroyed traps compare false in Unity and are removed first, so ResetTrapAttack is not
        // called on them.
        m_SetTraps.RemoveAll(t => !t);
        foreach (TrapAttributeComponent trap in m_SetTraps)
        {
            trap.ResetTrapAttack();
        }
    }
}
