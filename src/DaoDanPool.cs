/*
 * Keeps a fixed set of inactive missile objects under this transform and reuses them. Awake fills
 * the pool and publishes the instance. SetBullet then activates the first inactive child at a
 * position, with a target.
 */
using UnityEngine;

public class DaoDanPool : MonoBehaviour
{
    public static DaoDanPool Instance;

    public int initCount = 6;

    public GameObject daoDanPrefab;

    private void Awake()
    {
        Instance = this;
        for (int i = 0; i < initCount; i++)
        {
            // The object is created as a child here, so it counts among the children that
            // SetBullet scans by index.
            GameObject newDaoDan = Instantiate(daoDanPrefab, transform);
            newDaoDan.transform.parent = transform;
            newDaoDan.SetActive(false);
        }
    }
    public void SetBullet(Vector3 position,GameObject target)
    {
        int effectIndex = -1;

        // Only the first initCount children are scanned. When all of them are active, the call
        // does nothing and no new object is made.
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
            // Target and position are set before SetActive(true), so the object is already placed
            // when it becomes active.
            transform.GetChild(effectIndex).GetComponent<EffectSettings>().Target = target;
            transform.GetChild(effectIndex).transform.position = position;
            transform.GetChild(effectIndex).gameObject.SetActive(true);
        }
    }
}
