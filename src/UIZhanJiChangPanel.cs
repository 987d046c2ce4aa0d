/*
 * Panel for the ZhanJiChang building that opens the shared count dialog for three KongJun types.
 * It stores the index string, caps the dialog at currentUnit.count and prices one unit with
 * KongJun.CalculateTotalCost. It passes CreateArmy as the Yes action, which queues the choice on
 * ZhanJiChangCreateArmy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIZhanJiChangPanel : UIBasePanel {

    public CreateArmyDialog CreateArmydialog;
    string armyIndex;
    public List<GameObject> ArmyList;
    public static UIZhanJiChangPanel Instance;

    public List<Button> shiJiButton;
    public List<Button> erShiJiButton;

    void Awake()
    {
        Instance = this;
    }

    public void OpenCreateArmyDialog(string index)
    {

        // The dialog is activated before Init, so an index other than "0" to "2" leaves it shown
        // without calling Init.
        CreateArmydialog.gameObject.SetActive(true);
        armyIndex = index;
        if (index== "0")
        {
            string prompt = ChangeLanguage.isOnClickBtn_Chinese ? "一次创建的 战锤 数量" : "Number of Hammer you want to Create";
            CreateArmydialog.Init(prompt, CreateArmy,currentUnit.count, KongJun.CalculateTotalCost(GameManager.Instance.playerWhoCanControl.BomberLevel,DetailedArmyTypeEnum.Bomber));
        }
        else if (index == "1")
        {
            string prompt = ChangeLanguage.isOnClickBtn_Chinese ? "一次创建的 毁灭者 数量" : "Number of Destroyer you want to Create";
            CreateArmydialog.Init(prompt, CreateArmy, currentUnit.count, KongJun.CalculateTotalCost(GameManager.Instance.playerWhoCanControl.zhanDouJiZiDan, DetailedArmyTypeEnum.SpaceFighter));
        }
        else if (index == "2")
        {
            string prompt = ChangeLanguage.isOnClickBtn_Chinese ? "一次创建的 撕裂者 数量" : "Number of Ripper you want to Create";
            CreateArmydialog.Init(prompt, CreateArmy, currentUnit.count, KongJun.CalculateTotalCost(GameManager.Instance.playerWhoCanControl.zhanDouJiJiGuang, DetailedArmyTypeEnum.LaserFighter));
        }
    }
    

    private void CreateArmy()
    {
        // Entries are "index,count" strings, such as "2,5" for five units of type 2.
        currentUnit.GetComponent<ZhanJiChangCreateArmy>().createNumList.Add(armyIndex + "," + CreateArmydialog.armyCount.ToString());
    }
}
