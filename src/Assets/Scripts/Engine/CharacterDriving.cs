/*
 * Drives a player character from input each frame by building one velocity vector, moveDirection,
 * and passing it to CharacterController.Move. Update runs its steps in a fixed order: turn and
 * pitch with the mouse, set ground speed, time the landing, apply jump physics and gravity, time
 * the roll, then pick an animation. The steps share state through moveDirection and the rolled,
 * jumped, dead and can-control flags. Clip names go out through SendMessage, and most are sent
 * only when the state changes. Public methods let other components kill the character, make it
 * attack with an airborne recoil, or push it for a timed move that suspends control.
 */
using UnityEngine;
using System.Collections;

public class CharacterDriving : MonoBehaviour
{
    /// <summary>
    /// Parameter type for the skill and vertigo hooks; its member names mirror the clip names that
    /// are sent as plain strings through SendMessage below.
    /// </summary>
    public enum ActionState
    {
        idle = 0,
        roll_f,
        roll_b,
        roll_l,
        roll_r,
        jump_u,
        jump_l,
        jump_d,
        jump_t,
        run_f,
        run_b,
        run_r,
        run_fl,
        run_fr,
        run_l,
        run_br,
        run_bl,
        turn_r,
        turn_l,
        attack,
        injured,
        die,
        dead
    };

    /// <summary>
    /// Forward ground speed in units per second, replaced whenever the role attribute reports a new
    /// speed.
    /// </summary>
    public float runspeed = 5.0f;
    /// <summary>
    /// The inspector value is overridden in Start, which sets it to 0.8 times runspeed, for example
    /// 5 → 4.
    /// </summary>
    public float Backspeed = 4.0f;

    public float JumpStartAnimationTime = 0.1f;
    /// <summary>
    /// Seconds the landing flag stays set after touchdown, which keeps the phase at JumpLanding.
    /// </summary>
    public float JumpLandingAnimationTime = 0.1f;
    /// <summary>
    /// Seconds a roll locks out running and jumping before CharacterIsRolled clears it.
    /// </summary>
    public float RollAnimationTime = 0.5f;
    /// <summary>
    /// Subtracted from vertical speed once per frame, scaled by deltaTime.
    /// </summary>
    public float m_Gravity = 50;
    /// <summary>
    /// Upward launch speed; one third of it also separates the jump phases, so 20 gives JumpUp
    /// above about 6.67 and JumpDown below about -6.67.
    /// </summary>
    public float m_JumpingAbility = 20;
    /// <summary>
    /// Multiplies the upward kick that CharacterAttack gives while airborne.
    /// </summary>
    public float m_FireRecoil = 1;

    /// <summary>
    /// World-space velocity handed to Move every frame; its y keeps the vertical speed from frame
    /// to frame.
    /// </summary>
    private Vector3 moveDirection = Vector3.zero;
    /// <summary>
    /// Trimmed to the two most recent direction codes after each CharacterRun.
    /// </summary>
    private ArrayList MoveMentList = new ArrayList();
    private bool m_CharacterisMoveing = false;
    private bool m_CharacterIdle = true;
    private bool m_CharacterJumped = false;
    /// <summary>
    /// Holds isGrounded values, adding one only when it differs from the last, so the entries false
    /// then true mark a landing.
    /// </summary>
    private ArrayList JumpList = new ArrayList();
    private float m_moveDirectionY;
    private JumpPhase m_JumpPhase = JumpPhase.Grounded;
    private bool m_JumpLanding = false;
    private float JumpLandingTime = 0;
    private bool m_CharacterRolled = false;
    private float RollTime = 0;
    private enum CharacterRollDirection
    {
        CRD_Non = 0,
        CRD_forward,
        CRD_backward,
        CRD_left,
        CRD_right
    }
    private CharacterRollDirection m_CharacterRollDirection = CharacterRollDirection.CRD_Non;
    /// <summary>
    /// Compared with the current roll direction so each roll's clip is sent only once.
    /// </summary>
    private CharacterRollDirection m_LastCharacterRollDirection = CharacterRollDirection.CRD_Non;
    private bool m_CharacterDead = false;
    /// <summary>
    /// Cleared by the timed push in MoveRelativePos, which skips all input steps until ResetControl
    /// runs.
    /// </summary>
    private bool m_CharacterCanControl = true;

