using UnityEngine;

namespace SimpleAI.Navigation
{
    /// <summary>
    /// Provides the terrain height at a position.
    /// </summary>
    public interface IHeightmap
    {
        // Getters.
        float SampleHeight(Vector3 position);
    }
}
