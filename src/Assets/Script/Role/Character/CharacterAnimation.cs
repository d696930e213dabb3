/*
 * Plays legacy Animation clips on the character mesh found through
 * m_GameObjectQuote.CharacterMesh, in response to movement, jump, roll, drive and skill calls.
 * Movement methods turn a direction or jump state into a clip name and cross-fade only when that
 * name differs from m_LastAni, so repeated per-frame calls do not restart a clip. Skill playback
 * uses two flags: skillPlaying_a marks a whole-body clip, and skillPlaying_l marks an upper-body
 * clip paired with a "_lower" leg clip. While the whole-body flag is set, run and jump requests
 * keep the current clip, and SkillStop clears both flags and m_LastAni. When a clip name is
 * missing from the mesh, most play and stop methods ask CharacterEquipments to add it. Awake
 * subscribes to speed changes and raises monster clip layers, and Start calls initialize, which
 * binds the mesh and preloads occupation clips.
 */
using UnityEngine;

public class CharacterAnimation : LocomotionAnimation
{
    public bool IsMonster;
    public GameObjectQuote m_GameObjectQuote;
    public Locomotion_Base m_CharacterDriving;
    public CharacterEquipments m_CharacterEquipment;
    public RoleAttributeBase m_RoleAttribute;
    public CharacterSoundControl soundControl;
    /// <summary>
    /// When false, initialize does not look up CharacterEquipments, and missing clips are not
    /// requested from it.
    /// </summary>
    public bool IsChangerEquipment = true;  //默认可以装备武器

    /// <summary>
    /// Divisor in AnimationPlay(Actions): with the defaults, run clips play at 5/5 = 1.0 and
    /// backward clips at 4/5 = 0.8.
    /// </summary>
    public float AnimationPlaySpeed = 5;

    /// <summary>
    /// Overwritten by OnSpeedChanged whenever the role attribute reports a speed change.
    /// </summary>
    public float m_RunSpeed = 5f;
    public float m_BackSpeed = 4f;

    /// <summary>
    /// Name of the last clip requested. Movement methods compare against it to avoid re-triggering
    /// the same clip. SkillStop resets it to "", so the next movement call always plays.
    /// </summary>
    [HideInInspector]
    public string m_LastAni;

    /// <summary>
    /// While set, GetRunAniString and GetJumpAniString return m_LastAni unchanged and Run makes no
    /// change, so movement cannot interrupt the skill.
    /// </summary>
    [HideInInspector]
    public bool skillPlaying_a = false;//播放全身技能的标志

    public bool m_LastSkillTag = false;

    /// <summary>
    /// Set when a skill's "_lower" leg clip is cross-faded in. While it is set, Run ignores an
    /// "idle" request so the legs keep playing the skill.
    /// </summary>
    private bool skillPlaying_l = false;

    /// <summary>
    /// Only the four cardinal directions have their own roll. Diagonals, zero and any other value
    /// fall back to "roll_f".
    /// </summary>
    private string GetRollAniString(PlayerInPut.DirectionInput dir)
    {
        string rollstr = "roll_f";
        switch (dir)
        {
            case PlayerInPut.DirectionInput.MI_left_back:
            case PlayerInPut.DirectionInput.MI_left_front:
            case PlayerInPut.DirectionInput.MI_zero:
            case PlayerInPut.DirectionInput.MI_right_back:
            case PlayerInPut.DirectionInput.MI_right_front:
                break;
            case PlayerInPut.DirectionInput.MI_right:
                rollstr = "roll_r";
                break;
            case PlayerInPut.DirectionInput.MI_left:
                rollstr = "roll_l";
                break;
            case PlayerInPut.DirectionInput.MI_forward:
                rollstr = "roll_f";
                break;
            case PlayerInPut.DirectionInput.MI_backward:
                rollstr = "roll_b";
                break;
            default:
                break;
        }

        return rollstr;
    }