    private GameObjectQuote m_GameObjectQuote;
    private PlayerInPut m_PlayerInput;
    private CharacterController m_CharacterController;
    /// <summary>
    /// Direction whose run clip was last sent; setting it to MI_zero forces the run clip to be sent
    /// again on the next run frame.
    /// </summary>
    private PlayerInPut.DirectionInput m_LastDirectionInput = PlayerInPut.DirectionInput.MI_zero;
    /// <summary>
    /// Compared with m_JumpPhase so each jump clip is sent once per phase change.
    /// </summary>
    private JumpPhase m_LastJumpPhase = JumpPhase.Grounded;
    private enum JumpPhase
    {
        Grounded,
        JumpTop,
        JumpUp,
        JumpDown,
        JumpLanding,
    }

    void Awake()
    {

    }

    void Start()
    {
        m_GameObjectQuote = GetComponent<GameObjectQuote>();
        m_PlayerInput = GetComponent<PlayerInPut>();
        m_CharacterController = GetComponent<CharacterController>();
        Backspeed = runspeed * 0.8f;

        // 监听设置速度
        m_GameObjectQuote.m_RoleAttribute.AddSpeedChangedEvent(OnSpeedChanged);
    }

    /// <summary>
    /// Order matters: CharacterRun sets ground speed first, and CharacterIsJumped then replaces the
    /// horizontal part while airborne and applies gravity.
    /// </summary>
    void Update()
    {
        if (!m_CharacterDead && m_CharacterCanControl)
        {
            CharacterInputTurn();
            CharacterLookAt();
            CharacterRun();
            CharacterIsJumpLanding();
            CharacterIsJumped();
            CharacterIsRolled();
            CharacterInputAimation();
        }
        // Called even when the steps above are skipped, so a velocity set by MoveRelativePos keeps
        // moving the character while control is suspended.
        m_CharacterController.Move(moveDirection * Time.deltaTime);
    }

    /// <summary>
    /// Only the second speed is used; the back speed is always rederived from it.
    /// </summary>
    private void OnSpeedChanged(float wspd, float brspd)
    {
        runspeed = brspd;
        Backspeed = runspeed * 0.8f;

    }
    /// <summary>
    /// Builds ground velocity from the raw axes. It is skipped while rolling or jumping so the
    /// velocity from the roll or the air is kept.
    /// </summary>
    private void CharacterRun()
    {
        if (!m_CharacterRolled && !m_CharacterJumped && !m_CharacterDead)
        {

            if (m_PlayerInput.GetCharacterDirectionInput() == PlayerInPut.DirectionInput.MI_zero)
            {

                moveDirection.x = 0;
                moveDirection.z = 0;


                MoveMentList.Add((int)PlayerInPut.DirectionInput.MI_zero);
                m_CharacterisMoveing = false;
                CharacterIdle();
            }else{
				m_CharacterisMoveing = true;
				// The vertical speed is saved and restored so that normalizing the input does not
				// wipe out jump or fall speed.
				m_moveDirectionY = moveDirection.y;
				// Normalizing keeps diagonals at full speed. For example, axes (1, 1) become about
				// (0.707, 0, 0.707), which times runspeed 5 gives about 3.54 on each axis.
				moveDirection = new Vector3(Input.GetAxisRaw("Horizontal"), 0, Input.GetAxisRaw("Vertical")).normalized;
				moveDirection.y = m_moveDirectionY;
				moveDirection = transform.TransformDirection(moveDirection);
				// Any input with a non-negative vertical axis uses runspeed; only input that pulls
				// back, diagonals included, uses the slower Backspeed.
				if (Input.GetAxisRaw("Vertical")>=0){
					moveDirection.x *= runspeed;
					moveDirection.z *= runspeed;
					MoveMentList.Add((int)PlayerInPut.DirectionInput.MI_forward);
				}
				else{
					moveDirection.x *= Backspeed;
					moveDirection.z *= Backspeed;
					MoveMentList.Add((int)PlayerInPut.DirectionInput.MI_backward);
				}
			}


        }
        else
        {
            // Leaves moveDirection as it is, so the roll or air velocity continues, and only
            // refreshes the idle flag.
            MoveMentList.Add((int)PlayerInPut.DirectionInput.MI_zero);
            CharacterIdle();
        }

        if (MoveMentList.Count > 2)
        {
            MoveMentList.RemoveRange(0, MoveMentList.Count - 2);
        }
    }

    /// <summary>
    /// Idle only when the character is not rolling, jumping, moving or dead. CharacterInputAimation
    /// reads this flag before it plays idle or turn clips.
    /// </summary>
    private void CharacterIdle()
    {
        if (!m_CharacterRolled && !m_CharacterJumped && !m_CharacterisMoveing && !m_CharacterDead)
        {
            m_CharacterIdle = true;
        }
        else
        {
            m_CharacterIdle = false;
        }
    }

