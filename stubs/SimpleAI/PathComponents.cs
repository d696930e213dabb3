// Stand-in for SimpleAI's scene components: the path terrain grid, its obstacles, the path manager that plans
// paths on it, and the path agent that asks for paths and hands the answers to its GameObject's scripts.
using SimpleAI;
using SimpleAI.Navigation;
using SimpleAI.Planning;
using UnityEngine;

public class PathTerrainComponent : MonoBehaviour
{
    public int m_numberOfRows = 32;
    public int m_numberOfColumns = 32;
    public float m_cellSize = 1f;
    private GridPathTerrain m_PathTerrain;

    // The grid starts at this object's position.
    public GridPathTerrain PathTerrain
    {
        get
        {
            if (m_PathTerrain == null)
            {
                m_PathTerrain = new GridPathTerrain();
                m_PathTerrain.Awake(transform.position, m_numberOfRows, m_numberOfColumns, m_cellSize, false);
            }
            return m_PathTerrain;
        }
    }
}

public class ObstacleGridComponent : MonoBehaviour
{
    // Blocks the path terrain's cells under the footprint.
    public void AddFootprintComponent(IObstacleGrid footprint)
    {
        GridPathTerrain grid = GetComponent<PathTerrainComponent>().PathTerrain;
        int count;
        int[] cells = footprint.GetObstructedCells(grid, out count);
        for (int i = 0; i < count; i++)
        {
            if (grid.IsInBounds(cells[i]))
            {
                grid.SetSolidity(cells[i], true);
            }
        }
    }
}

public class PathManagerComponent : MonoBehaviour
{
    public PathTerrainComponent m_pathTerrainComponent;

    public IPathTerrain PathTerrain
    {
        get
        {
            if (m_pathTerrainComponent == null)
            {
                m_pathTerrainComponent = GetComponent<PathTerrainComponent>();
            }
            return m_pathTerrainComponent != null ? m_pathTerrainComponent.PathTerrain : null;
        }
    }

    public IPathRequestQuery Plan(IPathAgent agent, PathPlanParams planParams)
    {
        IPathTerrain terrain = PathTerrain;
        Vector3 goal = planParams.GoalPos;
        int start = terrain.GetPathNodeIndex(terrain.GetValidPathFloorPos(planParams.StartPos));
        int end = terrain.GetPathNodeIndex(terrain.GetValidPathFloorPos(goal));
        return new PathRequest(agent, planParams.StartPos, goal, AStarPlanner.Plan(terrain, start, end));
    }

    // A free point of this terrain that is also a free point of the other's: where an agent crosses over.
    public Vector3 GetALinkedPoint(PathManagerComponent other)
    {
        IPathTerrain mine = PathTerrain;
        IPathTerrain theirs = other.PathTerrain;
        if (mine == null || theirs == null)
        {
            return Vector3.zero;
        }
        for (int i = 0; i < mine.GetNumNodes(); i++)
        {
            Vector3 pos = mine.GetPathNodePos(i);
            if (!mine.IsNodeBlocked(i) && theirs.IsInBounds(pos) && !theirs.IsNodeBlocked(theirs.GetPathNodeIndex(pos)))
            {
                return pos;
            }
        }
        return Vector3.zero;
    }
}

public class PathAgentComponent : MonoBehaviour, IPathAgent
{
    public PathManagerComponent m_pathManager;
    private PathPlanParams m_ActiveRequest;
    private float m_PlanTime;

    public PathManagerComponent PathManager
    {
        get
        {
            if (m_pathManager == null)
            {
                m_pathManager = FindObjectOfType<PathManagerComponent>();
            }
            return m_pathManager;
        }
    }

    public void RequestPath(PathPlanParams planParams)
    {
        RequestPath(planParams, PathManager);
    }

    // Plans at once; the answer goes to OnPathRequestSucceeded(IPathRequestQuery) or OnPathRequestFailed() on this GameObject.
    public void RequestPath(PathPlanParams planParams, PathManagerComponent pathManager)
    {
        m_ActiveRequest = planParams;
        m_PlanTime = Time.time;
        if (pathManager != null)
        {
            m_pathManager = pathManager;
        }
        IPathRequestQuery request = m_pathManager != null && m_pathManager.PathTerrain != null ? m_pathManager.Plan(this, planParams) : null;
        if (request != null && request.HasSuccessfullyCompleted())
        {
            OnPathAgentRequestSucceeded(request);
        }
        else
        {
            OnPathAgentRequestFailed();
        }
    }

    public void CancelActiveRequest()
    {
        m_ActiveRequest = null;
    }

    void Update()
    {
        if (m_ActiveRequest != null && m_ActiveRequest.ReplanInterval < float.MaxValue && Time.time - m_PlanTime >= m_ActiveRequest.ReplanInterval)
        {
            m_ActiveRequest.StartPos = GetPathAgentFootPos();
            RequestPath(m_ActiveRequest, m_pathManager);
        }
    }

    public void OnPathAgentRequestSucceeded(IPathRequestQuery request)
    {
        SendMessage("OnPathRequestSucceeded", request, SendMessageOptions.DontRequireReceiver);
    }

    public void OnPathAgentRequestFailed()
    {
        m_ActiveRequest = null;
        SendMessage("OnPathRequestFailed", SendMessageOptions.DontRequireReceiver);
    }

    public Vector3 GetPathAgentFootPos()
    {
        return transform.position;
    }
}
