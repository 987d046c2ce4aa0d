/*
 * Clicking the Button on this object copies the text of the button's first child into
 * UnitInfo.instance.PlayerName.
 */
using UnityEngine;
using UnityEngine.UI;
public class PlayerButton : MonoBehaviour
{
    public Button _Button;
    public Text _Text;
    void Awake()
    {
        _Button = this.GetComponent<Button>();
        _Button.onClick.AddListener(OnClick);
        _Text = _Button.transform.GetChild(0).GetComponent<Text>();
    }

    public void OnClick()
    {
        UnitInfo.instance.PlayerName = _Text.text;
    }
}
