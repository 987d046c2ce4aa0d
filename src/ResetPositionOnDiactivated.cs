/*
 * Whenever the assigned EffectSettings raises EffectDeactivated, moves this object back to its
 * parent's origin.
 */
using UnityEngine;

public class ResetPositionOnDiactivated : MonoBehaviour
{
    public EffectSettings EffectSettings;

    void Start()
    {
        EffectSettings.EffectDeactivated += EffectSettings_EffectDeactivated;
    }

    void OnDestroy()
    {
        // Removing the handler keeps the event from reaching this destroyed component.
        EffectSettings.EffectDeactivated -= EffectSettings_EffectDeactivated;
    }
    void EffectSettings_EffectDeactivated(object sender, System.EventArgs e)
    {
        transform.localPosition = Vector3.zero;
    }
    
}
