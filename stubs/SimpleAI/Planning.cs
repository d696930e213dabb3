// Stand-in for SimpleAI.Planning: A* search over an IPlanningWorld, giving the path as a list of nodes.
using System.Collections.Generic;
using SimpleAI.Navigation;

namespace SimpleAI.Planning
{
    public class Node
    {
        public Node(int index)
        {
            Index = index;
        }

        public int Index { get; private set; }
    }

    public static class AStarPlanner
    {
        // The nodes from start to goal, both included; null when the goal can't be reached.
        public static LinkedList<Node> Plan(IPlanningWorld world, int start, int goal)
        {
            int count = world.GetNumNodes();
            if (start < 0 || goal < 0 || start >= count || goal >= count || world.IsNodeBlocked(goal))
            {
                return null;
            }
            float[] gCost = new float[count];
            int[] parent = new int[count];
            bool[] closed = new bool[count];
            for (int i = 0; i < count; i++)
            {
                gCost[i] = float.MaxValue;
                parent[i] = -1;
            }
            int[] neighbors = new int[8];
            PriorityQueue<int, float> open = new PriorityQueue<int, float>();
            gCost[start] = 0f;
            open.Enqueue(start, world.GetHCost(start, goal));
            while (open.Count > 0)
            {
                int current = open.Dequeue();
                if (closed[current])
                {
                    continue;
                }
                if (current == goal)
                {
                    LinkedList<Node> path = new LinkedList<Node>();
                    for (int n = goal; n != -1; n = parent[n])
                    {
                        path.AddFirst(new Node(n));
                    }
                    return path;
                }
                closed[current] = true;
                int numNeighbors = world.GetNeighbors(current, ref neighbors);
                for (int i = 0; i < numNeighbors; i++)
                {
                    int next = neighbors[i];
                    if (closed[next] || world.IsNodeBlocked(next))
                    {
                        continue;
                    }
                    float g = gCost[current] + world.GetGCost(current, next);
                    if (g < gCost[next])
                    {
                        gCost[next] = g;
                        parent[next] = current;
                        open.Enqueue(next, g + world.GetHCost(next, goal));
                    }
                }
            }
            return null;
        }
    }
}
