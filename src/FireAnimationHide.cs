/*
 * Flags the linked BulletFire as firing while this object is active, then deactivates the object
 * after a delay.
 */
using UnityEngine;

public class FireAnimationHide : MonoBehaviour {

	public BulletFire bulletFire;
	public float delayTimeToHide = 1;

	void OnEnable () {
		if(bulletFire != null)
			bulletFire.isFire = true;
		Invoke("Hide", delayTimeToHide);
	}

	void Hide () {
		if(bulletFire != null)
			bulletFire.isFire = false;
		gameObject.SetActive(false);
	}
}
