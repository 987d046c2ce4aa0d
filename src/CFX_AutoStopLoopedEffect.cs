/*
 * Counts down effectDuration seconds after each enable, then stops the particle system and its
 * children and disables any CFX_Demo_Translate on the same object.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoStopLoopedEffect : MonoBehaviour
{

    #region Variables

    private float elapsedTime;
    public float effectDuration = 2.5f;

    #endregion

    #region methods



    void OnEnable()
    {
        elapsedTime = effectDuration;
    }

    void Update()
    {
        // Once the countdown passes zero this check fails, so the stop runs only once per enable.
        if (elapsedTime > 0)
        {
            elapsedTime -= Time.deltaTime;
            if (elapsedTime <= 0)
            {
                GetComponent<ParticleSystem>().Stop(true);

                CFX_Demo_Translate handleTranslate = gameObject.GetComponent<CFX_Demo_Translate>();
                if (handleTranslate != null)
                { handleTranslate.enabled = false; }
            }
        }
    }

    #endregion
}
