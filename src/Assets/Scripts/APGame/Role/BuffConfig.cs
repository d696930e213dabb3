/*
 * Maps a buff ID to a prefab through two parallel arrays, returning the first match that has a
 * prefab, otherwise null.
 */
using UnityEngine;
/// <summary>
/// 使id和prefab相互映射
/// </summary>
public class BuffConfig : MonoBehaviour
{
	public StaticData.BuffIDs[] m_BuffIDs = null;
	public GameObject[] m_BuffPrefabs = null;
	public GameObject GetBuffPrefab(StaticData.BuffIDs id)
	{
		for(int i = 0; i < m_BuffIDs.Length; ++i)
		{
			if(m_BuffIDs[i] == id)
			{
				if(i < m_BuffPrefabs.Length)
				{
					return m_BuffPrefabs[i];
				}
			}
		}
		return null;
	}
}
