using UnityEngine;

/// <summary>
/// 性别
/// </summary>
public enum Gender
{
    /// <summary>
    /// UNKNOW is zero, so an unset Gender field reads as UNKNOW.
    /// </summary>
    UNKNOW,
    MALE,
    FEMALE,
}
