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
        if (Effect == null)
            return;
        // Every collider on the given layers within EffectRadius gets its own copy of Effect.
        var cols = Physics.OverlapSphere(transform.position, EffectSettings.EffectRadius, (int)EffectSettings.LayerMask);
            foreach (var col in cols)
            {
                Transform colTransform = col.transform;
                Renderer renderer = colTransform.GetComponentInChildren<Renderer>();
                var prefab = Instantiate(Effect);
                // Parented to the hit object's first child renderer so the copy follows that mesh.
                prefab.transform.parent = renderer.transform;
                prefab.transform.localPosition = Vector3.zero;
                prefab.GetComponent<AddMaterialOnHit>().UpdateMaterial(col.transform);
            }
    }
    void Update()
    {
    }
}