    public override void Roll(PlayerInPut.DirectionInput dir)
    {
        string Rollstr = GetRollAniString(dir);
        // Skips the cross-fade when the same roll is already the last clip, so a held input does
        // not restart it. No skill flag is checked here.
        if (Rollstr != m_LastAni)
        {
            AnimationCrossFade(Rollstr);
            m_LastAni = Rollstr;
        }
    }

    //计算跳跃方向对应的状态
    private string GetJumpAniString(PlayerInPut.JumpState jState)
    {
        // A dead character or a whole-body skill returns the current clip, which Jump then sees as
        // unchanged.
        if (m_RoleAttribute.IsDead())
        {
            return m_LastAni;
        }
        if (skillPlaying_a)
        {
            return m_LastAni;
        }
        string Jumpstr = "idle";
        // Jump phase clips are chosen only when the CharacterOperateDriving carrier is Sword.
        // Otherwise, including when m_CharacterDriving is null, the result is "skate_idle". For
        // example, JS_Up with Sword gives "jump_u", and an unlisted state keeps "idle".
        if (m_CharacterDriving != null && m_CharacterDriving.GetComponent<CharacterOperateDriving>().m_Carrier == CharacterOperateDriving.Carrier.Sword)
        {
            switch (jState)
            {
                //下降中
                case PlayerInPut.JumpState.JS_Down:
                    Jumpstr = "jump_d";
                    break;
                //最高点
                case PlayerInPut.JumpState.JS_Top:
                    Jumpstr = "jump_t";
                    break;
                //上升中
                case PlayerInPut.JumpState.JS_Up:
                    Jumpstr = "jump_u";
                    break;
                //落地
                case PlayerInPut.JumpState.JS_Landing:
                    Jumpstr = "jump_l";
                    break;
            }
        }
        else
        {
            Jumpstr = "skate_idle";
        }

        return Jumpstr;
    }   

    public override void Jump(PlayerInPut.JumpState jState)
    {

        string Jumpstr = GetJumpAniString(jState);

        if (Jumpstr != m_LastAni)
        {
            // Landing uses PlayQueued with QueueMode.PlayNow, which starts the clip at once
            // instead of blending it in as the other jump phases do.
            if (jState == PlayerInPut.JumpState.JS_Landing)
            {
                //落地播放
                AnimationPlayQueued(Jumpstr);
            }
            else
            {
                AnimationCrossFade(Jumpstr);
            }
            m_LastAni = Jumpstr;
        }
    }

    //计算载具移动时方向对应的状态
    private string GetDriveAniString(PlayerInPut.DirectionInput dir, float mouseX)
    {
        // Every direction maps to "skate_idle", and mouseX is not read.
        switch (dir)
        {
            case PlayerInPut.DirectionInput.MI_zero:
                return "skate_idle";
            case PlayerInPut.DirectionInput.MI_forward:
                return "skate_idle";
            case PlayerInPut.DirectionInput.MI_backward:
                return "skate_idle";
            case PlayerInPut.DirectionInput.MI_left:
                return "skate_idle";
            case PlayerInPut.DirectionInput.MI_right:
                return "skate_idle";
            case PlayerInPut.DirectionInput.MI_right_front:
                return "skate_idle";
            case PlayerInPut.DirectionInput.MI_right_back:
                return "skate_idle";
            case PlayerInPut.DirectionInput.MI_left_front:
                return "skate_idle";
            case PlayerInPut.DirectionInput.MI_left_back:
                return "skate_idle";
            default:
                return "skate_idle";
        }
    }

