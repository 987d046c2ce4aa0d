/*
 * Panel for the BingYing building that opens the shared count dialog for one of three unit types.
 * OpenCreateArmyDialog stores the index string and opens the dialog capped at currentUnit.count.
 * It prices the dialog at that type's cost for the player's current level and passes CreateArmy as
 * the Yes action, which queues the choice on the building.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIBingYingPanel : UIBasePanel {

    public CreateArmyDialog CreateArmydialog;
    string armyIndex;
    public List<GameObject> ArmyList;
    public static UIBingYingPanel Instance;

    public List<Button> shiJiButton;
    public List<Button> erShiJiButton;

    void Awake()
    {
        Instance = this;
    }

    public void OpenCreateArmyDialog(string index)
    {

        armyIndex = index;
        CreateArmydialog.gameObject.SetActive(true);
        // Only "0", "1" and "2" call Init; any other index shows the dialog without resetting it.
        if (index == "0")
        {
            string prompt = ChangeLanguage.isOnClickBtn_Chinese ? "一次创建的 小麻雀 数量" : "Number of Sparrow you want to Create";
            CreateArmydialog.Init(prompt, CreateArmy, currentUnit.count, BuBing.CalculateTotalCost(GameManager.Instance.playerWhoCanControl.SpaceArmyLevel, DetailedArmyTypeEnum.SpaceArmy));
        }
        else if (index == "1")
        {
            string prompt = ChangeLanguage.isOnClickBtn_Chinese ? "一次创建的 B3-600 数量" : "Number of B3-600 you want to Create";
            CreateArmydialog.Init(prompt, CreateArmy, currentUnit.count, BuBing.CalculateTotalCost(GameManager.Instance.playerWhoCanControl.jiJiaJiQiangLevel, DetailedArmyTypeEnum.MachineGunRobot));
        }
        else if (index == "2")
        {
            string prompt = ChangeLanguage.isOnClickBtn_Chinese ? "一次创建的 P3-600 数量" : "Number of P3-600 you want to Create";
            CreateArmydialog.Init(prompt, CreateArmy, currentUnit.count, BuBing.CalculateTotalCost(GameManager.Instance.playerWhoCanControl.jiJiaPaoGuanLevel, DetailedArmyTypeEnum.WarRobot));
        }
    }


    private void CreateArmy()
    {
        // Queued entries are "index,count" strings, so type "1" with 3 units gives "1,3".
        currentUnit.GetComponent<BingYingCreateArmy>().createNumList.Add(armyIndex + "," + CreateArmydialog.armyCount.ToString());
    }
}
