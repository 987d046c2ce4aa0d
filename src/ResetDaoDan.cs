/*
 * Hides this object and returns it to its parent's origin, either as soon as its EffectSettings
 * has no Target or one second after InvokeReset, which also clears the Target.
 */
using UnityEngine;

public class ResetDaoDan : MonoBehaviour
{
    private EffectSettings effectSettings;

    private void Awake()
    {
        effectSettings = GetComponent<EffectSettings>();
    }

    public void Update()
    {
        if (effectSettings.Target == null)
        {
            gameObject.SetActive(false);
            transform.localPosition = Vector3.zero;
        }
    }

    public void InvokeReset()
    {
        Invoke("ResetToInit", 1);
    }

    private void ResetToInit()
    {
        gameObject.SetActive(false);
        transform.localPosition = Vector3.zero;
        effectSettings.Target = null;
    }
}
