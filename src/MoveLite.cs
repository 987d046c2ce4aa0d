/*
 * Glides the object toward newPos, which the A and S keys set to one of two fixed points.
 */
using UnityEngine;

public class MoveLite : MonoBehaviour
{
    public Vector3 newPos;
    public float showTime;
    // Start is called before the first frame update
    void Start()
    {
        showTime = Time.time;
        newPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            newPos = new Vector3(-3, 8, 22);
        }
        if (Input.GetKeyDown(KeyCode.S))
        {
            newPos = new Vector3(60, 8, 22);
        }
        // The window restarts once a second has passed, so the lerp factor climbs from 0 to 0.3
        // each second; at 0.5 s a frame covers 15% of the remaining gap.
        if (Time.time - showTime >= 0 && Time.time - showTime <= 1)
        {
            transform.position = Vector3.Lerp(transform.position, newPos, (Time.time - showTime) * 0.3f);
        }
        else
        {
            showTime = Time.time;
        }

    }
}
