/// <summary>
/// 装备属性加成数值
/// </summary>
public abstract class UsedEffect:EquipEffect
{
    /// <summary>
    /// The constructor is protected, so only subclasses create instances.
    /// </summary>
    protected UsedEffect() { }
}