    private string GetRunAniString(PlayerInPut.DirectionInput dir, float mouseX)
    {
        // Same guard as the jump lookup: dead or whole-body skill keeps the current clip.
        if (m_RoleAttribute.IsDead())
        {
            return m_LastAni;
        }
        if (skillPlaying_a)
        {
            return m_LastAni;
        }
        string runstr = "idle";
        // A direction not listed leaves runstr as "idle".
        switch (dir)
        {
            case PlayerInPut.DirectionInput.MI_zero:

                // With no movement, the mouse delta picks a turn in place, e.g. mouseX = 0.3 gives
                // "turn_r". During a lower-body skill runstr stays "idle", which Run ignores.
                if (!SkillPlaying_low)
                {
                    if (mouseX > 0)
                    {
                        runstr = "turn_r";
                    }
                    else if (mouseX < 0)
                    {
                        runstr = "turn_l";
                    }
                    else
                    {
                        runstr = "idle";
                    }
                }
                break;
            case PlayerInPut.DirectionInput.MI_right_front: runstr = "run_fr"; break;
            case PlayerInPut.DirectionInput.MI_right_back: runstr = "run_br"; break;
            case PlayerInPut.DirectionInput.MI_right: runstr = "run_r"; break;
            case PlayerInPut.DirectionInput.MI_left_front: runstr = "run_fl"; break;
            case PlayerInPut.DirectionInput.MI_left_back: runstr = "run_bl"; break;
            case PlayerInPut.DirectionInput.MI_left: runstr = "run_l"; break;
            case PlayerInPut.DirectionInput.MI_forward: runstr = "run_f"; break;
            case PlayerInPut.DirectionInput.MI_backward: runstr = "run_b"; break;
        }

        return runstr;
    }

    public override void Run(PlayerInPut.DirectionInput dir, float mouseX)
    {
        string runstr = GetRunAniString(dir, mouseX);
        if (SkillPlaying_low && runstr == "idle") return;   //下肢技能播放时，播放idle动作不会打断下肢技能的播放
        // Any whole-body skill blocks a change even when the name differs.
        if (m_LastAni != runstr && !skillPlaying_a)
        {
            AnimationCrossFade(runstr);
            m_LastAni = runstr;
        } 
    }

    /// <summary>
    /// Has no dead or skill checks, so it can replace a skill clip with "skate_idle".
    /// </summary>
    public void Drive(PlayerInPut.DirectionInput dir, float mouseX)
    {
        string driveStr = GetDriveAniString(dir, mouseX);

        if (m_LastAni != driveStr)
        {
            AnimationCrossFade(driveStr);
            m_LastAni = driveStr;
        }
    }

    /// <summary>
    /// nul is ignored and end clears both skill flags. Any other action clears the lower flag and
    /// replays the clip through SkillAnimationPlay, which may set the lower flag again if its
    /// conditions hold.
    /// </summary>
    public virtual void PlaySkillAniEnd(Actions ani)
    {
        if (ani == Actions.nul)
        {
            return;
        }

        if (ani == Actions.end)
        {
            SkillStop();
        }
        else
        {
            skillPlaying_l = false;

            m_LastAni = System.Enum.GetName(typeof(Actions), ani);
            SkillAnimationPlay(ani);
        }
    }

