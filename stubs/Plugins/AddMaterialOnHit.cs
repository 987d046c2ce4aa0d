// Stand-in for the effects asset-store package's AddMaterialOnHit, for running the game here.
// The package lays its material over the hit object's mesh, which is only drawn, so nothing is
// kept here.
using UnityEngine;

public class AddMaterialOnHit : MonoBehaviour
{
    public void UpdateMaterial(Transform hitTransform)
    {
    }
}
