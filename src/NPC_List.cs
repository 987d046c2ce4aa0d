using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// NPC List
/// </summary>
public class NPC_List : MonoBehaviour
{
    public static NPC_List instance;
    public List<GameObject> NPCs;//NPC list
    private void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// Clear NPC
    /// </summary>
    public void ClearNPC()
    {
        // Destroy takes effect at the end of the frame, so childCount stays fixed while the loop
        // indexes children.
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject.Destroy(transform.GetChild(i).gameObject);
        }
        NPCs.Clear();
    }
}
