/*
 * Builds a TrapGrid from a TrapGridComponent's origin, row and column counts, cell size and debug
 * flag, with the component as the grid's parent, and exposes it through TrapGrid.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 陷阱组
/// </summary>
public class TrapGroup
{
	private TrapGrid m_TrapGrid;
	public Dictionary<int, TrapInfo> m_TrapList = new Dictionary<int, TrapInfo>();

	public TrapGroup(int groupID, TrapObstacleComponent[] trapObstacles, TrapGridComponent gridComponent)
	{
		m_TrapGrid = new TrapGrid();
		m_TrapGrid.Awake( gridComponent, gridComponent.m_OriginPos, gridComponent.m_numberOfRows, gridComponent.m_numberOfColumns, gridComponent.m_cellSize, gridComponent.m_debugShow );

	}
	
	public TrapGrid TrapGrid
	{
		get{ return m_TrapGrid; }
	}
}
