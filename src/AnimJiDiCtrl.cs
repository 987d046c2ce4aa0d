/*
 * Registers a click handler on this object's Button that sets its scale to 1.6 on X and Y.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimJiDiCtrl : MonoBehaviour {

    private Button CreateBtn_JiDi;
    void Start () {
        this.GetComponent<Button>().onClick.AddListener(OnClickBtnJiDi);
    }

    public void OnClickBtnJiDi()
    {
        this.GetComponent<Button>().transform.localScale = new Vector3(1.6f, 1.6f, 1f);
    }
}
