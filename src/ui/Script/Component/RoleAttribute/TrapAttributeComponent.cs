/*
 * Drives a trap's placement visuals, selling and crystal cost checks. ShowTrapState switches
 * between mesh groups: each state turns off the other groups' renderers, turns on its own and
 * paints them with one entry of m_Materials (0 grid-blocked, 1 unaffordable, 2 placeable, 3
 * placed). Entering the placed state subscribes to the spawner's events, so the range effect hides
 * while monsters spawn and shows when the next wave is announced; OnDestroy unsubscribes. SellTrap
 * either sends an RPC to the server or, in stand-alone mode, runs RPC_OnSellTrap directly, which
 * notifies the grid, hides the meshes, plays the sell effect and destroys the object a second
 * later.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using GameEnum;

/// <summary>
/// 陷阱状态管理
/// </summary>
public class TrapAttributeComponent : RoleAttributeBase
{
    public TrapType m_TrapType = TrapType.TT_Ground;//类型:地面类型,墙类型

	/// <summary>
	/// Cast to int and passed to TrapItemHelper.GetTrapInfoByXml to get the crystal cost used by
	/// placing, selling and the CheckCanUseTrap methods.
	/// </summary>
	[HideInInspector]
    public StaticData.RoleTraps m_TrapID = StaticData.RoleTraps.RT_Sting;//陷阱的ID,现在有4种陷阱(cjt.screw, cjt.sting, cjt.shan, cjt.bomb)
    public GameObject[] m_MeshCannotPlan_Grid;//不能放置在这个网格的陷阱模型 不可放置状态1 红
    public GameObject[] m_MeshCannotPlan_Pay;//不能购买的陷阱模型 不可放置状态2 白
    public GameObject[] m_MeshCanPlan;//可以布防的陷阱模型 可放置状态 蓝黑？
    public GameObject[] m_MeshPlaned;//布防好了的陷阱模型 放置状态 绿
    public GameObject[] m_MeshSell;//出售状态 进背包
	/// <summary>
	/// Names that LoadMeshSell turns into bundle paths; m_MeshSell is rebuilt to this length when
	/// the two lengths differ.
	/// </summary>
	[HideInInspector]
    public string[] m_MeshSellStr;//出售陷阱模型资源

    /// <summary>
    /// Indexed by state: 0 grid-blocked, 1 unaffordable, 2 placeable, 3 placed. A missing or null
    /// entry leaves that state's renderers with their current materials.
    /// </summary>
    public Material[] m_Materials;//显示的颜色材质球
    private TrapState m_CurState = TrapState.TS_Null;//当前陷阱的状态
    public bool m_IsCanBeAttack = false;//陷阱是否能被普通攻击
    public bool m_IsObstructedPath = false;//陷阱产生的碰撞体是否阻挡路线

    public GameObject m_PlanedEffect;//放置后的发光特效
    public GameObject m_SelledEffect;//出售后的回收效果
    /// <summary>
    /// Shown and hidden only through ShowTrapRangeEffect and HideTrapRangeEffect, which do nothing
    /// while this is unset.
    /// </summary>
    public EffectController m_RangeEffect;//范围特效

    public AudioClip m_PlanedAudio;//布防完后播放的语音
    public AudioClip m_SellAudio;//出售后的语音

    protected GameObject m_RangeEffectIns;
    public GameObject m_TrapBaseObj; //陷阱底座的对象
    /// <summary>
    /// Activated in the placeable and placed states, deactivated in the two blocked states and in
    /// Hide; may be left null.
    /// </summary>
    public GameObject TrapOtherBase;

    /// <summary>
    /// ShowPlaned clears this and sets it again after subscribing to spawn events; ShowSell and
    /// SellTrap require it, and RPC_OnSellTrap clears it.
    /// </summary>
    protected bool m_IsSet = false;//已经设置下去了,网络同步

    
    private int m_Rotate = 0;//旋转的角度

    public int TrapRotate
    {
        get { return m_Rotate; }
        set { m_Rotate = value; }
    }

    public bool IsSet
    {
        get { return m_IsSet; }
        set { m_IsSet = value; }
    }

    protected override void Awake()
    {
        base.Awake();
		
        // Traps that cannot be attacked call AddCannotBeAttack half a second after Awake; Invoke
        // finds the method by its name string.
        if (!m_IsCanBeAttack)
        {
            Invoke("AddCannotBeAttack", 0.5f);
        }
    }

    /// <summary>
    /// 预加载出售动画的模型
    /// </summary>
    private IEnumerator LoadMeshSell()
    {
        // When the lengths differ, the array is replaced by an all-null one of m_MeshSellStr's
        // length, dropping any models set in the inspector; when they match, existing entries are
        // kept and only null slots are loaded.
        if (m_MeshSell.Length != m_MeshSellStr.Length)
        {
            m_MeshSell = null;
            m_MeshSell = new GameObject[m_MeshSellStr.Length];
        }

        for (int i = 0; i < m_MeshSellStr.Length; i++)
        {
            if (m_MeshSell[i] == null && !string.IsNullOrEmpty(m_MeshSellStr[i]))
            {
                // The lowered name is wrapped into a bundle path; e.g. "Bomb" gives
                // dropsceneobj/bomb_prefab.unity3d, loaded with the server config's version.
                WWW www = BundleLoad.GetAssetBundle("dropsceneobj/"+ m_MeshSellStr[i].ToLower()+"_prefab.unity3d",
                  ServerConfig.Instance.version, false);

                yield return www;

                if (string.IsNullOrEmpty(www.error))
                {
                    // The copy is parented to the trap one unit up and starts inactive until
                    // ShowSell or ShowSellEffect turns it on.
                    m_MeshSell[i] = Instantiate(www.assetBundle.mainAsset) as GameObject;

                    m_MeshSell[i].transform.parent = transform;
                    m_MeshSell[i].transform.localPosition = new Vector3(0.0f, 1.0f, 0.0f);

                    m_MeshSell[i].SetActive(false);

                    // DropGoods is disabled on the copy, and the wait clip starts if the model has
                    // a legacy Animation.
                    if (m_MeshSell[i] != null && m_MeshSell[i].GetComponent<DropGoods>() != null)
                    {
                        m_MeshSell[i].GetComponent<DropGoods>().enabled = false;

                        if (m_MeshSell[i].animation)
                        {
                            m_MeshSell[i].animation.Play("wait");
                        }
                    }

                    // Unload(false) releases the bundle while the instantiated copy stays in the
                    // scene.
                    www.assetBundle.Unload(false);
                }
                else
                {
                    // A failed load only prints; that slot stays null, and every loop over
                    // m_MeshSell skips null entries.
                    print("LoadMeshSell :" + www.error + ":" + www.url);
                }
            }
        }
    }

    public void InitTrapAttribute(int lev)
    {
        m_Level = lev;
    }

    //The first enter the protect status, get in the live status again
    protected override void OnInitProtected()
    {
        ResetAttribute();

        Invoke("OnInitLive", 0.1f);
    }

    protected override void OnInitLive()
    {
        m_LifeState = LifeState.LS_Live;
    }

    //if belong to current user return true
    public override bool IsAccountSkillHit()
    {
        // True only when the trap has an owner whose m_PlayerRoleID equals the local
        // RoleInfo.SelfObjID; with no owner it is false, so the trap brain stays off and SellTrap
        // does nothing.
        if (m_Player != null)
        {
            return RoleInfo.SelfObjID == m_Player.m_PlayerRoleID;
        }

        return false;
    }

    /// <summary>
    /// 获得陷阱状态
    /// </summary>
    public TrapState GetTrapState()
    {
        return m_CurState;
    }

    /// <summary>
    /// 展示陷阱状态
    /// </summary>
    public bool ShowTrapState(TrapState state)
    {
        // Asking for the current state again changes nothing and returns false, so the visual
        // switch runs once per change. Any other value is stored and true is returned, even a
        // value with no case here, such as TS_Null, which updates m_CurState without touching any
        // visuals.
        if (m_CurState == state)
        {
            return false;
        }

        m_CurState = state;

        switch (state)
        {
            case TrapState.TS_CannotPlan_Grid:
            {
                ShowCannotPlan_Grid();
            }
            break;
            case TrapState.TS_CannotPlan_Pay:
            {
                ShowCannotPlan_Pay();
            }
            break;
            case TrapState.TS_CanPlan:
            {
                ShowCanPlan();
            }
            break;
            case TrapState.TS_Planed:
            {
                ShowPlaned();
            }
            break;
            case TrapState.TS_Hide:
            {
                Hide();
            }
            break;
            case TrapState.TS_Sell:
            {
                ShowSell();
            }
            break;
            default:
                break;
        }

        return true;
    }

    //Can not set trap 不能放置的九宫格
    private void ShowCannotPlan_Grid()
    {
        //set can not set mouse sight
        if (warGUIFrontSight.Instance)
        {
            warGUIFrontSight.Instance.SetSightType(warGUIFrontSight.SightType.forbidTrap);
        }
        else
        {
            Debug.LogWarning("warGUIFrontSight.Instance is none!");
        }

        if (TrapOtherBase != null)
        {
            TrapOtherBase.SetActive(false);
        }

        // Entries in these four mesh arrays must be non-null GameObjects with a renderer; only the
        // sell models are null-checked.
        for (int i = 0; i < m_MeshCannotPlan_Pay.Length; ++i)
        {
			GameObject go = m_MeshCannotPlan_Pay[i];
			go.renderer.enabled = false;
        }

        for (int i = 0; i < m_MeshCanPlan.Length; ++i)
        {
			GameObject go = m_MeshCanPlan[i];
			go.renderer.enabled = false;
        }

        for (int i = 0; i < m_MeshPlaned.Length; ++i)
        {
			GameObject go = m_MeshPlaned[i];
			go.renderer.enabled = false;
        }

        // Sell models are whole GameObjects toggled with SetActive, while the other groups only
        // toggle their renderers.
        foreach (GameObject sellModel in m_MeshSell)
        {
            if (sellModel)
            {
                sellModel.SetActive(false);
            }
        }

        for (int i = 0; i < m_MeshCannotPlan_Grid.Length; ++i)
        {
            GameObject go = m_MeshCannotPlan_Grid[i];
            go.renderer.enabled = true;
			// Setting material replaces only the first slot, so renderers with several slots get a
			// full array of the same material; e.g. three slots receive [m0, m0, m0].
			if (m_Materials.Length > 0 && m_Materials[0] != null)
            {
				go.renderer.material = m_Materials[0];
				if(go.renderer.materials.Length > 1)
				{
					Material[] mats = new Material[go.renderer.materials.Length];
					for(int j=0; j<mats.Length; ++j)
					{
						mats[j] = m_Materials[0];
					}
					
					go.renderer.materials = mats;
				}
            }
        }

        // With an empty m_MeshCannotPlan_Grid the range effect is hidden instead of shown.
        if (m_MeshCannotPlan_Grid.Length > 0)
        {
            ShowTrapRangeEffect();
        }
        else
        {
            HideTrapRangeEffect();
        }

        // The trap's own renderer, if it has one, is enabled and tinted with the same material as
        // the state meshes.
        if (renderer)
        {
            renderer.enabled = true;

			if (m_Materials.Length > 0 && m_Materials[0] != null)
            {
				renderer.material = m_Materials[0];
				if(renderer.materials.Length > 1)
				{
					Material[] mats = new Material[renderer.materials.Length];
					for(int j=0; j<mats.Length; ++j)
					{
						mats[j] = m_Materials[0];
					}
					
					renderer.materials = mats;
				}
            }
        }
    }

    /// <summary>
    /// 这个地方不能购买
    /// </summary>
    private void ShowCannotPlan_Pay()
    {
        //set can not set mouse sight
        if (warGUIFrontSight.Instance)
        {
            warGUIFrontSight.Instance.SetSightType(warGUIFrontSight.SightType.forbidTrap);
        }
        else
        {
            Debug.LogWarning("warGUIFrontSight.Instance is none!");
        }

        if (TrapOtherBase != null)
        {
            TrapOtherBase.SetActive(false);
        }

        for (int i = 0; i < m_MeshCanPlan.Length; ++i)
        {
            GameObject go = m_MeshCanPlan[i];
            go.renderer.enabled = false;
        }

        for (int i = 0; i < m_MeshPlaned.Length; ++i)
        {
            GameObject go = m_MeshPlaned[i];
            go.renderer.enabled = false;
        }

        for (int i = 0; i < m_MeshCannotPlan_Grid.Length; ++i)
        {
            GameObject go = m_MeshCannotPlan_Grid[i];
            go.renderer.enabled = false;
        }

        foreach (GameObject sellModel in m_MeshSell)
        {
            if (sellModel)
            {
                sellModel.SetActive(false);
            }
        }

        for (int i = 0; i < m_MeshCannotPlan_Pay.Length; ++i)
        {
            GameObject go = m_MeshCannotPlan_Pay[i];
			go.renderer.enabled = true;
			// Uses m_Materials[1], so it needs at least two entries; otherwise the renderers keep
			// their current materials.
			if (m_Materials.Length > 1 && m_Materials[1] != null)
            {
				go.renderer.material = m_Materials[1];
				if(go.renderer.materials.Length > 1)
				{
					Material[] mats = new Material[go.renderer.materials.Length];
					for(int j=0; j<mats.Length; ++j)
					{
						mats[j] = m_Materials[1];
					}
					
					go.renderer.materials = mats;
				}
            }
        }

        if (m_MeshCannotPlan_Pay.Length > 0)
        {
            ShowTrapRangeEffect();
        }
        else
        {
            HideTrapRangeEffect();
        }

        if (renderer)
        {
            renderer.enabled = true;

			if (m_Materials.Length > 1 && m_Materials[1] != null)
            {
				renderer.material = m_Materials[1];
				if(renderer.materials.Length > 1)
				{
					Material[] mats = new Material[renderer.materials.Length];
					for(int i=0; i<mats.Length; ++i)
					{
						mats[i] = m_Materials[1];
					}
					
					renderer.materials = mats;
				}
            }
        }
    }

    /// <summary>
    /// 显示陷阱可以放置的状态
    /// </summary>
    private void ShowCanPlan()
    {
        //set normal mouse sight
        if (warGUIFrontSight.Instance)
        {
            // Restores the normal trap sight and reactivates TrapOtherBase, which both blocked
            // states hide.
            warGUIFrontSight.Instance.SetSightType(warGUIFrontSight.SightType.Trap);
        }
        else
        {
            Debug.LogWarning("warGUIFrontSight.Instance is none!");
        }

        if (TrapOtherBase != null)
        {
            TrapOtherBase.SetActive(true);
        }

        for (int i = 0; i < m_MeshPlaned.Length; ++i)
        {
        	GameObject go = m_MeshPlaned[i];
        	go.renderer.enabled = false;
        }

        for (int i = 0; i < m_MeshCannotPlan_Grid.Length; ++i)
        {
        	GameObject go = m_MeshCannotPlan_Grid[i];
        	go.renderer.enabled = false;
        }

        for (int i = 0; i < m_MeshCannotPlan_Pay.Length; ++i)
        {
        	GameObject go = m_MeshCannotPlan_Pay[i];
        	go.renderer.enabled = false;
        }

        foreach (GameObject sellModel in m_MeshSell)
        {
            if (sellModel)
            {
                sellModel.SetActive(false);
            }
        }

        for (int i = 0; i < m_MeshCanPlan.Length; ++i)
        {
            GameObject go = m_MeshCanPlan[i];
			go.renderer.enabled = true;

			// Uses m_Materials[2], so it needs at least three entries.
			if (m_Materials.Length > 2 && m_Materials[2] != null)
            {
				go.renderer.material = m_Materials[2];
				if(go.renderer.materials.Length > 1)
				{
					Material[] mats = new Material[go.renderer.materials.Length];
					for(int j=0; j<mats.Length; ++j)
					{
						mats[j] = m_Materials[2];
					}

					go.renderer.materials = mats;
				}
            }
        }

        if (renderer)
        {
            renderer.enabled = true;

			if (m_Materials.Length > 2 && m_Materials[2] != null)
            {
				renderer.material = m_Materials[2];
				if(renderer.materials.Length > 1)
				{
					Material[] mats = new Material[renderer.materials.Length];
					for(int i=0; i<mats.Length; ++i)
					{
						mats[i] = m_Materials[2];
					}
					
					renderer.materials = mats;
				}
            }
        }

        // Unlike the blocked states, the range effect is shown here whether or not there are
        // meshes in the group.
        ShowTrapRangeEffect();
    }

    private void Hide()
    {
        if (TrapOtherBase != null)
        {
            TrapOtherBase.SetActive(false);
        }

        for (int i = 0; i < m_MeshPlaned.Length; ++i)
        {
            GameObject go = m_MeshPlaned[i];
            go.renderer.enabled = false;
        }

        for (int i = 0; i < m_MeshCannotPlan_Grid.Length; ++i)
        {
            GameObject go = m_MeshCannotPlan_Grid[i];
            go.renderer.enabled = false;
        }

        for (int i = 0; i < m_MeshCannotPlan_Pay.Length; ++i)
        {
            GameObject go = m_MeshCannotPlan_Pay[i];
            go.renderer.enabled = false;
        }

        for (int i = 0; i < m_MeshCanPlan.Length; ++i)
        {
            GameObject go = m_MeshCanPlan[i];
            go.renderer.enabled = false;
        }

        foreach (GameObject sellModel in m_MeshSell)
        {
            if (sellModel)
            {
                sellModel.SetActive(false);
            }
        }

        // Only this state turns off the trap's own renderer; every other state enables it.
        if (renderer)
        {
            renderer.enabled = false;
        }

        HideTrapRangeEffect();
    }

    public void SetTrapEffecetAndSound()
    {
        if (m_PlanedEffect)
        {
            // Parenting keeps the effect on the trap, so it moves with it and is destroyed along
            // with it.
            GameObject particleObj = Instantiate(m_PlanedEffect, transform.position, transform.rotation) as GameObject;
            particleObj.transform.parent = transform;
        }

        if (m_PlanedAudio != null)
        {
            // Without an AudioSource the sound is skipped; the catch only logs if playback throws.
            try
            {
                //播放对应的语音
                if (audio)
                {
                    audio.PlayOneShot(m_PlanedAudio);                    
                }
            }
            catch
            {
                Debug.LogWarning("There wasn't have AudioControl Component!");
            }
        }
    }

    /// <summary>
    /// 显示布防好的状态
    /// </summary>
    private void ShowPlaned()
    {
        // Cleared so the block below runs on every entry into the placed state; it is set again at
        // the end of that block.
        m_IsSet = false;

        // Placement makes the trap live, and OnDestroy unsubscribes from the spawn events only
        // when the trap is live.
        m_LifeState = LifeState.LS_Live;

        if (TrapOtherBase != null)
        {
            TrapOtherBase.SetActive(true);
        }

        for (int i = 0; i < m_MeshCanPlan.Length; ++i)
        {
            GameObject go = m_MeshCanPlan[i];
            go.renderer.enabled = false;
        }

        for (int i = 0; i < m_MeshCannotPlan_Grid.Length; ++i)
        {
            GameObject go = m_MeshCannotPlan_Grid[i];
            go.renderer.enabled = false;
        }

        for (int i = 0; i < m_MeshCannotPlan_Pay.Length; ++i)
        {
            GameObject go = m_MeshCannotPlan_Pay[i];
            go.renderer.enabled = false;
        }

        foreach (GameObject sellModel in m_MeshSell)
        {
            if (sellModel)
            {
                sellModel.SetActive(false);
            }
        }

        for (int i = 0; i < m_MeshPlaned.Length; ++i)
        {
            GameObject go = m_MeshPlaned[i];
			go.renderer.enabled = true;

            // Uses m_Materials[3], so it needs at least four entries.
            if (m_Materials.Length > 3 && m_Materials[3] != null)
            {
				go.renderer.material = m_Materials[3];
				if(go.renderer.materials.Length > 1)
				{
					Material[] mats = new Material[go.renderer.materials.Length];
					for(int j=0; j<mats.Length; ++j)
					{
						mats[j] = m_Materials[3];
					}
					
					go.renderer.materials = mats;
				}
            }
        }

        if (renderer)
        {
            renderer.enabled = true;

            if (m_Materials.Length > 3 && m_Materials[3] != null)
            {
				renderer.material = m_Materials[3];
				if(renderer.materials.Length > 1)
				{
					Material[] mats = new Material[renderer.materials.Length];
					for(int i=0; i<mats.Length; ++i)
					{
						mats[i] = m_Materials[3];
					}
					
					renderer.materials = mats;
				}
            }
        }

        if (!m_IsSet)
        {
            try
            {
                //侦听怪兽生成
                if (SpawnPlayerInGroup.Instance)
                {
                    SpawnPlayerInGroup.Instance.OnStartSpawnMonster += OnStartSpawnMonster;
                    SpawnPlayerInGroup.Instance.OnNoticeSpawnNextWave += OnNoticeSpawnNextWave;
                }

                //不是怪兽出生就开启特效
                if (MonsterSpawn.Instances != null && !MonsterSpawn.isSpawning())
                {
                    ShowTrapRangeEffect();
                }
                else
                {
                    HideTrapRangeEffect();
                }
            }
            catch
            {
                Debug.LogWarning("There wasn't have MonsterSpawnPosition.Instances[0]");
            }

            m_IsSet = true;
        }
    }

    /// <summary>
    /// 展示出售陷阱的效果
    /// </summary>
    public void ShowSellEffect()
    {
        if (m_SelledEffect)
        {
            // Not parented, so the effect stays in the scene after DestroyMe removes the trap.
            GameObject particleObj = Instantiate(m_SelledEffect, transform.position, transform.rotation) as GameObject;
        }

        foreach (GameObject sellModel in m_MeshSell)
        {
            if (sellModel && sellModel.animation)
            {
                sellModel.SetActive(true);
                // The drop clip plays at 1.4 times normal speed; models without a legacy Animation
                // are left as they are.
                sellModel.animation["drop"].speed = 1.4f;
                sellModel.animation.Play("drop");
            }
        }

        //一次性语音
        if (m_SellAudio != null)
        {
            try
            {
                //播放对应的语音
                if (audio)
                {
                    audio.PlayOneShot(m_SellAudio);                    
                }
            }
            catch
            {
                Debug.LogWarning("There wasn't have AudioControl Component!");
            }
        }
    }

    /// <summary>
    /// 显示出售好的状态
    /// </summary>
    private void ShowSell()
    {
        // Only a trap that has been set shows its sell models; each one is activated and plays its
        // wait clip.
        if (!m_IsSet)
        {
            return;
        }

        foreach (GameObject sellModel in m_MeshSell)
        {
            if (sellModel)
            {
                sellModel.SetActive(true);

                if (sellModel.animation)
                {
                    sellModel.animation.Play("wait");
                }
            }
        }
    }

    public override void OnDestroy()
    {
        // Unsubscribes only for live traps; both catches are empty so that base.OnDestroy always
        // runs.
        if (m_LifeState == LifeState.LS_Live)
        {
            try
            {
                if (SpawnPlayerInGroup.Instance)
                {
                    try
                    {
                        SpawnPlayerInGroup.Instance.OnStartSpawnMonster -= OnStartSpawnMonster;
                        SpawnPlayerInGroup.Instance.OnNoticeSpawnNextWave -= OnNoticeSpawnNextWave;
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }

        base.OnDestroy();
    }

    /// <summary>
    /// 开启陷阱,怪兽刷出函数
    /// </summary>
    public void OnStartSpawnMonster()
    {
        HideTrapRangeEffect();
    }

    public void OnNoticeSpawnNextWave(GameValueDefine.PVP_PVE gMode, int time, int waveNum, int difficultyMode)
    {
        // The wave parameters are ignored; any next-wave notice shows the range effect.
        ShowTrapRangeEffect();
    }

    public void ResetTrapAttack()
    {
        // Expects an RS_SkillBase and a CharacterAnimation on this GameObject; it resets the
        // skill's cooldown and queues the animation named after Actions.ready.
        RS_SkillBase skill = GetComponent<RS_SkillBase>();

        skill.ResetCDTime();

        CharacterAnimation charAnim = GetComponent<CharacterAnimation>();

        charAnim.AnimationPlayQueued(Enum.GetName(typeof(Actions), Actions.ready));
    }

    /// <summary>
    /// 显示范围特效
    /// </summary>
    public void ShowTrapRangeEffect()
    {
        if (m_RangeEffect)
        {
            m_RangeEffect.ShowEffect();
        }
    }

    /// <summary>
    /// 隐藏范围特效
    /// </summary>
    public void HideTrapRangeEffect()
    {
        if (m_RangeEffect)
        {
            m_RangeEffect.HideEffect();
        }
    }

    /// <summary>
    /// 出售陷阱
    /// </summary>
    public void SellTrap()
    {
        // Only the owning account can sell, and only a trap that has been set; in networked play
        // the request goes to the server, and in stand-alone mode the sale runs locally at once.
        if (IsAccountSkillHit() && m_IsSet)
        {
            if (!ConfigSingle.stand_alone)
            {
                this.RPC("RPC_SellTrap", RPCMode.Server);
            }
            else
            {
                RPC_OnSellTrap();
            }
        }
    }

    /// <summary>
    /// 出售陷阱函数
    /// </summary>
    [RPC]
    private void RPC_OnSellTrap()
    {
        // Cleared first, so a second SellTrap call during the one-second teardown is rejected.
        m_IsSet = false;

        //先销毁底座
        if (m_TrapBaseObj)
        {
            Destroy(m_TrapBaseObj);
        }

        // The base is already destroyed and m_IsSet cleared even when this check or the grid check
        // below returns early.
        if (!(m_Player is TrapInfo))
        {
            Debug.LogWarning("The m_Player is no TrapInfo. is " + m_Player);
            return;
        }

        //获取网格信息
        TrapGridComponent gridComp = (m_Player as TrapInfo).m_TrapGrid;

        if (!gridComp)
        {
            Debug.LogWarning("There was no TrapGrid!");
            return;
        }

        // The grid is told about the removal before the collider and the role-list entry go.
        gridComp.OnDestroyATrap(this);

        if (collider)
        {

            // With the collider gone, nothing can trigger against the trap during the teardown
            // delay.
            Destroy(collider);
        }

        RoleInfo.DelInRoleList(m_Player);

        Hide();

        ShowSellEffect();

        // The one-second delay lets the sell effect and drop animation play before DestroyMe
        // removes the object; Invoke finds the method by its name string.
        Invoke("DestroyMe", 1.0f);
    }

    private void DestroyMe()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Mouses the event effect start.
    /// 使用陷阱
    /// </summary>
    public bool UseTrapStart(PlayerInfo pInfo)
    {
        // Charges the crystal cost of this trap type; e.g. CrystalCur 100 with a cost of 30 leaves
        // 70, while CrystalCur 20 returns false and charges nothing.
        if (pInfo == null || !pInfo.m_RoleAttribute)
        {
            return false;
        }

        TrapItem trapInfo = TrapItemHelper.GetTrapInfoByXml((int)m_TrapID);

        if (pInfo.CrystalCur < trapInfo.crystalValue)
        {
            return false;
        }

        pInfo.CrystalCur -= trapInfo.crystalValue;

        // SyncCrystal is called only when the role attribute is a RoleAttribute; other types
        // change CrystalCur without it.
        if (pInfo.m_RoleAttribute is RoleAttribute)
        {
            (pInfo.m_RoleAttribute as RoleAttribute).SyncCrystal();
        }

        return true;
    }

    /// <summary>
    /// 出售陷阱,返还结晶
    /// </summary>
    public bool SellTrap(PlayerInfo pInfo)
    {
        if (pInfo == null || !pInfo.m_RoleAttribute)
        {
            return false;
        }

        TrapItem trapInfo = TrapItemHelper.GetTrapInfoByXml((int)m_TrapID);

        // Refund is the cost times GetTrapSellRate; e.g. a cost of 30 at a rate of 0.5 adds 15
        // crystals.
        pInfo.CrystalCur += trapInfo.crystalValue * pInfo.m_RoleAttribute.GetTrapSellRate();

        if (pInfo.m_RoleAttribute is RoleAttribute)
        {
            (pInfo.m_RoleAttribute as RoleAttribute).SyncCrystal();
        }

        return true;
    }

    /// <summary>
    /// 检查是否能使用陷阱
    /// </summary>
    public GameEnum.SkillReturn CheckCanUseTrap(PlayerInfo pInfo , float CrystalCur)
    {
        // Checks run in order: missing player or attribute, dying or dead owner, then crystals,
        // returning the first failing code.
        if (pInfo == null || !pInfo.m_RoleAttribute)
        {
            return GameEnum.SkillReturn.SR_Err;
        }

        if (pInfo.m_RoleAttribute.GetLifeState() == LifeState.LS_WaitDead
               || pInfo.m_RoleAttribute.GetLifeState() == LifeState.LS_Dead)
        {
            return SkillReturn.SR_ErrDead;
        }

        TrapItem trapInfo = TrapItemHelper.GetTrapInfoByXml((int)m_TrapID);

        // The cost is compared with the amount passed in, not with pInfo.CrystalCur.
        if (CrystalCur < trapInfo.crystalValue)
        {
            return SkillReturn.SR_ErrCrystal;
        }

        CrystalCur -= trapInfo.crystalValue;

        return SkillReturn.SR_OK;
    }

    /// <summary>
    /// The same checks as the overload above, but against pInfo.CrystalCur; nothing is charged.
    /// </summary>
    public GameEnum.SkillReturn CheckCanUseTrap(PlayerInfo pInfo)
    {
        if (pInfo == null || !pInfo.m_RoleAttribute)
        {
            return GameEnum.SkillReturn.SR_Err;
        }

        if (pInfo.m_RoleAttribute.GetLifeState() == LifeState.LS_WaitDead
               || pInfo.m_RoleAttribute.GetLifeState() == LifeState.LS_Dead)
        {
            return SkillReturn.SR_ErrDead;
        }

        TrapItem trapInfo = TrapItemHelper.GetTrapInfoByXml((int)m_TrapID);

        if (pInfo.CrystalCur < trapInfo.crystalValue)
        {
            return SkillReturn.SR_ErrCrystal;
        }

        return SkillReturn.SR_OK;
    }

    /// <summary>
    /// 在大地图上的网格
    /// </summary>
    public string Grid { get; set; }
    /// <summary>
    /// 在大地图上的网格i作为parent
    /// </summary>
    public int GridIdx { get; set; }
    /// <summary>
    /// 其中的部分
    /// </summary>
    public int GridPart { get; set; }
    /// <summary>
    /// 旋转的角度
    /// </summary>
    public int GridRotate { get; set; }

    private int mIndex;
    /// <summary>
    /// root的index
    /// </summary>
    public int Index { get { return mIndex; } set { mIndex = value; } }

}