    public virtual void PlaySkillAniStart(Actions ani, float speedTime)
    {
        if (ani == Actions.nul)
        {
            return;
        }

        if (ani == Actions.motionless) // 技能动画快播完时可以进行下一动作
        {
            // Marks a whole-body skill and stops every clip on the mesh, so movement stays blocked
            // until SkillStop or end.
            skillPlaying_a = true;

            m_GameObjectQuote.CharacterMesh.animation.Stop();

            return;
        }

        if (ani == Actions.end)
        {
            SkillStop();
        }
        else
        {
            if (null != m_GameObjectQuote && null != m_GameObjectQuote.CharacterMesh)
            {
                if (m_GameObjectQuote.CharacterMesh.animation[ani.ToString()])
                {
                    // Rescales the clip so it lasts speedTime seconds, as speed = length /
                    // speedTime; a 1.5 s clip with speedTime 0.5 plays at 3x. The "_lower" clip
                    // gets the same scaling so the legs stay in step. A zero speedTime resets both
                    // clips to speed 1.
                    if (speedTime != 0f)
                    {
                        m_GameObjectQuote.CharacterMesh.animation[ani.ToString()].speed = m_GameObjectQuote.CharacterMesh.animation[ani.ToString()].length / speedTime;
                        if (m_GameObjectQuote.CharacterMesh.animation[ani.ToString() + "_lower"])
                        {
                            m_GameObjectQuote.CharacterMesh.animation[ani.ToString() + "_lower"].speed = m_GameObjectQuote.CharacterMesh.animation[ani.ToString() + "_lower"].length / speedTime;
                        }
                    }
                    else
                    {
                        m_GameObjectQuote.CharacterMesh.animation[ani.ToString()].speed = 1;
                        if (m_GameObjectQuote.CharacterMesh.animation[ani.ToString() + "_lower"])
                        {
                            m_GameObjectQuote.CharacterMesh.animation[ani.ToString() + "_lower"].speed = 1;
                        }
                    }
                }
            }
            else
            {
                SkinnedMeshRenderer[] componetlist = GetComponents<SkinnedMeshRenderer>();
                foreach (SkinnedMeshRenderer var in componetlist)
                {
                    if (var.gameObject.name == "Animal")
                        continue;

                    if (m_GameObjectQuote != null && m_GameObjectQuote.CharacterMesh != null)
                    {
                        m_GameObjectQuote.CharacterMesh = var.gameObject;
                    }
                    break;
                }
            }


            // m_LastAni is set before playing, so a later movement request that yields the same
            // name does not retrigger it.
            m_LastAni = System.Enum.GetName(typeof(Actions), ani);
            SkillAnimationPlay(ani);

        }
    }

    /// <summary>
    /// nul is ignored; other actions are played by their enum name.
    /// </summary>
    public void SkillAnimationPlay(Actions act)
    {
        if (act == Actions.nul)
        {
            return;
        }
        SkillAnimationPlay(System.Enum.GetName(typeof(Actions), act));
    }

    /// <summary>
    /// Works on this object's own Animation component, not on CharacterMesh, and does nothing if
    /// the clip is absent.
    /// </summary>
    public void AnimationSpeedChange(string aniname, float speed)
    {
        if (animation[aniname])
        {
            animation[aniname].speed = speed;
        }
    }

    public override void OnMoveStateInputChanged(PlayerInPut.MoveStateInput moveStateInput)
    {

        if (moveStateInput != PlayerInPut.MoveStateInput.InJurd)
        {//除受伤之外的任意行为都结束当前动作片段
            // Whole-body skills are not cut short by input changes.
            if (!skillPlaying_a)
                SkillStop();
        }
    }

    void Awake()
    {
        //查找人物管理属性的组件，事件订阅
        if (transform.parent != null)
        {
            m_RoleAttribute = transform.root.GetComponent<RoleAttributeBase>();

            if (m_RoleAttribute)
            {
                m_RoleAttribute.AddSpeedChangedEvent(new SpeedChangedEvent(OnSpeedChanged));
            }
        }
        //---------------怪物部分预先把可能会用到的动作加到动作列表（不然播放时还要去找相应的客户端动作）----------------------
        if (IsMonster && null != transform.root.GetComponent<GameObjectQuote>())
        {
            m_GameObjectQuote = transform.root.GetComponent<GameObjectQuote>();
            if (m_GameObjectQuote.CharacterMesh.animation["PVE_injured"])
            {
                // Layer 10 puts these clips above the default layer 0, so when they play they take
                // priority over movement clips.
                m_GameObjectQuote.CharacterMesh.animation["PVE_injured"].layer = 10;
            }
            if (m_GameObjectQuote.CharacterMesh.animation["PVE_attack"])
            {
                m_GameObjectQuote.CharacterMesh.animation["PVE_attack"].layer = 10;
            }
        }

    }

    // Use this for initialization
    void Start()
    {
        initialize();
    }

