using UnityEngine;
using System.Collections;

// Добавление этого скрипта к вашему гейм объекту активирует корутину (корутину можно назвать функцией, которая возвращает IEnumerator),
// которая каждые пол секунды будет проверяться, активна ли наша партикл система.

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
    public bool OnlyDeactivate;

    /// <summary>
    /// The check restarts on every enable, so pooled objects are watched again each time they are
    /// reused.
    /// </summary>
    void OnEnable() { StartCoroutine("CheckIfAlive"); }
    IEnumerator CheckIfAlive()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            // IsAlive(true) includes child systems, so the object is removed only once every child
            // has finished too.
            if (!GetComponent<ParticleSystem>().IsAlive(true))
            {
                if (OnlyDeactivate)
                { gameObject.SetActive(false); }
                else
                    Destroy(gameObject);
                // The coroutine ends after acting once.
                break;
            }
        }
    }
}
