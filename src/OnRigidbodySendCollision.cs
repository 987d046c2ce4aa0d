/*
 * Finds an EffectSettings by climbing the parent chain, then forwards each physics collision of
 * this object to it as a new CollisionInfo.
 */
using UnityEngine;

public class OnRigidbodySendCollision : MonoBehaviour
{
    EffectSettings effectSettings;
    void GetEffectSettingsComponent(Transform tr)
    {
        var trParent = tr.parent;
        if (trParent!=null)
        {
            // GetComponentInChildren searches the parent and everything under it, so a sibling's
            // EffectSettings also counts. If none is found, the recursion moves up one level,
            // ending once the root has been searched.
            effectSettings = trParent.GetComponentInChildren<EffectSettings>();
            if (effectSettings == null)
                GetEffectSettingsComponent(trParent.transform);
        }
    }
    void Start()
    {
        GetEffectSettingsComponent(this.transform);
    }
    void OnCollisionEnter(Collision collision)
    {
        effectSettings.OnCollisionHandler(new CollisionInfo());
    }
}