    //做动画的初始化
    public void initialize()
    {
        // References not assigned in the inspector are filled from components on the root object.
        if (null == m_GameObjectQuote)
        {
            m_GameObjectQuote = transform.root.gameObject.GetComponent<GameObjectQuote>();
        }

        if (null != m_GameObjectQuote)
        {
            // CharacterMesh is set to this object whenever a quote exists, replacing any earlier
            // value.
            m_GameObjectQuote.CharacterMesh = gameObject;
        }

        if (null == m_CharacterDriving)
        {
            m_CharacterDriving = transform.root.gameObject.GetComponent<Locomotion_Base>();
        }

        if (null == m_CharacterEquipment && IsChangerEquipment)
        {
            m_CharacterEquipment = transform.root.gameObject.GetComponent<CharacterEquipments>();
        }
        // For non-UI equipment, keys in LoadXmlConfig.AnimationAssetName have the form
        // "<occupation>_<clip>". Keys whose prefix matches m_Occupation lose the prefix and are
        // sent to AddAnimations in one batch; for occupation A, key "A_run_f" yields "run_f".
        if (m_CharacterEquipment != null && !m_CharacterEquipment.isUI)
        {
            System.Collections.Generic.List<string> lstname = new System.Collections.Generic.List<string>();
            foreach (string name in LoadXmlConfig.AnimationAssetName.Keys)
            {
                int index = name.IndexOf("_");
                string occupation = string.Empty;
                occupation = name.Substring(0, index);
                if (occupation == m_CharacterEquipment.m_Occupation.ToString())
                {
                    lstname.Add(name.Substring(index + 1, name.Length - (index + 1)));
                }
            }
            if (lstname.Count > 0)
            {
                m_CharacterEquipment.AddAnimations(lstname);
            }
        }
    }

    /// <summary>
    /// wspd is ignored. For example, brspd = 10 gives a run speed of 6 and a back speed of 4.8.
    /// </summary>
    void OnSpeedChanged(float wspd, float brspd)
    {
        m_RunSpeed = brspd * 0.6f;
        m_BackSpeed = m_RunSpeed * 0.8f;
    }

    public void AnimationPlay(Actions act)
    {
        string ani = System.Enum.GetName(typeof(Actions), act);

        // Forward and side runs scale by m_RunSpeed, backward runs by m_BackSpeed, and every other
        // action plays at its current speed.
        switch (act)
        {
            case Actions.run_f:
            case Actions.run_r:
            case Actions.run_fl:
            case Actions.run_fr:
            case Actions.run_l:
                AnimationPlay(ani, m_RunSpeed / AnimationPlaySpeed);
                break;
            case Actions.run_b:
            case Actions.run_br:
            case Actions.run_bl:
                AnimationPlay(ani, m_BackSpeed / AnimationPlaySpeed);
                break;
            default:
                AnimationPlay(ani);
                break;
        }
    }

    /// <summary>
    /// Plays the clip at once if it exists; otherwise it requests the clip from equipment without
    /// playing it.
    /// </summary>
    public void AnimationPlay(string animationValue)
    {
        if (m_GameObjectQuote.CharacterMesh.animation[animationValue])
        {
            m_GameObjectQuote.CharacterMesh.animation.Play(animationValue);
        }
        else if (IsChangerEquipment && m_CharacterEquipment)
        {
            m_CharacterEquipment.AddAnimation(animationValue);
        }
    }
    public void AnimationPlay(string animationValue,float spd)
    {
        // The speed is set only when the clip already exists; a missing clip is requested without
        // a speed.
        if (m_GameObjectQuote.CharacterMesh.animation[animationValue])
        {
            m_GameObjectQuote.CharacterMesh.animation[animationValue].speed = spd;
        }
        AnimationPlay(animationValue);
    }

