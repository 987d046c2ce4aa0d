using UnityEngine;

/// <summary>
/// Enables the movement sound only while the parent unit is in the Move state.
/// </summary>
public class MoveSound : MonoBehaviour
{

    UnitStatus status;
    private AudioSource audioSource;
    // Use this for initialization
    void Awake()
    {
        status = GetComponentInParent<UnitStatus>();
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (status.status == UnitStatusEnum.Move)
        {
            audioSource.enabled = true;
        }
        else
        {
            audioSource.enabled = false;
        }
    }
}
