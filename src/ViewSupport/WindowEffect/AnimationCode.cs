/*
 * Base for window open and close animations played by code; subclasses implement both abstract
 * methods and report through InitAnimationOK.
 */
using System;
using UnityEngine;

// 代码实现的窗口开关动画，完成时回调 InitAnimationOK
public abstract class AnimationCode : MonoBehaviour
{
    public Action<bool> InitAnimationOK;

    public abstract void InitAnimation();

    public abstract void PlayAnimation(AnimationTarget.PLAY_TYPE playType);
}