    /// <summary>
    /// Uses Unity's default cross-fade length and does nothing when the quote or mesh is missing.
    /// </summary>
    public void AnimationCrossFade(string animationValue)
    {
        if (m_GameObjectQuote && m_GameObjectQuote.CharacterMesh)
        {
            if (m_GameObjectQuote.CharacterMesh.animation[animationValue])
            {
                m_GameObjectQuote.CharacterMesh.animation.CrossFade(animationValue);
            }
            else if (IsChangerEquipment && m_CharacterEquipment)
            {
                m_CharacterEquipment.AddAnimation(animationValue);
            }
        }
    }

    /// <summary>
    /// True while either skill flag is set.
    /// </summary>
    public bool isPlayingSkillAni()
    {
        //判断是否技能正在播放
        return (skillPlaying_a || skillPlaying_l);
    }

    public void AnimationPlayQueued(Actions act)
    {
        AnimationPlayQueued(System.Enum.GetName(typeof(Actions), act));
    }
    public void AnimationPlayQueued(string animationValue)
    {
        if (m_GameObjectQuote && m_GameObjectQuote.CharacterMesh && m_GameObjectQuote.CharacterMesh.animation)
        {
            if (m_GameObjectQuote.CharacterMesh.animation[animationValue])
            {                
                // QueueMode.PlayNow starts a queued copy of the clip immediately.
                m_GameObjectQuote.CharacterMesh.animation.PlayQueued(animationValue, QueueMode.PlayNow);
                
            }
            else if (IsChangerEquipment && m_CharacterEquipment)
            {
                m_CharacterEquipment.AddAnimation(animationValue);
            }
        }
    }

    public void AnimationCrossFadeQueued(Actions act)
    {
        AnimationCrossFadeQueued(System.Enum.GetName(typeof(Actions), act));
    }
    public void AnimationCrossFadeQueued(string animationValue)
    {
        if (m_GameObjectQuote && m_GameObjectQuote.CharacterMesh && m_GameObjectQuote.CharacterMesh.animation)
        {
            if (m_GameObjectQuote.CharacterMesh.animation[animationValue])
            {
                // Starts a queued copy at once with a 0.3 second blend.
                m_GameObjectQuote.CharacterMesh.animation.CrossFadeQueued(animationValue, 0.3f, QueueMode.PlayNow);
            }
            else if (IsChangerEquipment && m_CharacterEquipment)
            {
                m_CharacterEquipment.AddAnimation(animationValue);
            }
        }
        else
        {
            Debug.LogWarning("*****AnimationPlayQueued*******");
        }
    }


    public void AnimationStop(Actions act)
    {
        // motionless, nul and end are control signals to the skill methods and are not stopped as
        // clips.
        if (act != Actions.motionless && act != Actions.nul && act != Actions.end)
        {
            AnimationStop(System.Enum.GetName(typeof(Actions), act));
        }
    }

    public void AnimationStop(string animationValue)
    {
        if (m_GameObjectQuote && m_GameObjectQuote.CharacterMesh && m_GameObjectQuote.CharacterMesh.animation)
        {
            if (m_GameObjectQuote.CharacterMesh.animation[animationValue])
            {
                m_GameObjectQuote.CharacterMesh.animation.Stop(animationValue);
            }
            else if (IsChangerEquipment && m_CharacterEquipment)
            {
                m_CharacterEquipment.AddAnimation(animationValue);
            }
        }
        else
        {
            Debug.LogWarning("*****AnimationPlayQueued*******");
        }
    }

