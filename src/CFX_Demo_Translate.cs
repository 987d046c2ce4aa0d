/*
 * Gives the object a random start orientation, limited per axis by rotation, then moves it each
 * frame along axis in its own local space.
 */
using UnityEngine;

// Скрипт задает рандомную ротацию и двигает объект.

public class CFX_Demo_Translate : MonoBehaviour
{
	public float speed = 30f;
	public Vector3 rotation = Vector3.forward;
	public Vector3 axis = Vector3.forward;
	public bool gravity;
	
	private Vector3 dir;
	
	void Start()
	{
		dir = new Vector3(Random.Range(0f, 360f), Random.Range(0f, 360f), Random.Range(0f, 360f));
		// Scale zeroes every angle whose rotation component is zero, so the default forward keeps
		// only a random roll about z.
		dir.Scale(rotation);
		transform.localEulerAngles = dir;
	}
	
	void Update()
	{
		transform.Translate(axis*speed*Time.deltaTime, Space.Self);
	}
}
