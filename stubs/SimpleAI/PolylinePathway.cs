// Stand-in for SimpleAI.Steering.PolylinePathway: a path of points that an agent walks from first to last.
using UnityEngine;

namespace SimpleAI.Steering
{
    public class PolylinePathway
    {
        public PolylinePathway(int pointCount, Vector3[] points)
        {
            PointCount = pointCount;
            Points = new Vector3[pointCount];
            System.Array.Copy(points, Points, pointCount);
        }

        public int PointCount { get; private set; }
        public Vector3[] Points { get; private set; }

        // The point to head for from pos: the end of the path segment nearest to pos
        // (the first point while pos is still before the path).
        public Vector3 GetNextPoint(Vector3 pos)
        {
            if (PointCount < 2)
            {
                return Points[0];
            }
            int best = 0;
            float bestDistance = float.MaxValue;
            float bestT = 0f;
            for (int i = 0; i < PointCount - 1; i++)
            {
                Vector3 a = Points[i];
                Vector3 ab = Points[i + 1] - a;
                float lengthSq = ab.sqrMagnitude;
                float t = lengthSq > 1e-9f ? Mathf.Clamp01(Vector3.Dot(pos - a, ab) / lengthSq) : 0f;
                float distance = (a + ab * t - pos).sqrMagnitude;
                if (distance < bestDistance)
                {
                    bestDistance = distance;
                    best = i;
                    bestT = t;
                }
            }
            return best == 0 && bestT <= 0f ? Points[0] : Points[best + 1];
        }

        // The point after current, once current has been reached; the last point stays the last.
        public Vector3 GetNextPoint(Vector3 pos, Vector3 current)
        {
            int nearest = 0;
            for (int i = 1; i < PointCount; i++)
            {
                if ((Points[i] - current).sqrMagnitude < (Points[nearest] - current).sqrMagnitude)
                {
                    nearest = i;
                }
            }
            return Points[Mathf.Min(nearest + 1, PointCount - 1)];
        }
    }
}
