/*
 * Deactivates the object after a delay, first putting it back under the parent it had at Awake.
 */
using UnityEngine;

public class FollowParticle : MonoBehaviour {

	public float DelayTime2Hide;

	Transform PoolParent;

	void Awake () {
		PoolParent = transform.parent;
	}

	void OnEnable () {
		Invoke("Hide", DelayTime2Hide);
	}

	void Hide () {
		transform.SetParent(PoolParent);
		gameObject.SetActive(false);
	}
}
