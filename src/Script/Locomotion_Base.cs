/*
 * Keeps the movement state a derived controller reads each frame, and runs the actions that change
 * it. A jump sets an upward vertical speed. A roll sets a direction for m_RollTime seconds. A
 * skill push takes away control and swaps in its own speed until a timer gives control back. Each
 * action runs locally first; when online it is sent to other clients as an RPC that carries the
 * sender's position or target point. Timers use Invoke, and each action cancels its pending timer
 * before starting a new one.
 */
using UnityEngine;
using static StaticData;

/// <summary>
/// 移动控制器基类: 跑动, 跳跃, 翻滚, 受击位移 (失去控制) 的共用状态与操作.
/// 子类每帧在 Update 里用这些状态移动 CharacterController.
/// </summary>
public class Locomotion_Base : MonoBehaviour
{
    public LocomotionAnimation m_LocomotionAnimation;
    public RoleAttributeBase m_RoleAttribute;
    public CharacterController m_CharacterController;
    public PlayerInPut m_PlayerInput;
    public bool m_GetInput = false;         //本地玩家才接收输入

    public float m_RunSpeed = 5f;
    public float m_BackSpeed = 4f;
    public float m_RunSpeedBase = 10f;      //翻滚速度
    public float m_Gravity = 50f;
    public float m_JumpSpeed = 20f;
    public float m_DownSpeedMax = -1f;      //着地时向下的速度, 保持贴地
    public float m_MoveDirectionYChangeAct = 6f;    //竖直速度超过此值为上升/下落, 其间为顶点
    public float m_JumpLandingAnimationTime = 0.1f;
    public float m_RollTime = 0.5f;
    public float m_MaxCorrectionMagnitude = 3f;     //远程位置偏差超过此值直接瞬移
    public bool m_SkillAniPlaying = false;  //技能动作播放中不切换跳跃动作

    protected float m_RunSpeedOld = 5f;
    /// <summary>
    /// Vertical speed: a jump sets it to m_JumpSpeed, a skill push to its height, and SetPosition
    /// zeroes it.
    /// </summary>
    protected float m_MoveDirectionY = 0f;
    protected PlayerInPut.JumpState m_JumpState = PlayerInPut.JumpState.JS_Landing;
    protected bool m_IsJumpLanding = false;
    protected bool m_Rolling = false;
    protected Vector3 m_RollDirection = Vector3.forward;
    protected PlayerInPut.DirectionInput m_DirectionInput = PlayerInPut.DirectionInput.MI_zero;
    protected PlayerInPut.DirectionInput m_DirectionInputOld = PlayerInPut.DirectionInput.MI_zero;
    protected PlayerInPut.MoveStateInput m_MoveStateInput = PlayerInPut.MoveStateInput.MSI_idle;
    protected Vector3 m_MoveDirectionInput = Vector3.zero;
    protected bool m_IsRunBack = false;
    protected Vector3 m_MoveRelativeDirection = Vector3.zero;
    protected bool m_CharacterCanControl = true;

    #region 跳跃 翻滚
    /// <summary>
    /// Unlike rolling, a jump is also refused during the landing phase; a missing controller blocks
    /// both.
    /// </summary>
    public virtual bool IsCanJump()
    {
        return m_CharacterController && m_CharacterController.isGrounded
            && !m_IsJumpLanding && !m_Rolling && m_CharacterCanControl;
    }

    public virtual bool IsCanRoll()
    {
        return m_CharacterController && m_CharacterController.isGrounded
            && !m_Rolling && m_CharacterCanControl;
    }

    public void DoJump()
    {
        StartJump();
        // Only the input-receiving character broadcasts, so a remote copy running RPC_OnDoJump
        // does not send the jump back out.
        if (m_GetInput && IsOnline())
        {
            this.RPC("RPC_OnDoJump", RPCMode.Others, transform.position);
        }
    }

    [RPC]
    private void RPC_OnDoJump(Vector3 pos)
    {
        transform.position = pos;
        StartJump();
    }

    void StartJump()
    {
        m_MoveDirectionY = m_JumpSpeed;
        m_JumpState = PlayerInPut.JumpState.JS_Up;
        if (m_LocomotionAnimation)
        {
            m_LocomotionAnimation.Jump(PlayerInPut.JumpState.JS_Up);
        }
    }

    void ResetJumpLanding()
    {
        m_IsJumpLanding = false;
    }

    public void DoRoll()
    {
        StartRoll(m_DirectionInput);
        if (m_GetInput && IsOnline())
        {
            this.RPC("RPC_OnDoRoll", RPCMode.Others, (int)m_DirectionInput, transform.position);
        }
    }

    [RPC]
    private void RPC_OnDoRoll(int directionInput, Vector3 pos)
    {
        transform.position = pos;
        StartRoll((PlayerInPut.DirectionInput)directionInput);
    }

    //按方向翻滚 m_RollTime 秒, 没有方向时向前. 方向输入的值为 x*3+y (见 PlayerInPut.GetPlayerInputDir)
    void StartRoll(PlayerInPut.DirectionInput dir)
    {
        // The value v splits into x = round(v / 3) and z = v - 3x. For v = 2, x = 1 and z = -1, so
        // the direction is (1, 0, -1) normalised. v = -2 gives (-1, 0, 1), and v = 1 gives
        // straight forward. Zero, or |v| above 4, falls back to forward.
        int v = (int)dir;
        int x = Mathf.RoundToInt(v / 3f);
        m_Rolling = true;
        m_RollDirection = (v != 0 && Mathf.Abs(v) <= 4) ? new Vector3(x, 0, v - x * 3).normalized : Vector3.forward;
        if (m_LocomotionAnimation)
        {
            m_LocomotionAnimation.Roll(dir);
        }
        // Cancelling first gives a roll started during another roll the full m_RollTime; otherwise
        // the first roll's timer would end it early.
        CancelInvoke("ResetRoll");
        Invoke("ResetRoll", m_RollTime);
    }

