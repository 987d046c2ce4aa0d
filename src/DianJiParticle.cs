/*
 * Hides a particle object at start and replays it at a given position.
 */
using UnityEngine;

public class DianJiParticle : MonoBehaviour {

    void Start () {
        this.gameObject.SetActive(false);
	}
    public void SetDianJiParticle(Vector3 targetPosition)
    {
        // Toggling off then on re-runs enable behaviour even if it is already active.
        this.gameObject.SetActive(false);
        this.gameObject.SetActive(true);
        this.transform.position = targetPosition;
    }
}