    /// <summary>
    /// Sets only the upward speed. Gravity in CharacterIsJumped then brings it down, and leaving
    /// the ground sets m_CharacterJumped.
    /// </summary>
    private void CharacterJump()
    {
        if (!m_CharacterJumped && !m_CharacterRolled && !m_CharacterDead)
        {
            moveDirection.y = m_JumpingAbility;
        }
    }

    private void CharacterIsJumpLanding()
    {
        if (m_JumpLanding)
        {
            JumpLandingTime += Time.deltaTime;
            if (JumpLandingTime > JumpLandingAnimationTime)
            {
                JumpLandingTime = 0;
                m_JumpLanding = false;
            }
        }
    }

    /// <summary>
    /// Detects landing from the change in isGrounded, then sets the jump phase and applies gravity.
    /// </summary>
    private void CharacterIsJumped()
    {
        if (JumpList.Count > 0)
        {
            if ((bool)JumpList[JumpList.Count - 1] != m_CharacterController.isGrounded)
            {
                JumpList.Add(m_CharacterController.isGrounded);
            }
        }
        else
        {
            JumpList.Add(m_CharacterController.isGrounded);
        }

        if (JumpList.Count > 2)
        {
            JumpList.RemoveRange(0, JumpList.Count - 2);
        }
        if (JumpList.Count == 2)
        {
            // A false followed by true means the character just touched down. Clearing the list
            // lets the next frame start from the current state, and returning skips this frame's
            // phase and gravity update.
            if ((bool)JumpList[0] == false && (bool)JumpList[1] == true)
            {
                m_JumpLanding = true;
                JumpList.Clear();
                return;
            }
        }

        if (m_CharacterController.isGrounded)
        {
            if (m_JumpLanding)
            {
                m_JumpPhase = JumpPhase.JumpLanding;
            }
            else
            {
                m_JumpPhase = JumpPhase.Grounded;
                m_CharacterJumped = false;
            }
            // Only leftover upward speed is reduced on the ground. A downward speed from the fall
            // is kept, so each Move still presses into the ground.
            if (moveDirection.y > 0)
            {
                moveDirection.y -= m_Gravity * Time.deltaTime;
            }
        }
        else
        {
            m_CharacterJumped = true;
            // In the air, horizontal control comes straight from the axes at half runspeed, while
            // the vertical speed carries over.
            moveDirection = new Vector3(Input.GetAxisRaw("Horizontal"), moveDirection.y, Input.GetAxisRaw("Vertical"));
            moveDirection = transform.TransformDirection(moveDirection);
            moveDirection.x *= runspeed / 2.0f;
            moveDirection.z *= runspeed / 2.0f;
            if (moveDirection.y > m_JumpingAbility / 3.0f)
            {
                m_JumpPhase = JumpPhase.JumpUp;
            }
            else if (moveDirection.y < -m_JumpingAbility / 3.0f)
            {
                m_JumpPhase = JumpPhase.JumpDown;
            }
            else
            {
                m_JumpPhase = JumpPhase.JumpTop;
            }
            // Example with gravity 50 at 60 frames per second: about 0.83 is removed each frame,
            // so a launch speed of 20 falls below 6.67 after roughly 16 frames.
            moveDirection.y -= m_Gravity * Time.deltaTime;
        }

    }

    /// <summary>
    /// Starts a roll by setting one local axis to three times runspeed, for example 5 → 15, and
    /// then converting the vector to world space. Diagonal inputs fall to the default case, which
    /// sets the flag but changes neither the velocity nor the roll direction.
    /// </summary>
    private void CharacterRoll()
    {
        if (!m_CharacterJumped && !m_CharacterRolled && !m_CharacterDead)
        {
            m_CharacterRolled = true;
            switch (m_PlayerInput.GetCharacterDirectionInput())
            {
                case PlayerInPut.DirectionInput.MI_forward:
                    moveDirection.z = runspeed * 3.0f;
                    moveDirection = transform.TransformDirection(moveDirection);
                    m_CharacterRollDirection = CharacterRollDirection.CRD_forward;
                    break;
                case PlayerInPut.DirectionInput.MI_backward:
                    moveDirection.z = -runspeed * 3.0f;
                    moveDirection = transform.TransformDirection(moveDirection);
                    m_CharacterRollDirection = CharacterRollDirection.CRD_backward;
                    break;
                case PlayerInPut.DirectionInput.MI_left:
                    moveDirection.x = -runspeed * 3.0f;
                    moveDirection = transform.TransformDirection(moveDirection);
                    m_CharacterRollDirection = CharacterRollDirection.CRD_left;
                    break;
                case PlayerInPut.DirectionInput.MI_right:
                    moveDirection.x = runspeed * 3.0f;
                    moveDirection = transform.TransformDirection(moveDirection);
                    m_CharacterRollDirection = CharacterRollDirection.CRD_right;
                    break;
                default:
                    break;
            }
        }

    }

