/*
 * Panel for the ZhuangJiaCheJian building, offering four unit types through the shared count
 * dialog. OpenCreateArmyDialog activates the dialog and remembers the index string. For "0" to "3"
 * it calls Init with a cap of currentUnit.count, a per-unit price from
 * ZhuangJiaChe.CalculateTotalCost at the player's level for that type, and CreateArmy as the Yes
 * action.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIZhuangJiaCheJianPanel : UIBasePanel {

    public CreateArmyDialog CreateArmydialog;
    string armyIndex;
    public List<GameObject> ArmyList;
    public static UIZhuangJiaCheJianPanel Instance;

    public List<Button> shiJiButton;
    public List<Button> erShiJiButton;
    void Awake()
    {
        Instance = this;
    }

    public void OpenCreateArmyDialog(string index)
    {

        CreateArmydialog.gameObject.SetActive(true);
        
        armyIndex = index;
        // Any other index string shows the dialog with whatever prompt, cost and callback it held
        // before.
        if (index == "0") {
            string prompt = ChangeLanguage.isOnClickBtn_Chinese ? "一次创建的 先锋坦克 数量" : "Number of Vanguard you want to Create";
            CreateArmydialog.Init(prompt, CreateArmy, currentUnit.count, ZhuangJiaChe.CalculateTotalCost(GameManager.Instance.playerWhoCanControl.DoubleBarreledTankLevel,DetailedArmyTypeEnum.DoubleBarreledTank));
        }
        else if (index == "1") {
            string prompt = ChangeLanguage.isOnClickBtn_Chinese ? "一次创建的 电磁坦克 数量" : "Number of Magnetron you want to Create";
            CreateArmydialog.Init(prompt, CreateArmy, currentUnit.count,ZhuangJiaChe.CalculateTotalCost(GameManager.Instance.playerWhoCanControl.MagnetronTankLevel,DetailedArmyTypeEnum.MagnetronTank));
        }
        else if (index == "2") {
            string prompt = ChangeLanguage.isOnClickBtn_Chinese ? "一次创建的 巨炮坦克 数量" : "Number of Bigdaddy you want to Create";
            CreateArmydialog.Init(prompt, CreateArmy, currentUnit.count, ZhuangJiaChe.CalculateTotalCost(GameManager.Instance.playerWhoCanControl.WarTankLevel, DetailedArmyTypeEnum.WarTank));
        }
        else if (index == "3") {
            string prompt = ChangeLanguage.isOnClickBtn_Chinese ? "一次创建的 红旗 数量" : "Number of Scorpion you want to Create";
            CreateArmydialog.Init(prompt, CreateArmy, currentUnit.count, ZhuangJiaChe.CalculateTotalCost(GameManager.Instance.playerWhoCanControl.daoDaoCheLevel, DetailedArmyTypeEnum.MissileTank));
        }
    }
    

    private void CreateArmy()
    {
        // Queues "index,count" on ZhuangJiaCheJianCreateArmy, so picking "3" with the slider at 4
        // adds "3,4". armyCount is read when Yes fires, so the queued count reflects any slider
        // moves made before that press.
        currentUnit.GetComponent<ZhuangJiaCheJianCreateArmy>().createNumList.Add(armyIndex+","+CreateArmydialog.armyCount.ToString());
    }
}
