using System;

/// <summary>
/// 保存到配置文件
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class Save2XMLAttribute : Attribute
{
}

/// <summary>
/// 恢复血和魔法
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class ResumeHPMP : Attribute
{
}
