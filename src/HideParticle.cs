using UnityEngine;

/// <summary>
/// Returns a pooled effect to its first parent after delayTimeToHide seconds and plays its sound on
/// each use.
/// </summary>
public class HideParticle : MonoBehaviour
{
    public float delayTimeToHide = 2;
    private Transform parent;

    void Awake()
    {
        parent = transform.parent;
    }

    void OnEnable()
    {
        Invoke("Hide", delayTimeToHide);
        if (GetComponent<AudioSource>() != null)
        {
            GetComponent<AudioSource>().Play();
        }

    }

    public void Hide()
    {
        // Its position is reset after it is moved back, so the next use starts from the parent's
        // origin.
        gameObject.SetActive(false);
        transform.parent = parent;
        transform.localPosition = Vector3.zero;
    }

}
