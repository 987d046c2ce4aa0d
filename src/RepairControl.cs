/*
 * Rocks an object back and forth about its up axis in a one-second cycle and restores its starting
 * rotation each time it is enabled. It also holds a static helper that starts repair on every
 * BuildingRepir whose UnitStatus playerName is "AA".
 */
using UnityEngine;

public class RepairControl : MonoBehaviour
{
    float mytimer;
    Quaternion StartRotation;
    float Rota_Speed = 150;

    // Awake runs before the first OnEnable, so the authored pose is stored before it is restored.
    void Awake () {
        StartRotation = transform.rotation;
    }
    void OnEnable()
    {
        // Restarting the timer keeps each enable in step with the restored pose.
        mytimer = 0;
        transform.rotation = StartRotation;
    }
    // Update is called once per frame
    void Update()
    {
        if (gameObject.activeInHierarchy)//激活状态等于true
        {
            mytimer += Time.deltaTime;
            // The first half second turns one way at 150 degrees per second and the next half
            // turns back, so each cycle ends near the start pose before the timer wraps at 1.
            if (mytimer >= 0 && mytimer <= 0.5f)
            {
                transform.Rotate(transform.up * Rota_Speed * Time.deltaTime);
            }
            else if (mytimer > 0.5f && mytimer < 1f)
            {
                transform.Rotate(-transform.up * Rota_Speed * Time.deltaTime);
            }
            if (mytimer >= 1)
            {
                mytimer = 0;
            }
        }
    }

    public static void RepairAll()
    {
        // FindObjectsOfType returns only active objects, so inactive buildings are not started.
        BuildingRepir[] Repirs = FindObjectsOfType<BuildingRepir>();
        for (int i = 0, j = Repirs.Length; i < j; i++)
        {
            if (Repirs[i].GetComponent<UnitStatus>().playerName == "AA")
            {
                Repirs[i].isStartRepir = true;
            }
        }
    }
}
