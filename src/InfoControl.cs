using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Determines infomation type for InfoControl
/// </summary>
public enum InfoType
{
    //building can't repair warning information
    BuildingCannotRepair,
    //wheel barrow can't repair warning information
    WheelBarrowCannotRepair,
    //wheel barrow destroied warning information
    WheelBarrowDestroied,
    //common information
    CommonInfo,
    //building to create detail information
    CreateBuildingDetail,
    //daily quary information
    Quary,
    //selected unit detail information
    UnitDetail
}
/// <summary>
/// The InfoControl control event warning and common information dialogs
/// </summary>
public class InfoControl : MonoBehaviour
{
    public static InfoControl instance;

    /// <summary>
    /// Info panel button turn off
    /// </summary>
    public Button _button_Off;
    /// <summary>
    /// Info panel
    /// </summary>
    public GameObject Image;
    /// <summary>
    /// Info panel button turn on
    /// </summary>
    public Button _button_On;
    /// <summary>
    /// Show Information on Info panel
    /// </summary>
    public Text info;
    /// <summary>
    /// Determines what kind of information to show
    /// </summary>
    public InfoType info_type;

    private void Awake()
    {
        instance = this;
        // Replaces whatever Text was assigned in the inspector with the first Text under Image.
        info = Image.GetComponentInChildren<Text>();
    }
    void Start()
    {
        // Listeners are added in Start, so every Awake, including this one, has already run.
        _button_Off.onClick.AddListener(OnClick_Off);
        _button_On.onClick.AddListener(OnClick_On);
    }
    /// <summary>
    /// Turn off the info panel
    /// </summary>
    public void OnClick_Off()
    {

        // The off and on buttons swap, so only one of them is visible at a time.
        Image.SetActive(false);
        _button_Off.gameObject.SetActive(false);
        _button_On.gameObject.SetActive(true);


    }
    /// <summary>
    /// Turn on the info panel
    /// </summary>
    public void OnClick_On()
    {
        _button_On.gameObject.SetActive(false);
        Image.SetActive(true);
        // Panel content is refreshed from ChallengeQuary on every opening, before the off button
        // appears.
        ChallengeQuary.instance.ShowOnUI();
        _button_Off.gameObject.SetActive(true);


    }
}
