/*
 * Manages a role's skill components: it builds a table from skill id to component for the skills
 * the role owns, keeps one skill active with the main skill as the fallback, and turns player
 * input into skill calls. Setup runs through Init, either 0.1 s after Awake or at once when a
 * skill list is supplied, and input callbacks are registered only for the locally owned role. Fire
 * input goes to the active skill, and a coroutine keeps re-firing the main skill while the button
 * is held. Shortcut keys pick skills by list position, or by activated slot in the ANGER mode.
 * Skill stages such as incant, discharge, piece creation and hits go to the server by RPC, and
 * each [RPC] method looks the skill up by id and forwards the call to it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RoleSkillControl : MonoBehaviour
{
    public RS_SkillBase m_MainSkillComponent;               //主技能（无限射击）
    public RS_SkillBase m_OffSkillComponent;                //备用技能（放枪）
    /// <summary>
    /// Starts as the main skill in Init. UseSkill_C swaps it for a shortcut skill, and
    /// OnRoleUseSkillEnd sets it back to the main skill. Fire input always acts on this component.
    /// </summary>
    private RS_SkillBase m_EnableSkillComponent;            //当前使用技能
    
    public RoleAttributeBase m_RoleAttribute;
    public RoleAttributeBase m_TargetAttribute;             //技能目标

    public GameObjectQuote m_GameObjectQuote;               //角色“快捷方式”

    public PlayerInPut m_PlayerInput;                       //输入
    
    public TrapSkillControl m_TrapSkillControl;             //陷阱管理

    public bool m_FireDown;                                 //玩家是否按下射击状态 针对SP

    private bool m_TelescopeOpen;


    /// <summary>
    /// Order matters here: shortcut keys, GetAnCanUseSkillKey and GetSkillConMP all address skills
    /// by their position in this list.
    /// </summary>
    private List<StaticData.RoleSkills> m_RoleSkills = new List<StaticData.RoleSkills>();           //角色以获得技能列表
    /// <summary>
    /// Filled by Init with the main skill plus every listed skill that has a matching RS_SkillBase
    /// component on this GameObject. Every lookup by id goes through this dictionary.
    /// </summary>
    private Dictionary<StaticData.RoleSkills, RS_SkillBase> m_RoleSkillList = new Dictionary<StaticData.RoleSkills, RS_SkillBase>();          

    /// <summary>
    /// Maps an activated slot number to a skill id for the ANGER mode. It is filled and emptied
    /// only by RPC_AddSkill and RPC_DelSkill. Shortcut key k reads slot k + 1.
    /// </summary>
    public Dictionary<int, StaticData.RoleSkills> m_ActivateSkillList = new Dictionary<int,StaticData.RoleSkills> ();  //激活的技能

    /// <summary>
    /// Guards RegInputCallBack, so repeated Init calls do not attach the input handlers twice.
    /// </summary>
    private bool m_RegCallBack;                             //是否注册回调

    private int switchState = 0;                            //0:狙击1:走A

    //技能启动状态
    public bool m_FireDownIng;                               //是否在技能启动状态
    /// <summary>
    /// True while a CheckAutoFire coroutine is running. OnKeyFireLeftDown starts no second
    /// coroutine until this one ends.
    /// </summary>
    private bool m_AutoFiring;                               //是否在自动启动状态

    private Transform TempTransform;
    private float TempNowDis;
    private float TempFOV;
    private float TempFOVDamping;
    private float TempNear;

    /// <summary>
    /// Each string is parsed as the integer value of a RoleSkills enum member, so a non-numeric
    /// entry makes int.Parse throw. An empty array keeps the previous list. Init runs in either
    /// case.
    /// </summary>
    public void SetSkillList(string[] skills)
    {
        if (skills.Length > 0)
        {
            StaticData.RoleSkills[] roleSkillArray = new StaticData.RoleSkills[skills.Length];

            for (int i = 0; i < skills.Length; i++)
            {
                roleSkillArray[i] = (StaticData.RoleSkills)int.Parse(skills[i]);
            }

            m_RoleSkills.Clear();
            m_RoleSkills.AddRange(roleSkillArray);
        }

        // The pending Init from Awake is not cancelled here, so Init can run again later. Clearing
        // m_RoleSkillList at its start and the m_RegCallBack guard keep a repeat run from
        // duplicating entries or callbacks.
        Init();
    }

    /// <summary>
    /// Linear search of the owned list only. The main skill counts only if its id is also in that
    /// list.
    /// </summary>
    public bool IsHaveSkill(StaticData.RoleSkills skillID)
    {
        foreach (StaticData.RoleSkills skid in m_RoleSkills)
        {
            if (skid == skillID)
            {
                return true;
            }
        }

        return false;
    }


    private void Awake()
    {
        // Delays setup so a skill list that arrives just after spawn can still be applied.
        // Init(skills) cancels this call when it runs first.
        Invoke("Init",0.1f);
    }

    /// <summary>
    /// Rebuilds the skill table and re-enables the main skill. It can run more than once, because
    /// it clears the table first and registers input only once.
    /// </summary>
    void Init()
    {
        m_RoleSkillList.Clear();

        if (m_MainSkillComponent != null)
        {
            // The main skill becomes the active skill on every Init, even if another skill was
            // active before.
            m_EnableSkillComponent = m_MainSkillComponent;
            m_EnableSkillComponent.EnableSkill();
        }

        if (null == m_TrapSkillControl)
        {
            m_TrapSkillControl = this.GetComponent<TrapSkillControl>();
        }


        if (null == m_GameObjectQuote)
        {
            m_GameObjectQuote = this.GetComponent<GameObjectQuote>();
        }

        if(m_RoleAttribute == null)
        {
            m_RoleAttribute = this.GetComponent<RoleAttributeBase>();
            if (m_RoleAttribute == null)
            {
                Debug.LogError("Must Set a RoleAttribute Component to the player!");
            }
        }

        if (m_MainSkillComponent != null)
        {
            // The main skill is keyed by its own RSID first. If that id also appears in
            // m_RoleSkills, the ContainsKey check below stops Dictionary.Add from throwing on the
            // duplicate.
            m_RoleSkillList.Add(m_MainSkillComponent.RSID, m_MainSkillComponent);
        }
        
        if (m_RoleSkills != null)
        {
            // Only components on this same GameObject are considered. A listed id with no matching
            // component is silently left out of the table.
            RS_SkillBase[] coms = base.GetComponents<RS_SkillBase>();
            for (int i = 0; i < m_RoleSkills.Count; ++i)
            {
                RS_SkillBase component = GetSkillComponentById(m_RoleSkills[i], coms);
                if (component != null)
                {
                    if (!m_RoleSkillList.ContainsKey(m_RoleSkills[i]))
                    {
                        //reset 死亡技能后要重置技能列表
                        m_RoleSkillList.Add(m_RoleSkills[i], component);
                    }
                }
            }
        }

        // Input is wired only for the locally controlled role, so remote copies of the player
        // receive skill calls only through RPCs.
        if (m_RoleAttribute.IsMine())
        {
            m_PlayerInput = this.GetComponent<PlayerInPut>();
            RegInputCallBack();
        }

        // Re-enables the component, because OnChangeShortCut may have disabled it. Most input
        // handlers return early while it is disabled.
        this.enabled = true; 
    }

    /// <summary>
    /// Returns the first component whose RSID matches, or null when there is none.
    /// </summary>
    public RS_SkillBase GetSkillComponentById(StaticData.RoleSkills skillId,RS_SkillBase[] skills)
    {
        foreach (RS_SkillBase skill in skills)
        {
            if (skill.RSID == skillId)
            {
                return skill;
            }
        }
      
        return null;
    }

    /// <summary>
    /// Sets the owned list directly from enum values and cancels the delayed Init from Awake, so
    /// setup runs once here instead of again 0.1 s after spawn.
    /// </summary>
    public void Init(StaticData.RoleSkills[] skills)
    {
        m_RoleSkills.Clear();
        m_RoleSkills.AddRange(skills);

        CancelInvoke("Init");
        Init();
    }

    private void RegInputCallBack()
    {
        if (m_PlayerInput == null)
        {
            return;
        }

        if (!m_RegCallBack)
        {
            // The flag is set before the guide check. The shortcut handler is therefore attached
            // only if the guide was already complete when this first ran; a later call adds
            // nothing.
            m_RegCallBack = true;
            m_PlayerInput.SetPlayerFireDown(OnKeyFireLeftDown);
            m_PlayerInput.SetPlayerFireUp(OnKeyFireLeftUp);

            if (!UserDataHelper.GetPrivateUserData().IsCompletedGuide(GameEnum.GuideID.GUIDE_AI_OPERATE))
            {
                return;
            }

            m_PlayerInput.SetPlayerShortCutDown(OnKeyShortCutDown);
        }
    }

    public void ResetSkillCD()
    {
        foreach (RS_SkillBase skill in m_RoleSkillList.Values)
        {
            skill.ResetCDTime();
        }
    }

    /// <summary>
    /// Returns null rather than an empty array when the table has no skills, so callers must check
    /// for null.
    /// </summary>
    public RS_SkillBase[] GetSkills()
    {
        System.Collections.ArrayList lstSkill = new System.Collections.ArrayList();
        foreach(RS_SkillBase skill in m_RoleSkillList.Values)
        {
            lstSkill.Add(skill);
        }

        if(lstSkill.Count > 0)
        {
            return (RS_SkillBase[])lstSkill.ToArray(typeof(RS_SkillBase));
        }

        return null;
    }

    public RS_SkillBase GetSkillComponent(StaticData.RoleSkills skillID)
    {
        if (m_RoleSkillList.ContainsKey(skillID))
        {
            return m_RoleSkillList[skillID];
        }

        return null;
    }

    public void SelectTarget(ObjAttribute obj, RaycastHit hit)
    {

    }

    public void  SelectNoneTarget(Transform trans)
    {

    }

    public RS_SkillBase GetDefaultSkill()
    {
        return m_MainSkillComponent;
    }

    //判断是否能用技能
    public RS_SkillBase GetAnCanUseSkill(float dis)
    {
        foreach (StaticData.RoleSkills skid in m_RoleSkills)
        {
            RS_SkillBase target = GetSkillComponent(skid);
            if (target == null)
            {
                // A listed skill without a registered component ends the search at once, and the
                // main skill is not tried.
                return null;
            }
            if (!target.IsInBestDistance(dis))
            {
                continue;
            }
            if (target.CheckCanUseSkill() != GameEnum.SkillReturn.SR_OK)
            {
                continue;
            }

            //随机几率
            int ran=UnityEngine.Random.Range(0,100);
            if(ran<=5)
                return target;
        }
        if (m_MainSkillComponent.IsInBestDistance(dis) && m_MainSkillComponent.CheckCanUseSkill() == GameEnum.SkillReturn.SR_OK)
            return m_MainSkillComponent;

        return null;
    }



    /// <summary>
    /// 得到可用技能索引
    /// </summary>
    /// <param name="dis"></param>
    /// <returns></returns>
    public int GetAnCanUseSkillKey(float dis)
    {
        if (enabled == false)
        {
            return -1;
        }

        int nIndex = -1;
        foreach (StaticData.RoleSkills skid in m_RoleSkills)
        {           
            // The index is advanced before any skip, so it counts every entry. For the list [A, B,
            // C], with A out of range and B ready, the result is 1.
            nIndex ++; 

            RS_SkillBase target = GetSkillComponent(skid);
            if (target == null)
            {
                continue;
            }
            if (!target.IsInBestDistance(dis))
            {
                continue;
            }

            if (target.CheckCanUseSkill() != GameEnum.SkillReturn.SR_OK)
            {
                continue;
            }           

            return nIndex;
        }

        return -1;
    }


    /// <summary>
    /// Switches the active skill to the one with this id when it has a shortcut number above 0 and
    /// passes CheckCanUseSkill. Nothing happens while the character rides a Skate.
    /// </summary>
    public void UseSkill_C(StaticData.RoleSkills skillID)
    {
        if (GetComponent<CharacterOperateDriving>().m_Carrier == CharacterOperateDriving.Carrier.Skate)
        {
            return;
        }

        RS_SkillBase skillCom = GetSkillComponent(skillID);
        if (skillCom != null && skillCom.m_ShortCutNum > 0)
        {
            GameEnum.SkillReturn ret = skillCom.CheckCanUseSkill();
            if (ret == GameEnum.SkillReturn.SR_OK)
            {
                if (m_EnableSkillComponent != null)
                {
                    // The previous active skill is told its discharge is done before it is
                    // replaced, so two skills are never both treated as active.
                    m_EnableSkillComponent.OnDischargeOk();
                }

                m_EnableSkillComponent = skillCom;

                if (m_EnableSkillComponent.m_SwitchSkill)
                {
                    SwitchSkill(skillCom);
                }

                m_EnableSkillComponent.EnableSkill();
            }
            else
            {
                // Failure feedback is given only for non-default skills and only on the local
                // role's own copy.
                if (!skillCom.m_DefaultSkill)
                {
                    if (m_RoleAttribute.IsMine())
                    {
                        skillCom.OnFireDownErr(ret);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Toggles switchState between 0 and 1 on each call. The passed skill is not read.
    /// </summary>
    public void SwitchSkill(RS_SkillBase skill)
    {
        if (switchState == 1)
        {
            switchState = 0;
        }
        else
        {
            switchState = 1;
        }
    }

    /// <summary>
    /// Raised by OnRoleUseSkillEnd for every finished skill, including the main skill. Listeners
    /// are added and removed through the two methods below.
    /// </summary>
    private event UseSkillEndEvent OnUseSkillEnd;
    public void AddUseSkillEndEvent(UseSkillEndEvent useSkillEnd)
    {
        OnUseSkillEnd += useSkillEnd;
    }

    public void DecUseSkillEndEvent(UseSkillEndEvent useSkillEnd)
    {
        OnUseSkillEnd -= useSkillEnd;
    }

    /// <summary>
    /// Called when a skill ends. Non-main skills are disabled, and if the ended skill was the
    /// active one, the main skill is re-enabled as the active skill.
    /// </summary>
    public void OnRoleUseSkillEnd(RS_SkillBase skill)
    {
        if (skill != m_MainSkillComponent) //主技能无限连射手枪不受控制
        {
            skill.DisableSkill();

            if (skill == m_EnableSkillComponent)
            {
                if (m_MainSkillComponent != null)
                {
                    m_EnableSkillComponent = m_MainSkillComponent;
                    m_EnableSkillComponent.EnableSkill();

                    // If the fire button is still held when control returns to a default main
                    // skill, firing resumes right away without a new press.
                    if (m_FireDown && m_EnableSkillComponent.m_DefaultSkill)
                    {
                        OnKeyFireLeftDown();
                    }
                }
            }
        }

        if (OnUseSkillEnd != null)
        {
            OnUseSkillEnd(skill);
        }
    }

    /// <summary>
    /// Passing true clears the player's trap-setting state, and passing false sets it. QTime is
    /// reset to 1 in both cases.
    /// </summary>
    public void OnChangeShortCut(bool en)
    {
        if (en)
        {
            if (m_RoleAttribute.m_Player != null && m_RoleAttribute.m_Player is PlayerInfo)
                ((PlayerInfo)m_RoleAttribute.m_Player).m_PlayerStateSettingTrap = false;
        }
        else
        {
            if (m_RoleAttribute.m_Player != null && m_RoleAttribute.m_Player is PlayerInfo)
                ((PlayerInfo)m_RoleAttribute.m_Player).m_PlayerStateSettingTrap = true;
        }


        var player = m_RoleAttribute.m_Player as PlayerInfo;
        if (player != null)
            player.QTime = 1;

        // Outside PVP this component is disabled while en is true. Fire is released first, because
        // OnKeyFireLeftUp only reaches FireUp while the component is still enabled.
        if (Netbase.Singleton.m_IsPvPMode != GameValueDefine.PVP_PVE.PVP)
        {
            if (en)
            {
                OnKeyFireLeftUp();
            }

            enabled = !en;
        }
    }

   /// <summary>
   /// Maps a shortcut key to a skill. In ANGER mode key k uses activated slot k + 1 through
   /// FireDown(skill, index). Otherwise key k uses m_RoleSkills[k] through UseSkill_C.
   /// </summary>
   public void OnKeyShortCutDown(int key)
   {
       // 确保只对自己进行操作  // 界面上只会显示自己的技能。
       if (!enabled)
       {
           return;
       }
       if (SpawnPlayerInGroup.Instance.GetLocalPlayerInfo() != null && SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_RoleAttribute)
       {
           // The ownership check is made on the local player's attribute taken from
           // SpawnPlayerInGroup, not on m_RoleAttribute.
           if (SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_RoleAttribute.IsMine())
           {

               //AngerBlood 容器
               if (SpawnPlayerInGroup.Instance.GetGameMode() == GameValueDefine.PVP_MODE.ANGER)
               {
                   if (key >= 0 && m_ActivateSkillList.ContainsKey(key + 1))
                   {
                       // The indexer on m_RoleSkillList throws if the slot's skill id was never
                       // registered by Init.
                       RS_SkillBase skillCom = m_RoleSkillList[m_ActivateSkillList[key + 1]];
                       if (skillCom != null)
                       {
                           FireDown(skillCom, key + 1);
                       }
                   }
               }
               //Normal 容器
               else
               {
                   if (key >= 0 && key < m_RoleSkills.Count)
                   {
                       UseSkill_C(m_RoleSkills[key]);
                   }
               }
           }
       }

   }

   public void OnKeyShortCutUp(int key)
   {
       if (!enabled)
       {
           return;
       }
   }

   /// <summary>
   /// Returns 10 when the component is disabled. Otherwise it returns the FireDown result of a
   /// default active skill, or SR_Err as an int when the skill is not a default skill or auto-fire
   /// is already running.
   /// </summary>
   public int  OnKeyFireLeftDown()
    {
        if (!enabled)
        {
            return 10;
        }

        m_FireDown = true;

        GameEnum.SkillReturn ret = GameEnum.SkillReturn.SR_Err;

        if (!m_AutoFiring)
        {
             // Starts the hold-to-fire loop once. A second press during a running loop only sets
             // m_FireDown and fires nothing.
             StartCoroutine(CheckAutoFire());

            if (m_EnableSkillComponent.m_DefaultSkill)
            {
                ret = m_EnableSkillComponent.FireDown(); 
            }
        }

        return (int)ret;
    }

    public void SetFireDown(bool saf)
    {
        m_FireDown = saf;
    }

   /// <summary>
   /// Keeps firing the main skill while the button is held, the active skill reports a cooldown
   /// above 0, and m_UpDestroyPiece is false. With a 0.5 s cooldown, each round waits 0.1 s, then
   /// 0.6 s, then polls every 0.1 s until the skill is usable.
   /// </summary>
   IEnumerator CheckAutoFire()
   {
       m_AutoFiring = true;
       
       // If the active skill is not the main skill, the loop only repeats its 0.1 s wait until one
       // of these conditions fails.
       while (m_FireDown && m_EnableSkillComponent && m_EnableSkillComponent.GetCDTime() > 0 && !m_EnableSkillComponent.m_UpDestroyPiece)
       {
           yield return new WaitForSeconds(0.1f);
           if (m_EnableSkillComponent == m_MainSkillComponent)
           {
               yield return new WaitForSeconds(m_EnableSkillComponent.GetCDTime()+0.1f);
               if (!m_FireDown)
               {
                   break;
               }
               while (m_FireDown && m_EnableSkillComponent == m_MainSkillComponent
                   && m_EnableSkillComponent.CheckCanUseSkill() != GameEnum.SkillReturn.SR_OK)
               {
                   yield return new WaitForSeconds(0.1f);
               }
               // The state is checked again after the waits, because the button may have been
               // released or the active skill swapped in the meantime.
               if (m_FireDown && m_EnableSkillComponent == m_MainSkillComponent)
               {
                   FireDown(m_EnableSkillComponent);
               }
           }
       }            
       
       // Clearing the flag lets the next press start a new loop.
       m_AutoFiring = false;
   }

    /// <summary>
    /// Returns early if fire was not held, so FireUp is never sent twice. m_FireDown is cleared
    /// even when the component is disabled, which also ends a running CheckAutoFire loop.
    /// </summary>
    public void OnKeyFireLeftUp()
    {
        if(!m_FireDown)
        {
            return;
        }

        m_FireDown = false;

        if (!enabled)
        {            
            return;
        } 

        m_EnableSkillComponent.FireUp();
    }

    public void OnKeyFireRightDown(bool isOpen)
    {
        CameraCon ui, up;
    }

    void SetFOVDamping()
    {
        Camera.mainCamera.GetComponent<CameraCon>().fieldOfViewDamping = TempFOVDamping;
    }

    /// <summary>
    /// Treats releasing the right button as the end of the active skill. That falls back to the
    /// main skill unless the main skill itself is active.
    /// </summary>
    public void OnKeyFireRightUp()
    {
        if (!enabled)            return;

        OnRoleUseSkillEnd(m_EnableSkillComponent);
    }


    private void DelayCloseCam()
    {
        OnKeyFireRightDown(false);
    }
    
    //技能中键无效
    public void OnKeyFireMidDown()
    {
        if (!enabled)
            return; 
    }

    //技能中键无效
    public void OnKeyFireMidUp()
    {
        if (!enabled)
            return; 
    }
    //武器栏

    public void OnKeyChangeWeaponDown()
    {
        if (!enabled)
            return; 
    }

    public void OnKeyChangeWeaponUp()
    {
        if (!enabled)
            return; 
    }
    


    public void OnKeyChangeVocationDown()
    {
        if (!enabled)
            return;
    }

    public void OnKeyChangeVocationUp()
    {
        if (!enabled)
            return;
    }
    public void SetTrapCDTime() 
    {
    }

    /// <summary>
    /// Checks usability first and then, if a target with a player is given, aims the look-at system
    /// at the target's hit position and stores it as m_TargetAttribute. A failed check ends the
    /// skill through OnRoleUseSkillEnd.
    /// </summary>
    public void FireDown(RS_SkillBase skill,RoleAttributeBase target)
    {
        if (skill == null)
        {
            return;
        }

        GameEnum.SkillReturn ret = skill.CheckCanUseSkill();

        if (target != null && target.m_Player != null)
        {
            RoleInfo info = RoleInfo.GetRoleInfo(target.m_Player.objid);
            if (info != null)
            {
                RoleAttributeBase roleAttr = info.m_RoleAttribute;
                Transform targetPos = roleAttr.transform;
                if (roleAttr.m_LookAtXSystem != null)
                {
                    targetPos = roleAttr.m_LookAtXSystem.m_HitPosition.transform;
                }

                if (m_RoleAttribute != null && m_RoleAttribute.m_LookAtXSystem != null)
                {
                    m_RoleAttribute.m_LookAtXSystem.SetTarget(targetPos);
                }
            }
            m_TargetAttribute = target;
        }


        if (ret == GameEnum.SkillReturn.SR_OK)
        {
            Transform trans;

            switch (skill.m_RealsePoint)
            {
                case StaticData.RealsePoint.ShootingPoint:
                    {
                        // Resolves the release bone by name only once. The result is cached in
                        // m_realsePointTransform, so later calls, including the discharge paths,
                        // reuse it.
                        if (skill.m_realsePointTransform == null && !string.IsNullOrEmpty(skill.m_RealessPosBoneName))
                        {
                            CharacterEquipments charEquip = skill.GetComponent<CharacterEquipments>();
                            if (charEquip)
                            {
                                skill.m_realsePointTransform = charEquip.GetTransformByBoneName(skill.m_RealessPosBoneName);
                            }
                        }
                        if (skill.m_realsePointTransform)
                        {
                            trans = skill.m_realsePointTransform;
                        }
                        else
                        {
                            // Fallback order for the release point: the cached bone, then the
                            // shoot position of the GetLookAtX component, then the skill's own
                            // transform.
                            if (skill.GetComponent<GameObjectQuote>().LookAt)
                            {
                                trans = skill.GetComponent<GameObjectQuote>().LookAt.GetComponent<GetLookAtX>().m_ShootPosition.transform;
                            }
                            else
                            {
                                Debug.LogWarning("Do not have the GetLookAtX component m_ShootPosition position with skill [" + skill + "],set the role position.");
                                trans = skill.transform;
                            }
                        }
                        break;
                    }
                case StaticData.RealsePoint.LocalZero:
                    {
                        trans = transform;
                        break;
                    }
                default:
                    {
                        trans = transform;
                        break;
                    }
            }

            // In stand-alone mode the skill fires locally. Otherwise StartSkillMark is set and the
            // server receives the skill id with the release position and rotation.
            if (ConfigSingle.stand_alone)
            {
                skill.OnFireDown(trans.position, trans.rotation);
            }
            else
            {
                skill.StartSkillMark = true;
                this.RPC("RPC_OnFireDownTarget", RPCMode.Server, (int)skill.RSID, trans.position, trans.rotation);
            }
        }
        else
        {
                OnRoleUseSkillEnd(skill);
        }   
    }

    /// <summary>
    /// Passes straight to the skill's own FireDown, with no usability check or release point here.
    /// </summary>
    public void FireDown(RS_SkillBase skill)
    {
        if (skill == null)
        {
            return;
        }

        skill.FireDown();
    }

    /// <summary>
    /// 激活技能
    /// </summary>
    /// <param name="skill"></param>
    public void IncantSkill(RS_SkillBase skill)
    {
        //AngerBlood
        if (SpawnPlayerInGroup.Instance.GetGameMode() == GameValueDefine.PVP_MODE.ANGER)
        {
            //skill.m_DefaultSkill 为 true 时 为 0
            this.RPC("RPC_IncantSkill", RPCMode.Server, skill.m_DefaultSkill ? 0 : skill.m_ShortCutNum);
        }
        else
        {
            this.RPC("RPC_IncantSkill", RPCMode.Server, (int)skill.RSID);
        }
    }

    [RPC]
    void RPC_IncantSkill(int skillID, float nTime)
    {
        RS_SkillBase skill = GetSkillComponent((StaticData.RoleSkills)skillID);
        if (skill != null)
        {
            // The duration passed is the skill's own m_IncantTime, and -1 is passed as the second
            // argument.
            skill.OnStartIncant(skill.m_IncantTime,-1);
        }
        else
        {
            Debug.LogWarning("There is no skill " + skillID);
        }
    }


    [RPC]
    void RPC_IncantSkillOk(int skillID)
    {
        RS_SkillBase skill = GetSkillComponent((StaticData.RoleSkills)skillID);
        if (skill != null)
        {
            skill.OnIncantOk();
            skill.DischargeSkill();
        }
        else
        {
            Debug.LogWarning("There is no skill " + skillID);
        }
    }

    /// <summary>
    /// Refreshes m_TargetAttribute from the look-at system, then asks the server to discharge,
    /// using the same slot-or-RSID rule as IncantSkill.
    /// </summary>
    public void OnDischargeSkill(RS_SkillBase skill)
    {
        bool ret = skill.m_SwitchSkill ? true : false;

        m_TargetAttribute = GetCurTarget();

        //AngerBlood 容器 按键
        if (SpawnPlayerInGroup.Instance.GetGameMode() == GameValueDefine.PVP_MODE.ANGER)
        {
            this.RPC("RPC_DischargeSkill", RPCMode.Server, skill.m_DefaultSkill ? 0 : skill.m_ShortCutNum);
        }
        else
        {
            this.RPC("RPC_DischargeSkill", RPCMode.Server, (int)skill.RSID);
        }
    }

    /// <summary>
    /// Returns null when the role has no look-at system. Otherwise the current target comes from
    /// that system.
    /// </summary>
    public RoleAttributeBase GetCurTarget()
    {
        if (m_RoleAttribute.m_LookAtXSystem == null)
        {
            return null;
        }

        return m_RoleAttribute.m_LookAtXSystem.GetCurTarget();
    }

    public void DischargeSkill(RS_SkillBase skill)
    {
        DischargeSkill(skill, GetCurTarget());
    }

    /// <summary>
    /// Discharge path for follow-piece skills. It aims at the target, sends the target's objid or
    /// -1 when there is no target, and with pieceId 0 replaces point with the release position.
    /// </summary>
    public void DischargeSkill2(RS_SkillBase skill, RoleAttributeBase target,Vector3 point,int pieceId)
    {
        int objId = -1;

        if (target != null && target.m_Player != null)
        {
            // Assumes RoleInfo.GetRoleInfo finds the target's objid; unlike FireDown(skill,
            // target), the result is used without a null check.
            RoleAttributeBase roleAttr = RoleInfo.GetRoleInfo(target.m_Player.objid).m_RoleAttribute;
            Transform targetPos = roleAttr.transform;
            if (roleAttr.m_LookAtXSystem != null)
            {
                targetPos = roleAttr.m_LookAtXSystem.m_HitPosition.transform;
            }

            if (m_RoleAttribute != null && m_RoleAttribute.m_LookAtXSystem != null)
            {
                m_RoleAttribute.m_LookAtXSystem.SetTarget(targetPos);
            }


            objId = target.m_Player.objid;
        }

        Transform trans;

        switch (skill.m_RealsePoint)
        {
            case StaticData.RealsePoint.ShootingPoint:
                {
                    // Only a cached release bone is used here, because the lookup by bone name
                    // happens in FireDown(skill, target) and FireUp.
                    if (skill.m_realsePointTransform)
                    {
                        trans = skill.m_realsePointTransform;
                    }
                    else
                    {
                        if (skill.GetComponent<GameObjectQuote>().LookAt)
                        {
                            trans = skill.GetComponent<GameObjectQuote>().LookAt.GetComponent<GetLookAtX>().m_ShootPosition.transform;
                        }
                        else
                        {
                            trans = skill.transform;
                        }
                    }
                    break;
                }
            case StaticData.RealsePoint.LocalZero:
                {
                    trans = transform;
                    break;
                }
            default:
                {
                    trans = transform;
                    break;
                }
        }

        // RPC_DischargeSkill passes a zero vector with pieceId 0, so the piece then starts at the
        // release point.
        if (pieceId == 0)
        {
            point = trans.position;
        }

        if (SpawnPlayerInGroup.Instance.GetGameMode() == GameValueDefine.PVP_MODE.ANGER)
        {
            //skill.m_DefaultSkill 为 true 时 为 0
            this.RPC("RPC_CreatePiece", RPCMode.Server, skill.m_DefaultSkill ? 0 : skill.m_ShortCutNum, trans.position, trans.rotation);
        }
        else
        {
            this.RPC("RPC_CreateTargetPiece", RPCMode.Server, (int)skill.RSID, point,objId);
        }
        

    }

    [RPC]
    void RPC_CreateTargetPiece(int skillId, Vector3 pos, int objId,int pieceID)
    {
        RS_SkillBase skill = GetSkillComponent((StaticData.RoleSkills)skillId);
        if (skill != null)
        {
            skill.OnCreateFirePiece(pos, transform.rotation, pieceID,objId);
            m_TargetAttribute = null;

            skill.StartSkillMark = true;
        }
        else
        {
            Debug.LogWarning("There is no skillid" + skillId);
        }
    }

    /// <summary>
    /// Does nothing in stand-alone mode. Otherwise it aims at the target and requests a piece at
    /// the release point, by slot in ANGER mode or through CreatePiece by RSID otherwise.
    /// </summary>
    public void DischargeSkill(RS_SkillBase skill, RoleAttributeBase target)
    {
        if (ConfigSingle.stand_alone)
        {
            return;
        }

        if (target != null && target.m_Player != null)
        {
            RoleAttributeBase roleAttr = RoleInfo.GetRoleInfo(target.m_Player.objid).m_RoleAttribute;
            Transform targetPos = roleAttr.transform;
            if (roleAttr.m_LookAtXSystem != null)
            {
                targetPos = roleAttr.m_LookAtXSystem.m_HitPosition.transform;
            }

            if (m_RoleAttribute != null && m_RoleAttribute.m_LookAtXSystem != null)
            {
                m_RoleAttribute.m_LookAtXSystem.SetTarget(targetPos);
            }
        }

        Transform trans;

        switch (skill.m_RealsePoint)
        {
            case StaticData.RealsePoint.ShootingPoint:
                {
                    if (skill.m_realsePointTransform)
                    {
                        trans = skill.m_realsePointTransform;
                    }
                    else
                    {
                        if (skill.GetComponent<GameObjectQuote>().LookAt)
                        {
                            trans = skill.GetComponent<GameObjectQuote>().LookAt.GetComponent<GetLookAtX>().m_ShootPosition.transform;
                        }
                        else
                        {
                            trans = skill.transform;
                        }
                    }
                    break;
                }
            case StaticData.RealsePoint.LocalZero:
                {
                    trans = transform;
                    break;
                }
            default:
                {
                    trans = transform;
                    break;
                }
        }

        if (SpawnPlayerInGroup.Instance.GetGameMode() == GameValueDefine.PVP_MODE.ANGER)
        {
            //skill.m_DefaultSkill 为 true 时 为 0
            this.RPC("RPC_CreatePiece", RPCMode.Server, skill.m_DefaultSkill ? 0 : skill.m_ShortCutNum, trans.position, trans.rotation);
        }
        else
        {
            CreatePiece((int)skill.RSID, trans.position, trans.rotation);
        }
    }

    public void CreatePiece(int skillId,Vector3 pos, Quaternion qua)
    {
        this.RPC("RPC_CreatePiece", RPCMode.Server, skillId, pos, qua);
    }

    /// <summary>
    /// Fire path for ANGER-mode shortcuts, where index is the activated slot. A default skill is
    /// sent as slot 0. Nothing is sent in stand-alone mode or when the usability check fails.
    /// </summary>
    public void FireDown(RS_SkillBase skill, int index)
    {
        if (skill == null)
        {
            return;
        }


        GameEnum.SkillReturn ret = skill.CheckCanUseSkill();

        if (ret == GameEnum.SkillReturn.SR_OK)
        {

            Transform trans;

            switch (skill.m_RealsePoint)
            {
                case StaticData.RealsePoint.ShootingPoint:
                    {
                        if (skill.m_realsePointTransform)
                        {
                            trans = skill.m_realsePointTransform;
                        }
                        else
                        {
                            if (skill.GetComponent<GameObjectQuote>().LookAt)
                            {
                                trans = skill.GetComponent<GameObjectQuote>().LookAt.GetComponent<GetLookAtX>().m_ShootPosition.transform;
                            }
                            else
                            {
                                trans = skill.transform;
                            }
                        }
                        break;
                    }
                case StaticData.RealsePoint.LocalZero:
                    {
                        trans = transform;
                        break;
                    }
                default:
                    {
                        trans = transform;
                        break;
                    }
            }




            if (!ConfigSingle.stand_alone)
            {
                this.RPC("RPC_OnFireDown", RPCMode.Server, skill.m_DefaultSkill ? 0 : index, trans.position, trans.rotation);
            }
        }
    }

    [RPC]
    void RPC_DischargeReady(int skillID)
    {
        RS_SkillBase skill = GetSkillComponent((StaticData.RoleSkills)skillID);
        if (skill != null)
        {
            skill.OnDischargeStart(skill.m_DischargeTime);
        }
    }

    [RPC]
    void RPC_DischargeSkill(int skillID)
    {
        RS_SkillBase skill = GetSkillComponent((StaticData.RoleSkills)skillID);
        if (skill != null)
        {
            if (skill.m_FollowPieceSkill)
            {
                if (skill.m_FollowRole.Count > 0)
                {
                    skill.CheckDischargeSkill();
                }
                else
                {
                    DischargeSkill2(skill, GetCurTarget(),new Vector3(0,0,0), 0);
                }
                
            }
            else
            {
                DischargeSkill(skill, GetCurTarget());
            }
        }
    }

    [RPC]
    void RPC_CreatePiece(int skillId, Vector3 pos, Quaternion rot,int pieceID)
    {
        RS_SkillBase skill = GetSkillComponent((StaticData.RoleSkills)skillId);

        if (skill != null)
        {
            skill.OnCreateFirePiece(pos, rot, pieceID,-1);
            m_TargetAttribute = null;

            skill.StartSkillMark = true;
        }
        else
        {
            Debug.LogWarning("There is no skillid" + skillId);
        }
    }

    [RPC]
    void RPC_DischargeOk(int skillID)
    {
        RS_SkillBase skill = GetSkillComponent((StaticData.RoleSkills)skillID);
        if (skill != null)
        {
            skill.OnDischargeOk();
        }
    }

    [RPC]
    void RPC_OnFireDownErr(int skillID, int ret)
    {
        RS_SkillBase skill = GetSkillComponent((StaticData.RoleSkills)skillID);
        if (skill != null)
        {
            if (skill.m_RoleAttribute.IsMine())
            {
                if (!skill.m_DefaultSkill)
                {
                    OnRoleUseSkillEnd(skill);
                    skill.OnFireDownErr((GameEnum.SkillReturn)ret);
                }
            }
        }
    }

    [RPC]
    private void RPC_OnUseSkillStart(int skillID)
    {
        RS_SkillBase skill = GetSkillComponent((StaticData.RoleSkills)skillID);
        if (skill != null)
        {
            skill.OnUseSkillStart();
        }
        else
        {
            Debug.LogWarning("There is no skill the skillId is " + skillID);
        }
    }

    [RPC]
    private void RPC_OnAllCreateFirePiece(int skillID, Vector3 pos, Quaternion rot, int pieceID, int targetRoleID)
    {
        RS_SkillBase skill = GetSkillComponent((StaticData.RoleSkills)skillID);
        if (skill != null)
        {
            skill.OnCreateFirePiece(pos, rot,pieceID,targetRoleID);
        }
    }

    /// <summary>
    /// Runs locally, not as an RPC, and forwards the request to the skill as a sub piece.
    /// </summary>
    public void CreateSubFirePiece(int skillID, Vector3 pos, Quaternion rot, int pieceID, int targetRoleID)
    {
        RS_SkillBase skill = GetSkillComponent((StaticData.RoleSkills)skillID);
        if (skill != null)
        {
            skill.OnCreateSubFirePiece( pos, rot, pieceID, targetRoleID);
        }
    }

    [RPC]
    private void RPC_OnUseSkillEnd(int skillID)
    {
        RS_SkillBase skill = GetSkillComponent((StaticData.RoleSkills)skillID);
        if (skill != null)
        {
            skill.OnUseSkillEnd();
        }
    }


    /// <summary>
    /// Resolves and caches the release bone the same way FireDown does, then tells the server the
    /// discharge is done, sending only the skill id. A null skill is logged and ignored.
    /// </summary>
    public void FireUp(RS_SkillBase skill)
    {
        if (null == skill)
        {
            Debug.Log("There is no skill realesepoint!");
            return;
        }

        Transform trans;

        switch (skill.m_RealsePoint)
        {
            case StaticData.RealsePoint.ShootingPoint:
                {
                    if (skill.m_realsePointTransform == null && !string.IsNullOrEmpty(skill.m_RealessPosBoneName))
                    {
                        CharacterEquipments charEquip = skill.GetComponent<CharacterEquipments>();
                        if (charEquip)
                        {
                            skill.m_realsePointTransform = charEquip.GetTransformByBoneName(skill.m_RealessPosBoneName);
                        }
                    }

                    if (skill.m_realsePointTransform)
                    {
                        trans = skill.m_realsePointTransform;
                    }
                    else
                    {
                        if (skill.GetComponent<GameObjectQuote>().LookAt)
                        {
                            Debug.LogWarning("Do not set the m_realsePointTransform with skill [" + skill + "],try to set the GetLookAtX component m_ShootPosition position.");

                            trans = skill.GetComponent<GameObjectQuote>().LookAt.GetComponent<GetLookAtX>().m_ShootPosition.transform;
                        }
                        else
                        {
                            Debug.LogWarning("Do not have the GetLookAtX component m_ShootPosition position with skill [" + skill + "],set the role position.");

                            trans = skill.transform;
                        }
                        
                    }
                    break;
                }
            case StaticData.RealsePoint.LocalZero:
                {
                    trans = transform;
                    break;
                }
            default:
                {
                    trans = transform;
                    break;
                }
        }

        this.RPC("RPC_DischargeOk", RPCMode.Server, (int)skill.RSID);
    }

    [RPC]
    void RPC_OnFireUp(int skillID, Vector3 pos, Quaternion rot)
    {
        RS_SkillBase skill = GetSkillComponent((StaticData.RoleSkills)skillID);
        if (skill != null)
        {
            skill.OnFireUp(pos, rot);
        }
    }

    [RPC]
    void RPC_OnIncantBreakOut(int skillID,float nTime)
    {
        RS_SkillBase skill = GetSkillComponent((StaticData.RoleSkills)skillID);
        if (skill != null)
        {
            skill.OnIncantBreakOut(nTime);
        }
    }

    [RPC]
    void RPC_OnAddIncantTime(int skillID, float nTime)
    {
        RS_SkillBase skill = GetSkillComponent((StaticData.RoleSkills)skillID);
        if (skill != null)
        {
            skill.OnAddIncantTime(nTime);
        }
    }
       
    [RPC]
    void RPC_OnChangeDischargeTime(int skillID, float nTime)
    {
        RS_SkillBase skill = GetSkillComponent((StaticData.RoleSkills)skillID);
        if (skill != null)
        {
            skill.OnChangeDischargeTime(nTime);
        }
    }

    [RPC]
    void RPC_OnDischargeBreakOut(int skillID, float nTime)
    {
        RS_SkillBase skill = GetSkillComponent((StaticData.RoleSkills)skillID);
        if (skill != null)
        {
            skill.OnDischargeBreakOut(nTime);
        }
    }

    /// <summary>
    /// Interrupts the active skill's incant and discharge, each one separately, with time 0
    /// whenever that stage reports it can no longer continue.
    /// </summary>
    public void IncantOrDischargeBreakOut()
    {
        if (m_EnableSkillComponent != null)
        {
            if(!m_EnableSkillComponent.m_SkillIncant.CanIncant())
            {
                m_EnableSkillComponent.OnIncantBreakOut(0);
            }
            if(!m_EnableSkillComponent.m_SkillDischarge.CanDischarge())
            {
                m_EnableSkillComponent.OnDischargeBreakOut(0);
            }
        }
    }

    /// <summary>
    /// Presses fire again for a held button, but only when the main skill is active and passes
    /// CheckCanUseSkill.
    /// </summary>
    public void ResumeUseMainSkill()
    {
        if (m_FireDown)
        {
            if (m_EnableSkillComponent == m_MainSkillComponent && m_EnableSkillComponent.CheckCanUseSkill() == GameEnum.SkillReturn.SR_OK)
            {
                OnKeyFireLeftDown();
            }
        }
    }

    [RPC]
    void RPC_OnSkillBreak(int skillId)
    {
        RS_SkillBase skill = GetSkillComponent((StaticData.RoleSkills)skillId);
        if (skill != null)
        {
            skill.OnBreakOut();
        }
    }

    /// <summary>
    /// Stand-alone and non-networked cases apply the hit locally with all parameters. A connected
    /// multiplayer game sends only the skill id, the target's objid, rp and pieceId to the server.
    /// </summary>
    public void AccountSkillHit(RS_SkillBase skill, RoleAttributeBase target, float pp,float ppo, float rp,float skillParam,int pieceId)
    {
        if (ConfigSingle.stand_alone)
        {
            skill.OnAccontSkillHit(target, pp,ppo, rp,skillParam, pieceId);
        }
        else if (!Netbase.Singleton.m_IsSingleMode && Netbase.IsConnected())
        {
            this.RPC("RPC_AccontSkillHit", RPCMode.Server, (int)skill.RSID, target.m_Player.objid, rp, pieceId);
        }
        else
        {
            skill.OnAccontSkillHit(target, pp,ppo, rp,skillParam , pieceId);
        }

        switch (skill.m_SkillHitKind)
        {
            case StaticData.SkillHitKind.SHK_Self:
            case StaticData.SkillHitKind.SHK_SelfOrOtherFriend:
                break;
            default:
                break;
        }
    } 



    /// <summary>
    /// Looks the component up by the enum member's name as a type name. A missing component makes
    /// the field access throw, which is caught and reported as 0 MP.
    /// </summary>
    public int GetSkillConMP(int index)
    {
		RS_SkillBase skill = base.GetComponent(System.Enum.GetName(typeof(StaticData.RoleSkills), m_RoleSkills[index])) as RS_SkillBase;
        try
        {
			return (int)skill.m_ExpendMP;
        }
        catch
        {
            Debug.LogWarning("There is on roleSkillBase !" + m_RoleSkills[index]);
            return 0;
        }
    }

    [RPC]
    void RPC_AddSkill(int index, int skillId)
    {
        RS_SkillBase skill = m_RoleSkillList[(StaticData.RoleSkills)skillId];
        if (skill !=null)
        {    
            if (!m_ActivateSkillList.ContainsKey(index))
            {
                m_ActivateSkillList.Add(index, (StaticData.RoleSkills)skillId);

            }
            else
            {
                m_ActivateSkillList[index] = (StaticData.RoleSkills)skillId;
            }

            if(warGUIcentre.Instance)
                warGUIcentre.Instance.AngerSkillList(index,skillId);
        }
        else
        {
            Debug.LogWarning("There is no skill  the id is " + skillId + "\t" + index);
        }
    }

    [RPC]
    void RPC_DelSkill(int index)
    {
        StaticData.RoleSkills skillId = StaticData.RoleSkills.RS_Null;
        if (m_ActivateSkillList.ContainsKey(index))
        {
            skillId = m_ActivateSkillList[index];
            m_ActivateSkillList.Remove(index);
        }

        RS_SkillBase skill = GetSkillComponent(skillId);
        if (skill != null)
        {
            if (warGUIcentre.Instance)
                warGUIcentre.Instance.AngerDelSkillList(index, (int)skillId);
        }
        else
        {
            Debug.LogWarning("There is no skill  the id is " + skillId + "\t" + index);
        }
    }

    /// <summary>
    /// Asks every registered skill to re-check itself, such as its MP state, and only on the
    /// locally owned role.
    /// </summary>
    public void CheckSkillForMP()
    {
        if (m_RoleAttribute.IsMine())
        {
            foreach (RS_SkillBase skill in m_RoleSkillList.Values)
            {
                skill.CheckSkill();
            }
        }


    }

    [RPC]
    void RPC_PieceHit(int skillid, int pieceId,int objIid)
    {
        // The skill id must be registered, because the dictionary indexer throws on an unknown
        // key.
        RS_SkillBase skill = m_RoleSkillList[(StaticData.RoleSkills)skillid];
        if (skill)
        {
            skill.PieceHitEffect(pieceId, objIid);
                
        }
    }

    //发送跟随链子，技能结束和此技能每次链子命中结果---所要继续执行下一次技能飞行
    //毒狼 技能打中点之后再飞行2个周期结束。
    public void SendFollowSkillEnd(int skillId)
    {
        this.RPC("RPC_DischargeOk", RPCMode.Server, skillId);
    }
}
