// Stand-in for SimpleAI.Navigation: path requests, a grid path terrain and path smoothing (the interfaces are in src/).
using System.Collections.Generic;
using SimpleAI.Planning;
using UnityEngine;

namespace SimpleAI.Navigation
{
    public class NavTargetPos : INavTarget
    {
        private readonly Vector3 m_Position;
        private readonly IPathTerrain m_Terrain;

        public NavTargetPos(Vector3 position, IPathTerrain terrain)
        {
            m_Position = position;
            m_Terrain = terrain;
        }

        public Vector3 GetNavTargetPosition()
        {
            return m_Terrain != null ? m_Terrain.GetValidPathFloorPos(m_Position) : m_Position;
        }
    }

    public class PathPlanParams
    {
        public PathPlanParams(Vector3 startPos, INavTarget target, float replanInterval)
        {
            StartPos = startPos;
            Target = target;
            ReplanInterval = replanInterval;
        }

        public Vector3 StartPos { get; set; }
        public INavTarget Target { get; private set; }
        public float ReplanInterval { get; private set; }
        public Vector3 GoalPos { get { return Target.GetNavTargetPosition(); } }
    }

    public class PathRequest : IPathRequestQuery
    {
        private readonly IPathAgent m_Agent;
        private readonly Vector3 m_Start;
        private readonly Vector3 m_Goal;
        private readonly LinkedList<Node> m_Solution;

        public PathRequest(IPathAgent agent, Vector3 start, Vector3 goal, LinkedList<Node> solution)
        {
            m_Agent = agent;
            m_Start = start;
            m_Goal = goal;
            m_Solution = solution;
        }

        public LinkedList<Node> GetSolutionPath() { return m_Solution; }
        public Vector3 GetStartPos() { return m_Start; }
        public Vector3 GetGoalPos() { return m_Goal; }
        public IPathAgent GetPathAgent() { return m_Agent; }
        public bool HasCompleted() { return true; }
        public bool HasSuccessfullyCompleted() { return m_Solution != null; }
        public bool HasFailed() { return m_Solution == null; }

        public Vector3[] GetSolutionPath(IPathTerrain world)
        {
            Vector3[] points = new Vector3[m_Solution.Count];
            int i = 0;
            foreach (Node node in m_Solution)
            {
                points[i++] = world.GetPathNodePos(node.Index);
            }
            return points;
        }
    }

    // A flat grid: one node per cell, linked to its four side neighbours (the smoother then cuts the corners).
    public class GridPathTerrain : SolidityGrid, IPathTerrain
    {
        private static readonly int[] kRowSteps = { -1, 0, 0, 1 };
        private static readonly int[] kColSteps = { 0, -1, 1, 0 };

        public int GetNumNodes() { return NumberOfCells; }
        public bool IsNodeBlocked(int index) { return IsBlocked(index); }
        public Vector3 GetPathNodePos(int index) { return GetCellCenter(index); }
        public float GetTerrainHeight(Vector3 position) { return m_Origin.y; }
        public float GetHCost(int startNodeIndex, int destNodeIndex) { return Vector3.Distance(GetCellCenter(startNodeIndex), GetCellCenter(destNodeIndex)); }
        public float GetGCost(int startNodeIndex, int destNodeIndex) { return GetHCost(startNodeIndex, destNodeIndex); }

        public int GetPathNodeIndex(Vector3 pos)
        {
            return IsInBounds(pos) ? GetCellIndex(pos) : -1;
        }

        public int GetNeighbors(int index, ref int[] neighbors)
        {
            int row = index / m_NumberOfColumns;
            int col = index % m_NumberOfColumns;
            int count = 0;
            for (int i = 0; i < 4; i++)
            {
                int r = row + kRowSteps[i];
                int c = col + kColSteps[i];
                if (r >= 0 && c >= 0 && r < m_NumberOfRows && c < m_NumberOfColumns)
                {
                    neighbors[count++] = r * m_NumberOfColumns + c;
                }
            }
            return count;
        }

