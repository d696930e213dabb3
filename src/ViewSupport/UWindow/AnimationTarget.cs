// 窗口动画的播放方式与状态
public static class AnimationTarget
{
    public enum PLAY_TARGET
    {
        NONE,
        Animation,
        Code
    }

    public enum EFFECT_STATE
    {
        OPEN,
        CLOSE
    }

    /// <summary>
    /// The argument AnimationCode.PlayAnimation takes to choose between opening and closing.
    /// </summary>
    public enum PLAY_TYPE
    {
        OPEN,
        CLOSE
    }
}
