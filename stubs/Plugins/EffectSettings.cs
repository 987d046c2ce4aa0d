// Stand-in for the effects asset-store package's EffectSettings, for running the game here.
// Only the members the scripts use: the collision the scripts report is passed on to
// CollisionEnter, and EffectDeactivated is raised when the effect object is deactivated.
using System;
using UnityEngine;

public class EffectSettings : MonoBehaviour
{
    public event EventHandler<CollisionInfo> CollisionEnter;
    public event EventHandler EffectDeactivated;

    public float EffectRadius;
    public LayerMask LayerMask;
    public GameObject Target;

    public void OnCollisionHandler(CollisionInfo e)
    {
        if (CollisionEnter != null)
            CollisionEnter(this, e);
    }

    void OnDisable()
    {
        if (EffectDeactivated != null)
            EffectDeactivated(this, EventArgs.Empty);
    }
}