        public Vector3 GetValidPathFloorPos(Vector3 position)
        {
            float x = Mathf.Clamp(position.x, m_Origin.x, m_Origin.x + m_NumberOfColumns * m_CellSize);
            float z = Mathf.Clamp(position.z, m_Origin.z, m_Origin.z + m_NumberOfRows * m_CellSize);
            return new Vector3(x, GetTerrainHeight(position), z);
        }

        // The portal between two consecutive cells is their shared edge; left and right are as seen walking along the path.
        public void ComputePortalsForPathSmoothing(Vector3[] roughPath, out Vector3[] aPortalLeftEndPts, out Vector3[] aPortalRightEndPts)
        {
            int count = Mathf.Max(roughPath.Length - 1, 0);
            aPortalLeftEndPts = new Vector3[count];
            aPortalRightEndPts = new Vector3[count];
            for (int i = 0; i < count; i++)
            {
                Vector3 a = roughPath[i];
                Vector3 b = roughPath[i + 1];
                Vector3 mid = (a + b) * 0.5f;
                Vector3 side = new Vector3(a.z - b.z, 0f, b.x - a.x).normalized * (m_CellSize * 0.5f);
                aPortalLeftEndPts[i] = mid + side;
                aPortalRightEndPts[i] = mid - side;
            }
        }
    }

    public static class PathSmoother
    {
        // String pulling through the portals (funnel algorithm): the fewest corners from start to goal.
        public static Vector3[] Smooth(Vector3[] roughPath, Vector3 startPos, Vector3 goalPos, Vector3[] aPortalLeftEndPts, Vector3[] aPortalRightEndPts)
        {
            int count = aPortalLeftEndPts.Length + 2;
            Vector3[] lefts = new Vector3[count];
            Vector3[] rights = new Vector3[count];
            lefts[0] = rights[0] = startPos;
            lefts[count - 1] = rights[count - 1] = goalPos;
            for (int i = 0; i < aPortalLeftEndPts.Length; i++)
            {
                lefts[i + 1] = aPortalLeftEndPts[i];
                rights[i + 1] = aPortalRightEndPts[i];
            }
            List<Vector3> points = new List<Vector3>();
            Vector3 apex = startPos, left = startPos, right = startPos;
            int apexIndex = 0, leftIndex = 0, rightIndex = 0;
            points.Add(apex);
            for (int i = 1; i < count; i++)
            {
                Vector3 l = lefts[i];
                Vector3 r = rights[i];
                if (Cross(apex, right, r) >= 0f)
                {
                    if (SamePoint(apex, right) || Cross(apex, left, r) < 0f)
                    {
                        right = r;
                        rightIndex = i;
                    }
                    else
                    {
                        points.Add(left);
                        apex = right = left;
                        apexIndex = rightIndex = leftIndex;
                        i = apexIndex;
                        continue;
                    }
                }
                if (Cross(apex, left, l) <= 0f)
                {
                    if (SamePoint(apex, left) || Cross(apex, right, l) > 0f)
                    {
                        left = l;
                        leftIndex = i;
                    }
                    else
                    {
                        points.Add(right);
                        apex = left = right;
                        apexIndex = leftIndex = rightIndex;
                        i = apexIndex;
                        continue;
                    }
                }
            }
            if (!SamePoint(points[points.Count - 1], goalPos))
            {
                points.Add(goalPos);
            }
            return points.ToArray();
        }

        // Positive when c lies to the left of the line a->b, seen from above.
        private static float Cross(Vector3 a, Vector3 b, Vector3 c)
        {
            return (b.x - a.x) * (c.z - a.z) - (b.z - a.z) * (c.x - a.x);
        }

        private static bool SamePoint(Vector3 a, Vector3 b)
        {
            return (a.x - b.x) * (a.x - b.x) + (a.z - b.z) * (a.z - b.z) < 1e-6f;
        }
    }
}
