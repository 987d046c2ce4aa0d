/*
 * Awake finds its own Button; clicking it hides Node_ZhuCe and shows Node_DengLu, switching back
 * between the two nodes.
 */
using UnityEngine;
using UnityEngine.UI;

public class RegistrReturn : MonoBehaviour
{
    public GameObject Node_ZhuCe;
    public GameObject Node_DengLu;
    public Button Return_btn;

    private void Awake()
    {
        Return_btn = GetComponent<Button>();
        Return_btn.onClick.AddListener(OnClick);
    }
    private void OnClick()
    {
        Node_ZhuCe.SetActive(false);
        Node_DengLu.SetActive(true);
    }
}
