/*
 * Awake caches the Image on this object's last child as Img.
 */
using UnityEngine;
using UnityEngine.UI;
public class RankItem : MonoBehaviour
{
    [HideInInspector] public Image Img;

    private void Awake()
    {
        Img = transform.GetChild(transform.childCount - 1).GetComponent<Image>();
    }
}
