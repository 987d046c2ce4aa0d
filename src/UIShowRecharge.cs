/*
 * Controls a recharge panel with two scroll-view tabs. Choosing a tab shows only its view, sets
 * its button to full scale and shrinks the other button to 0.8. Both views start hidden. ShopBlock
 * opens the panel on the TeHuiLiBao tab, and ESC hides the panel root. The static instance is set
 * in Awake, so the last copy awakened is the one kept.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShowRecharge : MonoBehaviour
{
    public static UIShowRecharge instance;

    public ScrollRect CaiLiaoChongZhi;
    public ScrollRect TeHuiLiBao;

    public Image Img_Recharge;

    public Button Btn_CaiLiaoChongZhi;
    public Button Btn_TeHuiLiBao;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        CaiLiaoChongZhi.gameObject.SetActive(false);
        TeHuiLiBao.gameObject.SetActive(false);
    }

    public void OnClickBtn_CaiLiaoChongZhi()
    {
        Btn_TeHuiLiBao.transform.localScale = Vector3.one * 0.8f;
        TeHuiLiBao.gameObject.SetActive(false);
        CaiLiaoChongZhi.gameObject.SetActive(true);
        Btn_CaiLiaoChongZhi.transform.localScale = Vector3.one;
    }

    public void OnClickBtn_TeHuiLiBao()
    {
        Btn_CaiLiaoChongZhi.transform.localScale = Vector3.one * 0.8f;
        CaiLiaoChongZhi.gameObject.SetActive(false);
        TeHuiLiBao.gameObject.SetActive(true);
        Btn_TeHuiLiBao.transform.localScale = Vector3.one;
    }

    public void OnClickBtn_ESC()
    {
        Img_Recharge.gameObject.SetActive(false);
    }

    public void ShopBlock()
    {
        Img_Recharge.gameObject.SetActive(true);
        TeHuiLiBao.gameObject.SetActive(true);
        CaiLiaoChongZhi.gameObject.SetActive(false);
    }
}
