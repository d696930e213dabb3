/*
 * Holds a waypoint path built from scene transforms and registers itself in a static list so other
 * code can look it up by pathID. Awake copies the transforms' world positions into forward and
 * reversed arrays and makes the forward one the active Points array, which SetThePath or AddPoint
 * can later replace. GetNextPoint walks the active points: a position within the given distance of
 * a point yields the point after it, and a position near none falls back to GetNearestNextPoint,
 * which prefers a point still ahead along the path and otherwise the closest one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class LinkedPointPathComponent : MonoBehaviour {

    /// <summary>
    /// Registry shared by all instances; Awake adds to it and OnDestroy removes from it.
    /// </summary>
    public static List<LinkedPointPathComponent> LinkedPointPaths = new List<LinkedPointPathComponent>();

    public enum PathType
    {
        PT_NoMove,
        PT_Straight,
        PT_StraightPatrol,
        PT_Patrol,
        PT_Random,
        /// <summary>
        /// Alias with the same value as PT_Straight.
        /// </summary>
        PT_Path = PT_Straight
    }
    public Transform[] m_PointTransform;
    public Vector3[] Points{get; set;}
    public Vector3[] ReversePoints {get; set;} //调过来的点
    public Vector3[] PointPoints { get; set; }//顺着的点
    public int pathID;
    public PathType m_PathType;
    /// <summary>
    /// How far a point may sit above the query position and still count in GetNearestNextPoint;
    /// points below it pass at any depth.
    /// </summary>
    public float m_HighDis = 5f;

    void Awake()
    {
        // The id check runs before adding, so the warning fires when another registered instance
        // already uses this pathID; both stay registered.
        if(!LinkedPointPaths.Contains(this))
        {
            if (GetLinkedPointPath(pathID) != null)
            {
                Debug.LogWarning("There have same LinkedPointPath id :" + pathID);
            }
            LinkedPointPaths.Add(this);
        }

        // Positions are copied once here, so moving the transforms later does not change the path.
        PointPoints = new Vector3[m_PointTransform.Length];
        ReversePoints = new Vector3[m_PointTransform.Length];
        for (int i = 0; i < m_PointTransform.Length; i++)
        {
            PointPoints[i] = m_PointTransform[i].position;
            // Example with transforms A, B, C: ReversePoints becomes C, B, A.
            ReversePoints[i] = m_PointTransform[m_PointTransform.Length - (i + 1)].position;
        }
        Points = PointPoints;
    }

    void OnDestroy()
    {
        LinkedPointPaths.Remove(this);
    }

    /// <summary>
    /// Returns null when the registry is empty or no instance has the id; with duplicate ids, the
    /// earliest registered instance wins.
    /// </summary>
    public static LinkedPointPathComponent GetLinkedPointPath(int id)
    {
        if (LinkedPointPaths != null && LinkedPointPaths.Count > 0)
        {
            return LinkedPointPaths.Find(delegate(LinkedPointPathComponent lppc) { return lppc.pathID == id; });
        }
        return null;
    }


    public Vector3 GetEndPoint()
    {
        // Assumes Points is not empty.
        return Points[Points.Length - 1];
    }

    public void SetThePath(Vector3[] path)
    {
        Points = path;
    }

    public Vector3 GetNextPoint(Vector3 cur, float dis)
    {
        // Vector3.zero works as a marker both ways: it is returned for an empty path or past the
        // last point, and a cur of zero is answered with the first point.
        if (Points.Length == 0)
        {
            return Vector3.zero;
        }
        else if (cur == Vector3.zero)
        {
            return Points[0];
        }
        // Points are checked in order and the first within dis wins. Example: dis 1 and cur 0.5
        // away from Points[2] returns Points[3].
        for (int i = 0; i < Points.Length; i++)
        {
            if (Vector3.Distance(Points[i], cur) <= dis)
            {
                if (i + 1 < Points.Length)
                {
                    return Points[i + 1];
                }
                else
                {
                    return Vector3.zero;
                }
            }
        }
        return GetNearestNextPoint(cur,dis);
        
    }

    public void AddPoint(Vector3 point)
    {
        // Builds a new array with the point appended; PointPoints and ReversePoints keep their old
        // contents.
        ArrayList aList = new ArrayList();
        aList.InsertRange(0, Points);
        aList.Add(point);
        Points = (Vector3[])aList.ToArray(typeof(Vector3));
    }

    /// <summary>
    /// Among points no more than m_HighDis above the query, returns the first whose direction from
    /// the query agrees with the path's next segment (non-negative dot product); otherwise the
    /// closest such point, or the closest of all points when none passes the height test.
    /// </summary>
    public Vector3 GetNearestNextPoint(Vector3 point, float dis)
    {
        ArrayList aList = new ArrayList();
        for (int i = 0; i < Points.Length; i++)
        {
            if (Points[i].y - point.y <= m_HighDis)
            {
                aList.Add(Points[i]);
                // The last point has no following segment, so it is never chosen here. Example:
                // query (0,0,0), Points[i] (1,0,0), Points[i+1] (2,0,0) gives dot 1, so Points[i]
                // is returned.
                if (i < Points.Length - 1 && Vector3.Dot((Points[i] - point).normalized, (Points[i + 1] - Points[i]).normalized) >= 0)
                {
                    return Points[i];
                }
            }
        }
        if (aList.Count > 0)
        {
            Vector3 returnVec = Vector3.zero;
            float dInit = float.MaxValue;
            foreach (Vector3 pos in aList)
            {
                if (Vector3.Distance(pos, point) < dInit)
                {
                    returnVec = pos;
                    dInit = Vector3.Distance(pos, point);
                }
            }
            return returnVec;
        }
        else
        {
            // Every point was too high, so height is ignored.
            Vector3 returnVec = Vector3.zero;
            float dInit = float.MaxValue;
            foreach (Vector3 pos in Points)
            {
                if (Vector3.Distance(pos, point) < dInit)
                {
                    returnVec = pos;
                    dInit = Vector3.Distance(pos, point);
                }
            }
            return returnVec;
        }
    }

   
}
