/*
 * Puts the given Material on this object's Renderer once, at Start.
 */
using UnityEngine;

public class InstanceMaterial : MonoBehaviour
{
    public Material Material;

    void Start ()
    {
        GetComponent<Renderer>().material = Material;
    }

    void Update ()
    {
		
    }
}
