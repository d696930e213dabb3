using System.Collections.Generic;
using UnityEngine;
using SimpleAI.Planning;


namespace SimpleAI.Navigation
{
	/// <summary>
	/// Provides methods to query the pathfinding service's work.
	/// </summary>
	public interface IPathRequestQuery
	{
		// Getters.
		LinkedList<Node> GetSolutionPath();
        /// <summary>
        /// This overload of the getter above takes the terrain and returns positions instead of
        /// nodes.
        /// </summary>
        Vector3[] GetSolutionPath(IPathTerrain world);
		Vector3 GetStartPos();
		Vector3 GetGoalPos();
		IPathAgent GetPathAgent();

		bool HasCompleted();
		bool HasSuccessfullyCompleted();
		bool HasFailed();
	}

	/// <summary>
	/// An interface for any class that is an agent that has an explicit path-to-follow.
	/// </summary>
	public interface IPathAgent
	{
		void OnPathAgentRequestSucceeded(IPathRequestQuery request);
		void OnPathAgentRequestFailed();
		Vector3 GetPathAgentFootPos();
	}

    /// <summary>
    /// Describes the graph of nodes that path planning searches.
    /// </summary>
    public interface IPlanningWorld
    {
        /// <summary>
        /// neighbors is passed by ref, so an implementation may replace the array. Callers should
        /// use the array as it stands after the call.
        /// </summary>
        int GetNeighbors(int index, ref int[] neighbors);
        int GetNumNodes();
        float GetHCost(int startNodeIndex, int destNodeIndex);
        float GetGCost(int startNodeIndex, int destNodeIndex);
        bool IsNodeBlocked(int index);
    }

    /// <summary>
    /// Provides additional information about the world needed for 3D pathfinding.
    /// </summary>
    public interface IPathTerrain : IPlanningWorld
    {
        int GetPathNodeIndex(Vector3 pos);
        Vector3 GetPathNodePos(int index);
        /// <summary>
        /// Both are out parameters, so every implementation must assign both arrays on every return
        /// path.
        /// </summary>
        void ComputePortalsForPathSmoothing(Vector3[] roughPath, out Vector3[] aPortalLeftEndPts, out Vector3[] aPortalRightEndPts);

        bool IsInBounds(Vector3 position);
        Vector3 GetValidPathFloorPos(Vector3 position);
        float GetTerrainHeight(Vector3 position);
    }

    /// <summary>
    /// Provides additional behavior for a Target object, for pathfinding.
    /// </summary>
    public interface INavTarget
    {
        Vector3 GetNavTargetPosition();
    }
}
