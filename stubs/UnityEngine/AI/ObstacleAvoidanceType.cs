// Stand-in for UnityEngine.AI.ObstacleAvoidanceType (engine; written from the game's calls).
namespace UnityEngine.AI
{
    /// <summary>
    /// The quality of an agent's obstacle avoidance.
    /// </summary>
    public enum ObstacleAvoidanceType
    {
        NoObstacleAvoidance = 0,
        LowQualityObstacleAvoidance = 1,
        MedQualityObstacleAvoidance = 2,
        GoodQualityObstacleAvoidance = 3,
        HighQualityObstacleAvoidance = 4
    }
}
