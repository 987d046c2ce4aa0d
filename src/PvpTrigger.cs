/*
 * Fires the "Play" trigger on each active Animator on ChoosePlayerpanel or its children.
 */
using UnityEngine;

public class PvpTrigger : MonoBehaviour
{
    public GameObject ChoosePlayerpanel;
    public void OnClickTrigger()
    {
        Animator[] Anis = ChoosePlayerpanel.GetComponentsInChildren<Animator>();
        for (int i = 0; i < Anis.Length; i++)
        {
            Anis[i].SetTrigger("Play");
        }
    }
}
