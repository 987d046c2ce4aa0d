/*
 * Swings local z between -Height and +Height on a cosine of elapsed time; Speed 2 gives a period
 * of about 12.6 seconds.
 */
using UnityEngine;

public class FlyDemo : MonoBehaviour {
    
    public float Speed = 1;
    public float Height = 1;
    
    private Transform t;
    private float time = 0;

    void Start () {
        t = this.transform;
    }
	
	
	void Update () {
        time += Time.deltaTime;
        var z = Mathf.Cos(time / Speed);
        t.localPosition = new Vector3(0,0, z * Height);
	}
}
