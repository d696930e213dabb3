/*
 * Gives a trap or obstacle a rectangular footprint of m_Size centred on its transform and answers
 * the obstacle grid's queries about it. SetTrapGridComponent stores the grid and aligns the object
 * with the grid's parent frame. Corners are worked out in that frame. GetObstructedCells scans the
 * cells under the corners' bounding box and keeps those whose centres fall inside the rotated
 * rectangle.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleAI;

/// <summary>
/// 陷阱/障碍的占地: 以物体位置为中心的矩形(物体本地的 x,z), 算出它在网格上盖住的格子
/// </summary>
public class TrapObstacleComponent : MonoBehaviour, IObstacleGrid
{
    public Vector2 m_Size = new Vector2(2.0f, 2.0f);//占地的宽(x)和长(z)

    private TrapGridComponent m_TrapGrid;//当前放置的网格

    /// <summary>
    /// 放到网格上: 朝向与网格一致, 再转 rotate 个 90 度
    /// </summary>
    public void SetTrapGridComponent(TrapGridComponent grid, int rotate)
    {
        m_TrapGrid = grid;
        Transform frame = grid.transform.parent;
        Quaternion gridRotation = frame ? frame.rotation : Quaternion.identity;
        // The grid's parent gives the base orientation. With an unrotated parent, rotate 1 yields
        // a 90° yaw and rotate 3 yields 270°.
        transform.rotation = gridRotation * Quaternion.Euler(0.0f, 90.0f * rotate, 0.0f);

        TrapAttributeComponent trap = GetComponent<TrapAttributeComponent>();
        if (trap)
        {
            trap.TrapRotate = rotate;
        }
    }

    /// <summary>
    /// 占地矩形的四个角, 在当前网格的坐标里(没有网格时为世界坐标)
    /// </summary>
    public Vector3[] GetObstructedBoundsPoint()
    {
        // Before SetTrapGridComponent has been called, the corners are in world space.
        return GetCorners(m_TrapGrid ? m_TrapGrid.transform.parent : null);
    }

    /// <summary>
    /// 格子中心落在占地矩形里的格子
    /// </summary>
    public int[] GetObstructedCells(Grid grid, out int numObstructedCells)
    {
        TrapGrid trapGrid = grid as TrapGrid;
        // Uses the same frame SetTrapGridComponent aligns to, the trap grid owner's parent. Other
        // grid types are handled in world space.
        Transform frame = (trapGrid != null && trapGrid.m_Parent) ? trapGrid.m_Parent.transform.parent : null;

        Vector3[] corners = GetCorners(frame);
        // This is the axis-aligned box around a possibly rotated rectangle. A 2×2 footprint turned
        // 45° spans about 2.83 along both x and z.
        Vector3 min = corners[0];
        Vector3 max = corners[0];
        foreach (Vector3 corner in corners)
        {
            min = Vector3.Min(min, corner);
            max = Vector3.Max(max, corner);
        }

        int columns = grid.ColumnCount;
        int first = grid.GetCellIndex(min);
        int last = grid.GetCellIndex(max);
        List<int> cells = new List<int>();
        // first and last are row-major indices, matching index = row * columns + col. With 10
        // columns, first 23 and last 45, the loops scan rows 2–4 and columns 3–5.
        for (int row = first / columns; row <= last / columns; ++row)
        {
            for (int col = first % columns; col <= last % columns; ++col)
            {
                int index = row * columns + col;
                Vector3 center = grid.GetCellCenter(index);
                // Cell centres are in the frame's space, so they are moved back to world space
                // before the footprint test.
                if (Contains(frame ? frame.TransformPoint(center) : center))
                {
                    cells.Add(index);
                }
            }
        }

        numObstructedCells = cells.Count;
        return cells.ToArray();
    }

    private Vector3[] GetCorners(Transform frame)
    {
        float halfX = m_Size.x * 0.5f;
        // m_Size.y is the footprint's depth along local z.
        float halfZ = m_Size.y * 0.5f;
        Vector3[] corners = new Vector3[]
        {
            new Vector3(-halfX, 0.0f, -halfZ),
            new Vector3(halfX, 0.0f, -halfZ),
            new Vector3(halfX, 0.0f, halfZ),
            new Vector3(-halfX, 0.0f, halfZ),
        };
        for (int i = 0; i < corners.Length; ++i)
        {
            Vector3 world = transform.TransformPoint(corners[i]);
            // Local corner to world, then into the frame when one is given.
            corners[i] = frame ? frame.InverseTransformPoint(world) : world;
        }
        return corners;
    }

    private bool Contains(Vector3 worldPoint)
    {
        Vector3 local = transform.InverseTransformPoint(worldPoint);
        // The 0.001 tolerance keeps cell centres lying exactly on an edge inside, despite float
        // error.
        return Mathf.Abs(local.x) <= m_Size.x * 0.5f + 0.001f && Mathf.Abs(local.z) <= m_Size.y * 0.5f + 0.001f;
    }
}
