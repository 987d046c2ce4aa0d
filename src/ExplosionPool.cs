/*
 * Keeps initCount inactive explosion objects under this transform. SetParticle moves the first
 * inactive one to a position and activates it.
 */
using UnityEngine;

public class ExplosionPool : MonoBehaviour
{
    public static ExplosionPool Instance;

    public int initCount = 6;

    public GameObject explosionPrefab;

    private void Awake()
    {
        Instance = this;
        for (int i = 0; i < initCount; i++)
        {
            GameObject newExplosion = Instantiate(explosionPrefab, transform);
            newExplosion.transform.parent = transform;
            newExplosion.SetActive(false);
        }
    }
    public void SetParticle(Vector3 position)
    {
        int effectIndex = -1;

        // Only the first initCount children are checked. If all are active, the request is dropped
        // and nothing new is instantiated.
        for (int i = 0; i < initCount; i++)
        {
            if (!transform.GetChild(i).gameObject.activeInHierarchy)
            {
                effectIndex = i;
                break;
            }
        }
        if (effectIndex != -1)
        {
            transform.GetChild(effectIndex).transform.position = position;
            // The object stays a child of the pool, so it becomes reusable as soon as something
            // deactivates it.
            transform.GetChild(effectIndex).gameObject.SetActive(true);
        }
    }
}
