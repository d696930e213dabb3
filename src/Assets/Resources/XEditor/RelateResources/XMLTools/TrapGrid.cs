/*
 * Adds to SolidityGrid a reference to the owning TrapGridComponent, set before the base Awake
 * runs, plus a static helper that draws a grid's cell lines with Debug.DrawLine.
 */
using UnityEngine;
using SimpleAI;

/// <summary>
/// 规则网格 包含位置
/// </summary>
public class TrapGrid : SolidityGrid
{
	public TrapGridComponent m_Parent;

	public void Awake(TrapGridComponent parent, Vector3 origin, int numRows, int numCols, float cellSize, bool show )
	{
		m_Parent = parent;
		Awake (origin, numRows, numCols, cellSize, show);
	}

	/// <summary>
	/// Raises the draw gizmos event.
	/// </summary>
	/// <param name="parent">Parent.</param>
	/// <param name="origin">Origin.</param>
	/// <param name="numRows">Number rows.</param>
	/// <param name="numCols">Number cols.</param>
	/// <param name="cellSize">Cell size.</param>
	/// <param name="color">Color.</param>
	public static void DebugDraw(Transform parent, Vector3 origin, int numRows, int numCols, float cellSize, Color color)
	{	
		float length = numCols * cellSize;
		float width = numRows * cellSize;
		
		// Draws numRows+1 lines along Grid.kXAxis and numCols+1 along Grid.kZAxis; e.g. 2 rows, 3
		// columns and cell size 1 give 3 lines of length 3 and 4 lines of length 2.
		for(int r = 0; r < (numRows + 1); ++r)
		{
			Vector3 start = origin + Grid.kZAxis * r * cellSize;
			Vector3 end = start + Grid.kXAxis * length;
			
			if(parent)
			{
				// Points are built in the parent's local space and turned into world space, so the
				// lines follow the parent's position, rotation and scale.
				start = parent.transform.TransformPoint(start);
				end = parent.transform.TransformPoint(end);
			}
			
			Debug.DrawLine(start, end, color);
		}
		
		for(int c = 0; c < (numCols + 1); ++c)
		{
			Vector3 start = origin + Grid.kXAxis * c * cellSize;
			Vector3 end = start + Grid.kZAxis * width;
			
			if(parent)
			{
				start = parent.transform.TransformPoint(start);
				end = parent.transform.TransformPoint(end);
			}
			
			Debug.DrawLine(start, end, color);
		}
		
	}
}
