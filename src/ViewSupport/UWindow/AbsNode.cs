// 界面节点基类：GetTargetMark 区分同类界面接收的事件
public abstract class AbsNode : UWindowNode
{
    public abstract System.Enum GetTargetMark();

    /// <summary>
    /// The node's mark comes from the subclass's GetTargetMark.
    /// </summary>
    public override System.Enum GetMark()
    {
        return GetTargetMark();
    }
}
