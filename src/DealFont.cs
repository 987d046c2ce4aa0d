/*
 * Makes the button on this object act as one of a tab-like group. On click, every text tagged
 * "Text" is reset to size 60 and its starting bottom colour. Then this button's own text grows to
 * 66 with a red bottom gradient. Awake also turns on three recharge panels and hides one of them
 * again 0.1 s later.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DealFont : MonoBehaviour
{
    public Button _Button;
    public List<Text> _Texts;
    public GameObject[] GOs;
    public Text text;
    UICustomTextGradient gradient;
    Color color_start;
    // Use this for initialization
    void Awake()
    {
        UIShowRecharge.instance.Img_Recharge.gameObject.SetActive(true);
        UIShowRecharge.instance.TeHuiLiBao.gameObject.SetActive(true);
        UIShowRecharge.instance.CaiLiaoChongZhi.gameObject.SetActive(true);
        _Button = GetComponent<Button>();
        _Button.onClick.AddListener(OnClick);
        text = GetComponentInChildren<Text>();
        gradient = text.GetComponent<UICustomTextGradient>();
        // This bottom colour is read from the button's own text, yet it is used as the reset
        // colour for every tagged text.
        color_start = text.GetComponent<UICustomTextGradient>().bottomColor;
        GOs = GameObject.FindGameObjectsWithTag("Text");
        for (int i = 0; i < GOs.Length; i++)
        {
            _Texts.Add(GOs[i].GetComponent<Text>());
        }
        // Invoke calls DelayOff by name, so renaming that method silently stops the panel from
        // being hidden.
        Invoke("DelayOff", 0.1f);
    }

    private void OnClick()
    {
        for (int i = 0; i < _Texts.Count; i++)
        {
            _Texts[i].fontSize = 60;
            _Texts[i].GetComponent<UICustomTextGradient>().bottomColor = color_start;
        }
        text.fontSize = 66;
        gradient.bottomColor = new Color(1, 0, 0, 1);
    }
    void DelayOff()
    {
        UIShowRecharge.instance.CaiLiaoChongZhi.gameObject.SetActive(false);
    }
}
