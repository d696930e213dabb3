/*
 * Waypoint data types: a point with its position and connected points, and a path holding its
 * points; the manager component has no members.
 */
using UnityEngine;
using System.Collections;

public class JL_PointPath_Point
{
    //点
    Vector3 m_Point;
    //与该点连通的点
    ArrayList m_PointAdjacent;
}

public class JL_PointPath
{
    //这条路上的所有路点
    public ArrayList m_PointPath_Points;
}

/// <summary>
/// 路点系统的主要管理组件。
/// </summary>
public class PointPathComponent : MonoBehaviour
{
}