    /// <summary>
    /// Ends the roll after RollAnimationTime. Resetting the last roll direction lets the next roll
    /// send its clip again.
    /// </summary>
    private void CharacterIsRolled()
    {
        if (m_CharacterRolled)
        {
            RollTime += Time.deltaTime;
            if (RollTime > RollAnimationTime)
            {
                RollTime = 0;
                m_CharacterRolled = false;
                m_LastCharacterRollDirection = CharacterRollDirection.CRD_Non;
            }
        }
    }

    /// <summary>
    /// Passing false clears the flag without sending any clip; passing true also stops Update from
    /// running the input steps.
    /// </summary>
    public void CharacterDead(bool a)
    {
        m_CharacterDead = a;
        if (m_CharacterDead)
        {
            SendMessage("AnimationCrossFade", "die");
        }
    }

    public void CharacterHit()
    {
        if (!m_CharacterDead)
        {
            SendMessage("AnimationCrossFade", "attack");
        }
    }

    /// <summary>
    /// While airborne, firing sets the vertical speed rather than adding to it. With ability 20 and
    /// recoil 1, JumpUp gives 10 and JumpTop or JumpDown gives 20. On the ground or while landing,
    /// the speed is unchanged.
    /// </summary>
    public void CharacterAttack()
    {
        if (!m_CharacterDead)
        {
            switch (m_JumpPhase)
            {
                case JumpPhase.JumpUp:
                    moveDirection.y = m_JumpingAbility / 2.0f * m_FireRecoil;
                    break;
                case JumpPhase.JumpTop:
                    moveDirection.y = m_JumpingAbility * m_FireRecoil;
                    break;
                case JumpPhase.JumpDown:
                    moveDirection.y = m_JumpingAbility * m_FireRecoil;
                    break;
                default:
                    break;
            }
            SendMessage("AnimationPlayQueued", "attack");
        }
    }

    public void CharacterReadySkill(ActionState act)
    {

    }

    public void CharacterRealseSkill(ActionState act)
    {

    }

    public void CharacterVertigo(ActionState act)
    {

    }

