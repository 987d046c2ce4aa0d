/*
 * Removes the object it is attached to five seconds after it wakes.
 */
using UnityEngine;

public class DestroyThis : MonoBehaviour {
	void Awake () {
		Destroy(this.gameObject, 5f);
	}


	void Start () {
		
	}
	
	
	void Update () {
		
	}
}
