/*
 * Returns this object's named child as a pool, through a static Instance set in Awake.
 */
using UnityEngine;

public class PoolManager : MonoBehaviour
{

    public static PoolManager Instance;
    void Awake()
    {
        Instance = this;
    }

    public GameObject GetPoolByName(string poolName)
    {
        return transform.Find(poolName).gameObject;
    }
}
