/*
 * Draws a unit's health fraction and level above it each frame, and shows or hides both to match
 * the UIManager setting.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 单位头上的血条和等级，UIManager 的按钮显示或者隐藏它们
/// </summary>
public class UnitUI : MonoBehaviour
{
    public Slider hpSlider;
    public Text levelText;
    UnitStatus status;

    void Awake()
    {
        // Read once from the parent chain, so Update can read the owning unit's stats.
        status = GetComponentInParent<UnitStatus>();
    }

    void Start()
    {
        // New units follow the current setting of the button.
        ShowOrHideHpAndLevl();
    }

    void Update()
    {
        // Fill is currentHp divided by maxHp, e.g. 30 of 120 gives 0.25; a zero maxHp gives a
        // non-finite value.
        hpSlider.value = status.currentHp / status.maxHp;
        levelText.text = "LV" + status.level;
    }

    public void ShowOrHideHpAndLevl()
    {
        hpSlider.gameObject.SetActive(UIManager.Instance.isShowHpAndLevel);
        levelText.gameObject.SetActive(UIManager.Instance.isShowHpAndLevel);
    }
}
