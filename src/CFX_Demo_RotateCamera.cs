/*
 * Orbits this object around rotationCenter about the world up axis at speed degrees per second
 * while the shared static rotating flag is set.
 */
using UnityEngine;

// Вращаем камеру. Скрипт прикрепить к камере.

public class CFX_Demo_RotateCamera : MonoBehaviour
{
	public Transform rotationCenter;
	public float speed = 30f;
	
	public static bool rotating = true;
	
	void Update()
	{
		if (rotating)
			transform.RotateAround(rotationCenter.position, Vector3.up, speed * Time.deltaTime);
	}
}
