using UnityEngine;
using Utilities;


/// <summary>
/// 数据模型
/// </summary>
public interface IDataModel<T>
{
    /// <summary>
    /// Both return T, so an implementation can hand back the cleared or new model.
    /// </summary>
    T Clear();
    T Create();
}

/// <summary>
/// 更换装备
/// </summary>
public interface IChangeEquip
{
    void ChangeEquip(int sPos, AbsPacketItem sItem, AbsPacketItem tItem);
}

/// <summary>
/// 更换装备完成的回调
/// </summary>
public interface IEquipCallBack
{
    void ChangeEquipFinish();
}
