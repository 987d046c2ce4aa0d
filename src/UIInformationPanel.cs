/*
 * Shows the controlled player's profile panel and switches between it and two rank panels, each
 * button pair hiding one panel and showing the other. ChangeTitleImg maps the numeric title to a
 * rank image, a sub-rank image and a rank name, and OnClickInformationButton fills in the name and
 * the experience bar. Awake sets the static instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIInformationPanel : MonoBehaviour
{
    public static UIInformationPanel instance;
    public GameObject InformationPanel;
    public GameObject InformationButton;
    public GameObject EXPRankPanel;
    public GameObject ForceRankPanel;
    public Text playername;
    public Image EXP;
    public Image Title;
    public Image SubTitle;
    public Text TitleName;
    public Sprite[] TitleImg;
    public Sprite[] SubTitleImg;
    /// <summary>
    /// The eleven names line up with TitleImg by index: each rank covers five title values, and
    /// index 10 is reached only at title 50 or more.
    /// </summary>
    private string[] CH_TitleNames = new string[11] { "少尉", "中尉", "上尉", "少校", "中校", "上校", "准将", "少将", "中将", "上将", "元帅" };
    private string[] EN_TitleNames = new string[11] { "2LT", "1LT", "Cpt", "Maj", "Ltc", "Col", "BG", "MG", "LTG", "Gen", "GA" };
    void Awake()
    {
        instance = this;
    }
    public void ChangeTitleImg()
    {
        int title = GameManager.Instance.playerWhoCanControl.title;
        // Title 50 or above shows the top rank image and name with no sub-title.
        if (title >= 50)
        {
            Title.sprite = TitleImg[10];
            SubTitle.sprite = null;
            TitleName.text = ChangeLanguage.isOnClickBtn_Chinese ? CH_TitleNames[10] : EN_TitleNames[10];
            return;
        }
        // For example, title 12 selects TitleImg[2] and SubTitleImg[2], and the name becomes
        // EN_TitleNames[2] + "-3", giving "Cpt-3". The images change only when TitleImg has enough
        // entries, but the name is set either way.
        if (5 * TitleImg.Length > title)
        {
            Title.sprite = TitleImg[(title / 5)];
            SubTitle.sprite = SubTitleImg[title % 5];
        }
        if (ChangeLanguage.isOnClickBtn_Chinese)
        {
            TitleName.text = CH_TitleNames[title / 5] + "-" + (title % 5 + 1);
        }
        else
        {
            TitleName.text = EN_TitleNames[title / 5] + "-" + (title % 5 + 1);
        }

    }

    public void OnClickInformationButton()
    {
        InformationPanel.SetActive(true);
        playername.text = UnitInfo.instance.SaveUserName;
        if (GameManager.Instance.playerWhoCanControl.title < 50)
        {
            // Below title 50 the bar is curEXP divided by MaxExp; at 50 or more it is shown full.
            EXP.fillAmount = GameManager.Instance.playerWhoCanControl.curEXP / GameManager.Instance.playerWhoCanControl.MaxExp;
        }
        else
        {
            EXP.fillAmount = 1;
        }

    }
    public void OnClickExitButton()
    {
        InformationPanel.SetActive(false);
    }

    public void OnClickEXPRankButton()
    {
        EXPRankPanel.SetActive(true);
        InformationPanel.SetActive(false);
    }
    public void OnClickEXPRankExitButton()
    {
        EXPRankPanel.SetActive(false);
        InformationPanel.SetActive(true);
    }

    public void OnClickForceRankButton()
    {
        ForceRankPanel.SetActive(true);
        InformationPanel.SetActive(false);
    }
    public void OnClickForceRankExitButton()
    {
        ForceRankPanel.SetActive(false);
        InformationPanel.SetActive(true);
    }

}
