/*
 * Removes navigation obstacles: ClearObstacles destroys the game object of each NavMeshObstacle
 * found on this object or its children, reached through the instance set in Awake.
 */
using UnityEngine;
using UnityEngine.AI;
/// <summary>
/// Management NavMeshObstacle
/// </summary>
public class ObstacleManager : MonoBehaviour
{
    public static ObstacleManager instance;

    private void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// Clear up NavMeshObstacle
    /// </summary>
    public void ClearObstacles()
    {
        NavMeshObstacle[] obstacles = transform.GetComponentsInChildren<NavMeshObstacle>();
        for (int i = 0; i < obstacles.Length; i++)
        {
            GameObject.Destroy(obstacles[i].gameObject);
        }
    }
}
