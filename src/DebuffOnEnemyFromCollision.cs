/*
 * Each time the assigned EffectSettings reports a collision, finds the colliders within its
 * EffectRadius on its LayerMask around this object. Each one gets a new copy of Effect, placed
 * under the first Renderer in that collider's children. The copy's AddMaterialOnHit then receives
 * the collider's transform.
 */
using UnityEngine;

public class DebuffOnEnemyFromCollision : MonoBehaviour
{
    public EffectSettings EffectSettings;
    public GameObject Effect;

    void Start()
    {
        EffectSettings.CollisionEnter += EffectSettings_CollisionEnter;
    }
    void EffectSettings_CollisionEnter(object sender, CollisionInfo e)
    {
        // With no Effect assigned, the collision is ignored.
        if (Effect == null)
            return;
        var cols = Physics.OverlapSphere(transform.position, EffectSettings.EffectRadius, EffectSettings.LayerMask);
            foreach (var col in cols)
            {
                Transform colTransform = col.transform;
                Renderer renderer = colTransform.GetComponentInChildren<Renderer>();
                var effectCopy = Instantiate(Effect);
                effectCopy.transform.parent = renderer.transform;
                effectCopy.transform.localPosition = Vector3.zero;
                effectCopy.GetComponent<AddMaterialOnHit>().UpdateMaterial(col.transform);
            }
    }
    void Update()
    {
    }
}
