/*
 * Abstract animation hooks for movement. Subclasses must implement roll, jump and run from input
 * states, and may override the move-state hook, which does nothing by default.
 */
using UnityEngine;

/// <summary>
/// 移动动画基类: 移动控制器 (Locomotion_Base) 每帧按跑动, 跳跃, 翻滚状态调用
/// </summary>
public abstract class LocomotionAnimation : MonoBehaviour
{
    public abstract void Roll(PlayerInPut.DirectionInput dir);

    public abstract void Jump(PlayerInPut.JumpState jState);

    public abstract void Run(PlayerInPut.DirectionInput dir, float mouseX);

    public virtual void OnMoveStateInputChanged(PlayerInPut.MoveStateInput moveStateInput)
    {
    }
}