    //-------技能动画播放函数------------------
    public void SkillAnimationPlay(string animationValue)
    {        
        //先要判断人物是否站立然后配上站立动作
        if (m_GameObjectQuote && m_GameObjectQuote.CharacterMesh && m_GameObjectQuote.CharacterMesh.animation && m_GameObjectQuote.CharacterMesh.animation[animationValue])
        {

            // When a "_lower" counterpart exists, the upper clip uses StopSameLayer, so clips on
            // other layers keep running. The leg clip cross-fades in only when the character is
            // idle, not a robot and grounded; otherwise the movement clip keeps driving the legs.
            if (m_GameObjectQuote.CharacterMesh.animation[animationValue + "_lower"])
            {                
                AnimationState state = m_GameObjectQuote.CharacterMesh.animation.PlayQueued(animationValue, QueueMode.PlayNow, PlayMode.StopSameLayer);

                if (m_CharacterDriving.IsIdle() && !m_RoleAttribute.IsRobot() && m_CharacterDriving.GetComponent<CharacterController>().isGrounded)
                {
                    skillPlaying_l = true;
                    m_GameObjectQuote.CharacterMesh.animation.CrossFadeQueued(animationValue + "_lower", 0.2f, QueueMode.PlayNow);
                }
            }
            else
            {
                // Without a leg clip, the skill stops everything else and counts as whole-body,
                // blocking movement clips.
                m_GameObjectQuote.CharacterMesh.animation.PlayQueued(animationValue, QueueMode.PlayNow, PlayMode.StopAll);
                skillPlaying_a = true;
            }            
        }
        else if (IsChangerEquipment && m_CharacterEquipment)
        {
            m_CharacterEquipment.AddAnimation(animationValue);
        }
        else
        {
            // Reached when the clip is missing and no equipment component can supply it.
            Debug.LogWarning("There is no CharacterEquipment component in the " + this.gameObject.ToString());
        }
    }
   

    public bool SkillPlaying_low
    {
        get
        {
            return skillPlaying_l;
        }
    }

    public bool SkillPlaying_all
    {
        get
        {
            return skillPlaying_a;
        }
    }

    /// <summary>
    /// Clearing m_LastAni makes the next Run, Jump, Roll or Drive call play its clip even if the
    /// name matches the last one.
    /// </summary>
    public void SkillStop()
    {
        skillPlaying_l = false;
        skillPlaying_a = false;
        m_LastAni = "";
    }

    public void ToGround(string ani)
    {
        // Plays a sound only if the named clip exists on the mesh. The sound component is looked
        // up on the quote's object the first time and then cached.
        if (m_GameObjectQuote.CharacterMesh.animation[ani])
        {
            if (!soundControl)
            {
                soundControl = m_GameObjectQuote.gameObject.GetComponent<CharacterSoundControl>();
            }
            if (soundControl)
            {
                soundControl.OnWalk();
            }
        }
    }
    public void LeftSound(string ani)
    {
        // Same lookup and caching as ToGround, but plays the left-step sound.
        if (m_GameObjectQuote.CharacterMesh.animation[ani])
        {
            if (!soundControl)
            {
                soundControl = m_GameObjectQuote.gameObject.GetComponent<CharacterSoundControl>();
            }
            if (soundControl)
            {
                soundControl.OnWalkLeft();
            }
        }
    }
    public void RightSound(string ani)
    {
        // Same lookup and caching as ToGround, but plays the right-step sound.
        if (m_GameObjectQuote.CharacterMesh.animation[ani])
        {
            if (!soundControl)
            {
                soundControl = m_GameObjectQuote.gameObject.GetComponent<CharacterSoundControl>();
            }
            if (soundControl)
            {
                soundControl.OnWalkRight();
            }
        }

    }
	public void Stop(Actions act)
	{
 		// nul and end are not clips, so they are ignored.
 		if(act==Actions.nul || act==Actions.end){
			return;		
		}

		string ani = System.Enum.GetName(typeof(Actions), act);
		Stop(ani);
	}

	public void Stop(string ani)
	{
		if (m_GameObjectQuote.CharacterMesh.animation[ani])
		{
            // Only looping clips are stopped; a clip with any other wrap mode is left to finish.
            if (m_GameObjectQuote.CharacterMesh.animation[ani].wrapMode == WrapMode.Loop)//循环模式时停止动画
            {
                m_GameObjectQuote.CharacterMesh.animation.Stop(ani);
            }
		}
		else if (IsChangerEquipment && m_CharacterEquipment)
		{
			m_CharacterEquipment.AddAnimation(ani);
		}
			
	}
}
