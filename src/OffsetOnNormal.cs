/*
 * On every enable, casts a ray straight down from the position recorded at Awake, then places this
 * object offset units along the normal of the surface it hit.
 */
using UnityEngine;

public class OffsetOnNormal : MonoBehaviour
{
    public GameObject offsetGameObject;
    public float offset = 1;
    Vector3 startPosition;

    void Awake()
    {
        // Recorded once, so each later enable casts from the same point rather than from the last
        // placed position.
        startPosition = transform.position;
    }

    void OnEnable()
    {
        RaycastHit hit;
        Physics.Raycast(startPosition, Vector3.down, out hit);
        if (offsetGameObject != null)
            transform.position = offsetGameObject.transform.position + hit.normal * offset;
        else
            transform.position = hit.point + hit.normal * offset;
    }

    void Update()
    {
    }
}