    void ResetRoll()
    {
        m_Rolling = false;
        m_RollDirection = Vector3.forward;
        if (m_GetInput)
        {
            OnResetStop();
        }
    }

    //本地角色翻滚结束后重新应用方向输入 (同时同步位置)
    public virtual void OnResetStop()
    {
    }
    #endregion

    #region 控制
    public bool IsCanControl()
    {
        return m_CharacterCanControl;
    }

    //失去控制期间 m_RunSpeed 是位移速度, m_RunSpeedOld 保存原来的跑动速度
    public void SetCannotControl()
    {
        // Saving only on the first loss of control stops a second push from storing the first
        // push's speed as the run speed.
        if (m_CharacterCanControl)
        {
            m_RunSpeedOld = m_RunSpeed;
        }
        m_CharacterCanControl = false;
        // Drops the previous push's restore timer, so only the new push's timer decides when
        // control returns.
        CancelInvoke("ResetCanControl");
    }

    public virtual void ResetCanControl()
    {
        m_CharacterCanControl = true;
        m_RunSpeed = m_RunSpeedOld;
        // Back speed follows the restored run speed, e.g. 5 gives 4.
        m_BackSpeed = m_RunSpeed * 0.8f;
        m_MoveRelativeDirection = Vector3.zero;
    }

    public virtual void StopControl()
    {
        m_DirectionInput = PlayerInPut.DirectionInput.MI_zero;
        m_MoveDirectionInput = Vector3.zero;
        m_IsRunBack = false;
    }

    public bool IsIdle()
    {
        return m_DirectionInput == PlayerInPut.DirectionInput.MI_zero && !m_Rolling
            && !m_IsJumpLanding && m_CharacterCanControl;
    }

    public PlayerInPut.DirectionInput GetDirection()
    {
        return m_DirectionInput;
    }

    public virtual void OnSpeedChanged(float wspd, float brspd)
    {
        // The new speed always goes into m_RunSpeedOld. During a push, m_RunSpeed keeps the push
        // speed, and ResetCanControl applies the new speed when the push ends.
        m_RunSpeedOld = wspd;
        if (m_CharacterCanControl)
        {
            m_RunSpeed = wspd;
            m_BackSpeed = m_RunSpeed * 0.8f;
        }
    }

    public virtual void OnPlayerCarrier()
    {
    }

    public virtual void SetPosition(Vector3 pos)
    {
        transform.position = pos;
        m_MoveDirectionY = 0f;
    }
    #endregion

    #region 技能位移
    /// <summary>
    /// 技能把角色沿 dir 推动 dis 米 (spd 小于等于 0 时瞬移), height 大于 0 时向上弹起. 返回 1 表示已移动
    /// </summary>
    public int MoveRelativePos(SkillPieceKind spk, Vector3 dir, float pp, float dis, float spd, float height)
    {
        // Dead or dying roles are not moved and get 0.
        if (m_RoleAttribute && (m_RoleAttribute.IsDead() || m_RoleAttribute.IsWaitDead()))
        {
            return 0;
        }
        // Flattening before normalising keeps the full distance horizontal. For example, dir (3,
        // 5, 4) with dis 2 becomes (0.6, 0, 0.8) × 2, an offset of (1.2, 0, 1.6).
        dir.y = 0f;
        Vector3 tpos = transform.position + dir.normalized * dis;
        DoMoveRelativePos((int)spk, tpos, pp, spd, height);
        if (IsOnline())
        {
            // The absolute target is sent rather than dir and dis, so a remote copy heads for the
            // same point even when its own position differs.
            this.RPC("RPC_OnCharacterMoveRelativePos", RPCMode.Others, (int)spk, tpos, pp, spd, height);
        }
        return 1;
    }

    [RPC]
    private void RPC_OnCharacterMoveRelativePos(int spk, Vector3 tpos, float pp, float spd, float height)
    {
        DoMoveRelativePos(spk, tpos, pp, spd, height);
    }

    void DoMoveRelativePos(int spk, Vector3 tpos, float pp, float spd, float height)
    {
        if (height > 0)
        {
            m_MoveDirectionY = height;
        }
        OnCharacterMoveRelativePos(spk, tpos, pp, spd);
    }

    //spd 小于等于 0 时瞬移到 tpos, 否则失去控制, 以 spd 速度移向 tpos, 到达后恢复控制
    public virtual void OnCharacterMoveRelativePos(int spk, Vector3 tpos, float pp, float spd)
    {
        if (spd <= 0)
        {
            transform.position = tpos;
            return;
        }
        SetCannotControl();
        m_RunSpeed = spd;
        // Control returns after distance / speed seconds, e.g. 6 m at speed 12 gives 0.5 s; the
        // direction is taken from the current position.
        Invoke("ResetCanControl", Vector3.Distance(tpos, transform.position) / spd);
        m_MoveRelativeDirection = (tpos - transform.position).normalized;
    }
    #endregion

    #region 看向目标 (子类实现)
    public virtual void TurnLookAtTarget(RoleAttributeBase role)
    {
    }

    public virtual void CancelLookAtTarget()
    {
    }
    #endregion

    protected static bool IsOnline()
    {
        return !ConfigSingle.stand_alone && Netbase.IsConnected();
    }
}
