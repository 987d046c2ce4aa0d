/*
 * Shows a count slider for training units. Init stores the per-unit cost, caps the slider at the
 * building count, starts it at that maximum and wires the Yes callback. Each slider move then
 * stores the whole-number count and tints the image green or red by whether the total cost can be
 * paid.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class CreateArmyDialog : Dialog
{

    public Image img;
    public Slider slider;
    public Text number_txt;

    Cost armyCost;

    public int armyCount;

    int armyLimit;

    public void OnValueChange(float value)
    {
        armyCount = (int)value;
        number_txt.text = armyCount.ToString();
        // The tint depends on the total for the chosen count, such as the unit cost times 4 when
        // the slider reads 4.
        if (UIShowRescources.Instance.CheckCostOnly(armyCost * armyCount))
            img.color = Color.green;
        else
            img.color = Color.red;
    }

    public void Init(string _content, UnityAction _yes, int _buildingCount, Cost _armyCost)
    {
        armyLimit = _buildingCount;
        armyCost = _armyCost;
        content.text = _content;
        //如果在指定面板时按下指定按钮
        if (Del_OnYes != null)
            Yes_Btn.onClick.RemoveListener(Del_OnYes);
        //给Yes按钮添加监听
        Del_OnYes = _yes;
        Yes_Btn.onClick.AddListener(Del_OnYes);
        ///如果在指定面板时按下指定按钮
        if (Del_OnNo != null)
        {
            No_Btn.onClick.RemoveListener(Del_OnNo);
            Del_OnYes = null;
        }

        slider.maxValue = armyLimit;
        slider.value = slider.maxValue;
        armyCount = armyLimit;
        number_txt.text = armyCount.ToString();
        slider.onValueChanged.RemoveAllListeners();
        slider.onValueChanged.AddListener(OnValueChange);
    }

}
