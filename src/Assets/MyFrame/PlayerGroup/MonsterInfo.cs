using UnityEngine;

/// <summary>
/// Adds camp, prefab, kill count, position, path and brain ids to RoleInfo.
/// </summary>
public class MonsterInfo : RoleInfo
{
	public int m_Team;			// 阵营
	public string m_MonsterPrefabName;		// 怪物预设名
	public int m_KillCount;		// 杀人数量
	public Vector3 m_position;	// 坐标
	public int m_PathId;	// 巡逻路径
	public int m_BrainId;	// 大脑Id
}