    /// <summary>
    /// Chooses clips from the input's move state. The idle branch sends a clip every idle frame,
    /// while the roll, run and jump branches send one only when their tracked value changes.
    /// </summary>
    private void CharacterInputAimation()
    {
        switch (m_PlayerInput.m_MoveStateInput)
        {
            case PlayerInPut.MoveStateInput.MSI_idle:
                if (m_CharacterIdle)
                {
                    if (m_PlayerInput.GetMouseX() > 0)
                    {
                        SendMessage("AnimationCrossFade", "turn_r");
                    }
                    else if (m_PlayerInput.GetMouseX() < 0)
                    {
                        SendMessage("AnimationCrossFade", "turn_l");
                    }
                    else
                    {
                        SendMessage("AnimationCrossFade", "idle");
                    }
                    // Cleared so the run clip is sent again as soon as the character moves.
                    m_LastDirectionInput = PlayerInPut.DirectionInput.MI_zero;
                }
                break;
            case PlayerInPut.MoveStateInput.MSI_roll:
                // The roll is shown with the run clip for the roll's direction.
                if (m_LastCharacterRollDirection != m_CharacterRollDirection)
                {
                    switch (m_CharacterRollDirection)
                    {
                        case CharacterRollDirection.CRD_forward:
                            SendMessage("AnimationCrossFade", "run_f");
                            break;
                        case CharacterRollDirection.CRD_backward:
                            SendMessage("AnimationCrossFade", "run_b");
                            break;
                        case CharacterRollDirection.CRD_left:
                            SendMessage("AnimationCrossFade", "run_l");
                            break;
                        case CharacterRollDirection.CRD_right:
                            SendMessage("AnimationCrossFade", "run_r");
                            break;
                        default:
                            break;
                    }
                    m_LastCharacterRollDirection = m_CharacterRollDirection;
                    m_LastDirectionInput = PlayerInPut.DirectionInput.MI_zero;
                }
                break;
            case PlayerInPut.MoveStateInput.MSI_run:
                // The run clip changes only when the direction differs from the last one sent and
                // the character is neither jumping nor rolling.
                if (!m_CharacterJumped && !m_CharacterRolled && m_LastDirectionInput != m_PlayerInput.GetCharacterDirectionInput())
                {
                    switch (m_PlayerInput.GetCharacterDirectionInput())
                    {
                        case PlayerInPut.DirectionInput.MI_forward:
                            SendMessage("AnimationCrossFade", "run_f");
                            break;
                        case PlayerInPut.DirectionInput.MI_backward:
                            SendMessage("AnimationCrossFade", "run_b");
                            break;
                        case PlayerInPut.DirectionInput.MI_left:
                            SendMessage("AnimationCrossFade", "run_l");
                            break;
                        case PlayerInPut.DirectionInput.MI_right:
                            SendMessage("AnimationCrossFade", "run_r");
                            break;
                        case PlayerInPut.DirectionInput.MI_left_front:
                            SendMessage("AnimationCrossFade", "run_fl");
                            break;
                        case PlayerInPut.DirectionInput.MI_left_back:
                            SendMessage("AnimationCrossFade", "run_bl");
                            break;
                        case PlayerInPut.DirectionInput.MI_right_front:
                            SendMessage("AnimationCrossFade", "run_fr");
                            break;
                        case PlayerInPut.DirectionInput.MI_right_back:
                            SendMessage("AnimationCrossFade", "run_br");
                            break;
                        default:
                            break;
                    }
                    m_LastDirectionInput = m_PlayerInput.GetCharacterDirectionInput();
                }
                break;
            default:
                break;
        }

        if (m_LastJumpPhase != m_JumpPhase)
        {
            switch (m_JumpPhase)
            {
                case JumpPhase.JumpTop:
                    SendMessage("AnimationCrossFade", "jump_t");
                    break;
                case JumpPhase.JumpUp:
                    SendMessage("AnimationCrossFade", "jump_u");
                    break;
                case JumpPhase.JumpDown:
                    SendMessage("AnimationCrossFade", "jump_d");
                    break;
                case JumpPhase.JumpLanding:
                    // Landing uses AnimationPlay rather than a crossfade.
                    SendMessage("AnimationPlay", "jump_l");
                    break;
                default:
                    break;
            }
            m_LastJumpPhase = m_JumpPhase;
            // Forces the run clip to be sent again after any jump phase change, for example after
            // landing.
            m_LastDirectionInput = PlayerInPut.DirectionInput.MI_zero;
        }
    }

    /// <summary>
    /// Invoked by name from MoveRelativePos. It stops the horizontal push but keeps the vertical
    /// speed.
    /// </summary>
    void ResetControl() {
        moveDirection.x = 0;
        moveDirection.z = 0;
        m_CharacterCanControl = true;
    }

    /// <summary>
    /// With a positive speed, the character is pushed along dir for dis / spd seconds, for example
    /// 6 / 12 = 0.5 s, with input disabled. Calling again cancels the pending reset so the newest
    /// timing wins. With a zero or negative speed, it jumps straight to the destination. spk and pp
    /// are not read.
    /// </summary>
    public void MoveRelativePos(StaticData.SkillPieceKind spk,Vector3 dir, float pp, float dis, float spd)
    {
        if (spd > 0) {
            m_CharacterCanControl = false;
            CancelInvoke("ResetControl");
            Invoke("ResetControl", dis / spd);
        }

        Vector3 destation = transform.position + dir.normalized * dis;

        if(spd <= 0){
            transform.position = destation;
        }else{
            // This replaces the whole velocity, including y, so gravity does not act until control
            // returns.
            moveDirection = dir.normalized * spd;
        }

    }

    public void MoveRelativePos(StaticData.SkillPieceKind spk,Transform target, float pp, float spd)
    {

    }

    private void CharacterInputTurn()
    {
        if (!m_CharacterDead)
        {
            // Yaws by the mouse X value in degrees each frame, around the local Y axis.
            transform.Rotate(0, m_PlayerInput.GetMouseX(), 0);
        }
    }

    private void CharacterLookAt()
    {
        // Sets the pitch rather than adding to it. The value is negated so that positive mouse Y
        // gives a negative X angle, which in Unity tilts the look-at object upward.
        m_GameObjectQuote.LookAt.transform.localEulerAngles = new Vector3(-m_PlayerInput.GetMouseY(), 0, 0);
    }
}
