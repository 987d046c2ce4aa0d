/*
 * Acts as a short-lived placement probe: trigger events record overlapping colliders, and 0.05
 * seconds after Start, Check builds only if none of them is tagged Building or Army, then destroys
 * the probe.
 */
using System.Collections.Generic;
using UnityEngine;

public class CheckBox : MonoBehaviour
{
    public List<Collider> others = new List<Collider>();
    bool canBuild = true;

    void Start()
    {
        Invoke("Check", 0.05f);
    }

    void OnTriggerEnter(Collider other)
    {
        others.Add(other);
    }

    void OnTriggerExit(Collider other)
    {
        others.Remove(other);
    }

    void Check()
    {
        for (int i = 0; i < others.Count; i++)
        {
            // Skips entries whose object has been destroyed since it entered, since Unity's null
            // check is true for those.
            if (others[i] != null)
            {
                if (others[i].CompareTag("Building") || others[i].CompareTag("Army"))
                {
                    canBuild = false;
                }
            }
        }
        if (canBuild)
        {
            UICreateBuilding.Instance.CreateBuilding();
        }
        Destroy(this.gameObject);
    }
}
