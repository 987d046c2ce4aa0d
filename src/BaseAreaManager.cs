/*
 * Splits the player's saved base into up to five areas and moves the player between them.
 * AnalizeData cuts wholeData into per-area building and army strings, and GetAreaData counts
 * buildings and units in one area from those strings. UnlockNewArea shows as many area buttons as
 * the player's title allows. Move2BaseArea saves the home army, clears the player's units, starts
 * the area change through ChuanSongMen and reloads unit info on timers, raising OnSwitch on the
 * way. Each record is '#'-prefixed and ','-separated, with the count in field 7 and the area index
 * in field 9.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseAreaManager : MonoBehaviour
{
    public static BaseAreaManager instance;

    public const int BaseAreaTotalCount = 5;

    public int BaseIndex;
    public int UnlockAreaCount;

    /// <summary>
    /// Holds one string per area index 0-4, each a chain of '#'-prefixed records. Slots begin as
    /// null and are appended to.
    /// </summary>
    [HideInInspector]
    public string[] BaseAreaBuildingData;
    [HideInInspector]
    public string[] BaseAreaArmyData;

    public string wholeData;

    public Transform SwitchAreaBtn;

    public bool OnSwitch;

    void Awake()
    {
        instance = this;
        // Only area 0 is open until UnlockNewArea runs.
        UnlockAreaCount = 1;
        // The saved records are ','-separated and read back with '.' decimals, whatever the device's locale.
        System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;

    }

    void OnClickMove2BaseArea(int index)
    {
        // Disables the target area's button and enables every other child. It then toggles the
        // area list, which closes the list when it is open.
        SwitchAreaBtn.GetChild(0).GetChild(index).GetComponent<Button>().interactable = false;
        for (int i = 0; i < (SwitchAreaBtn.GetChild(0).childCount); i++)
        {
            if (i != index)
            {
                SwitchAreaBtn.GetChild(0).GetChild(i).GetComponent<Button>().interactable = true;
            }
        }
        OnClickSwitchAreaButton();
        UICreateBuilding.Instance.OnClickIntoSceneUICloseCreatePanel();
    }

    public void Move2BaseArea(int index)
    {
        OnClickMove2BaseArea(index);

        //防止主基地还没来得及发送数据出现，出现数据丢失
        OnSwitch = true;

        // These saves run before the loop below destroys PlayerUnit's children.
        SaveMainArmy();
        UnitInfo.instance.SaveInfo(false);
        UnitInfo.instance.StartCoroutine("SendInfo");

        UnitInfo.instance.SaveLevelinUnit();

        for (int i = 0; i < WinOrLose.instance.PlayerUnit.childCount; i++)
        {
            Destroy(WinOrLose.instance.PlayerUnit.GetChild(i).gameObject);
        }

        //切换地形区
        if (index != 0)
        {
            // Areas other than 0 go through ChangeAreaControl; a move back to area 0 plays the
            // ChuanSongMen effect instead.
            ChuanSongMen.Instance.ChangeAreaControl();
        }
        else
        {
            ChuanSongMen.Instance.PlayChuansongmen();
        }

        //清除战斗
        MatchPlayerManage._instance.ClearBattle();
        UnitInfo.instance.IsOnSend = false;

        //隐藏匹配按钮
        MatchPlayerManage._instance.UIPanle.SetActive(false);

        //显示建造按钮
        MatchPlayerManage._instance.CreatePanel.SetActive(true);
        MatchPlayerManage._instance.ShopButton.SetActive(true);

        // The adventure button is hidden only when moving to an area other than 0.
        if (index != 0)
        {
            AdventureModeManager.instance.AdventureButton.SetActive(false);
        }

        CtrlChuSheng.instance.IsCreateNPC = true;
        //获取数据
        BaseIndex = index;
        // BaseIndex is set before the timers so that invokeOpenPanel can read it. Unit info is
        // reloaded 1 s later, and only a move to area 0 schedules invokeOpenPanel, at 8.5 s.
        Invoke("invokeSetinfo", 1);

        if (index == 0)
        {
            Invoke("invokeOpenPanel", 8.5f);
        }
        
    }

    void invokeSetinfo()
    {
        UnitInfo.instance.StartCoroutine("SetInfo");
    }

    void invokeOpenPanel()
    {
        // Restores sending and the match UI. OnSwitch is cleared only if BaseIndex is still 0, so
        // a move to another area within those 8.5 s keeps it raised.
        UnitInfo.instance.IsOnSend = true;
        MatchPlayerManage._instance.MatchButton.SetActive(true);
        MatchPlayerManage._instance.UIPanle.SetActive(true);

        if (BaseIndex == 0)
        {
            OnSwitch = false;
        }
    }

    public void UnlockNewArea()
    {
        // The number of open areas is title + 1, clamped to 1..5: title 0 gives 1, title 2 gives 3
        // and title 9 gives 5.
        UnlockAreaCount = Mathf.Clamp(GameManager.Instance.playerWhoCanControl.title + 1, 1, BaseAreaTotalCount);
        for (int i = 0; i < SwitchAreaBtn.GetChild(0).childCount; i++)
        {
            // Buttons past the count are hidden. The current area's button stays visible but
            // cannot be clicked.
            SwitchAreaBtn.GetChild(0).GetChild(i).GetComponent<Button>().interactable = i < UnlockAreaCount && i != BaseIndex;
            SwitchAreaBtn.GetChild(0).GetChild(i).gameObject.SetActive(i < UnlockAreaCount);
        }
        // The switch button is shown only at home while not invaded; otherwise its state is left
        // as it was.
        if (EnemyInvation.instance.atHome && !EnemyInvation.instance.isInvaded)
        {
            SwitchAreaBtn.gameObject.SetActive(true);
        }
    }

    public void SaveMainArmy()
    {
        // Rebuilds area 0's army string from scratch. It keeps only Army-tagged objects whose
        // owner is "AA" and whose BaseAreaIndex is 0.
        BaseAreaArmyData[0] = string.Empty;
        System.Collections.Generic.List<GameObject> mainArmy = new System.Collections.Generic.List<GameObject>();
        GameObject[] taggedArmies = GameObject.FindGameObjectsWithTag("Army");
        for (int i = 0; i < taggedArmies.Length; i++)
        {
            if ((taggedArmies[i].GetComponent<ArmyStatus>().playerName == "AA") && (taggedArmies[i].GetComponent<ArmyStatus>().BaseAreaIndex == 0))
            {
                mainArmy.Add(taggedArmies[i]);
            }
        }

        int Count = mainArmy.Count;
        string[] SaveData = new string[Count];
        for (int i = 0; i < Count; i++)
        {
            Vector3 ArmyPosition = mainArmy[i].transform.localPosition;
            string ArmyName = mainArmy[i].name;
            ArmyName = ArmyName.Replace("(Clone)", string.Empty);
            if (mainArmy[i].tag == "Army")
            {
                ArmyStatus status = mainArmy[i].GetComponent<ArmyStatus>();
                // Writes ten fields in the layout that AnalizeData and GetAreaData read: name
                // without "(Clone)"; x, y, z with three decimals; currentHp; maxHp; level; count
                // (field 7); defence; area index (field 9).
                SaveData[i] = ArmyName + ',' + ArmyPosition.x.ToString("F3") + ',' + ArmyPosition.y.ToString("F3") + ',' + ArmyPosition.z.ToString("F3") + ',' + status.currentHp.ToString() + ',' + status.maxHp.ToString() + ',' + status.level.ToString() + ',' + status.count.ToString() + ',' + status.defence.ToString() + ',' + status.BaseAreaIndex.ToString();
                BaseAreaArmyData[0] += "#" + SaveData[i];
            }
        }
    }

    public void OnClickSwitchAreaButton()
    {
        // Opening the area list also hides the first child of the skill button; closing the list
        // does not bring it back.
        if (!SwitchAreaBtn.GetChild(0).gameObject.activeInHierarchy)
        {
            SwitchAreaBtn.GetChild(0).gameObject.SetActive(true);
            HighTechWeaponManager.instance.SkillBtn.GetChild(0).gameObject.SetActive(false);
        }
        else
        {
            SwitchAreaBtn.GetChild(0).gameObject.SetActive(false);
        }
    }

    public int[] GetAreaData(int index)
    {
        // Joins one area's buildings and armies and splits them on '#'. Every record begins with
        // '#', so the first piece is empty, and slots that are still null add only an empty
        // string. Those empty pieces match no name and leave the counts at 0.
        string[] AllBuildingData = (BaseAreaBuildingData[index] + BaseAreaArmyData[index]).Split('#');
        int BuildingCount = AllBuildingData.Length;

        // Slot 0 is 1 if the area has a JiDi and 0 otherwise. Slots 1-19 each sum field 7 (count)
        // for one name, in the order of the branches below; names not listed are ignored.
        int[] areaCounts = new int[20];
        //返回所有数值
        for (int i = 0; i < BuildingCount; i++)
        {
            string[] SingleBuildingData = AllBuildingData[i].Split(',');
            if (SingleBuildingData[0] == "JiDi")
            {
                areaCounts[0] = 1;
            }
            else if (SingleBuildingData[0] == "DianChang")
            {
                areaCounts[1] += int.Parse(SingleBuildingData[7]);
            }
            else if (SingleBuildingData[0] == "HuaGongChang")
            {
                areaCounts[2] += int.Parse(SingleBuildingData[7]);
            }
            else if (SingleBuildingData[0] == "BingYing")
            {
                areaCounts[3] += int.Parse(SingleBuildingData[7]);
            }
            else if (SingleBuildingData[0] == "ZhuangJiaCheJian")
            {
                areaCounts[4] += int.Parse(SingleBuildingData[7]);
            }
            else if (SingleBuildingData[0] == "ZhanJiChang")
            {
                areaCounts[5] += int.Parse(SingleBuildingData[7]);
            }
            else if (SingleBuildingData[0] == "DiBao")
            {
                areaCounts[6] += int.Parse(SingleBuildingData[7]);
            }
            else if (SingleBuildingData[0] == "FangKongTa")
            {
                areaCounts[7] += int.Parse(SingleBuildingData[7]);
            }
            else if (SingleBuildingData[0] == "BingGongChang")
            {
                areaCounts[8] += int.Parse(SingleBuildingData[7]);
            }
            else if (SingleBuildingData[0] == "ParticleLab")
            {
                areaCounts[9] += int.Parse(SingleBuildingData[7]);
            }
            else if (SingleBuildingData[0] == "SpaceArmy")
            {
                areaCounts[10] += int.Parse(SingleBuildingData[7]);
            }
            else if (SingleBuildingData[0] == "MachineGunRobot")
            {
                areaCounts[11] += int.Parse(SingleBuildingData[7]);
            }
            else if (SingleBuildingData[0] == "WarRobot")
            {
                areaCounts[12] += int.Parse(SingleBuildingData[7]);
            }
            else if (SingleBuildingData[0] == "DoubleBarreledTank")
            {
                areaCounts[13] += int.Parse(SingleBuildingData[7]);
            }
            else if (SingleBuildingData[0] == "MagnetronTank")
            {
                areaCounts[14] += int.Parse(SingleBuildingData[7]);
            }
            else if (SingleBuildingData[0] == "WarTank")
            {
                areaCounts[15] += int.Parse(SingleBuildingData[7]);
            }
            else if (SingleBuildingData[0] == "MissileTank")
            {
                areaCounts[16] += int.Parse(SingleBuildingData[7]);
            }
            else if (SingleBuildingData[0] == "Bomber")
            {
                areaCounts[17] += int.Parse(SingleBuildingData[7]);
            }
            else if (SingleBuildingData[0] == "SpaceFighter")
            {
                areaCounts[18] += int.Parse(SingleBuildingData[7]);
            }
            else if (SingleBuildingData[0] == "LaserFighter")
            {
                areaCounts[19] += int.Parse(SingleBuildingData[7]);
            }
            
        }
        

        return areaCounts;

    }

    string[] tempStrings;
    /// <summary>
    /// Rebuilds both per-area arrays from wholeData and discards their earlier contents. Piece 0,
    /// the text before the first '#', is skipped.
    /// </summary>
    public void AnalizeData()
    {
        string[] AllBuildingArmyDatas = wholeData.Split('#');
        int DataCount = AllBuildingArmyDatas.Length;

        BaseAreaBuildingData = new string[BaseAreaTotalCount];
        BaseAreaArmyData = new string[BaseAreaTotalCount];
        if (DataCount > 1)
        {
            for (int i = 1; i < DataCount; i++)
            {
                tempStrings = AllBuildingArmyDatas[i].Split(',');
                // Drops records whose name does not load from Resources. An empty area field is
                // read as area 0.
                if (Resources.Load(tempStrings[0]) == null) continue;
                if ((tempStrings.Length > 9) && tempStrings[9] != null && tempStrings[9] == string.Empty)
                {
                    tempStrings[9] = "0";
                }

                // These ten building names go to the building string of the area in field 9.
                // MechWarrior records are dropped, and any other name goes to the army string.
                // Only fields 0-9 are kept, and field 9 has to parse to 0-4 to index the arrays.
                if (tempStrings[0] == "JiDi" || tempStrings[0] == "BingYing" || tempStrings[0] == "DianChang" || tempStrings[0] == "HuaGongChang" || tempStrings[0] == "FangKongTa" || tempStrings[0] == "DiBao" || tempStrings[0] == "ZhuangJiaCheJian" || tempStrings[0] == "ZhanJiChang" || tempStrings[0] == "BingGongChang" || tempStrings[0] == "ParticleLab")
                {
                    BaseAreaBuildingData[int.Parse(tempStrings[9])] += '#' + tempStrings[0]
                    + ',' + tempStrings[1]
                    + ',' + tempStrings[2]
                    + ',' + tempStrings[3]
                    + ',' + tempStrings[4]
                    + ',' + tempStrings[5]
                    + ',' + tempStrings[6]
                    + ',' + tempStrings[7]
                    + ',' + tempStrings[8]
                    + ',' + tempStrings[9];
                }
                else if(tempStrings[0] != "MechWarrior")
                {
                    BaseAreaArmyData[int.Parse(tempStrings[9])] += '#' + tempStrings[0]
                    + ',' + tempStrings[1]
                    + ',' + tempStrings[2]
                    + ',' + tempStrings[3]
                    + ',' + tempStrings[4]
                    + ',' + tempStrings[5]
                    + ',' + tempStrings[6]
                    + ',' + tempStrings[7]
                    + ',' + tempStrings[8]
                    + ',' + tempStrings[9];
                }
            }
        }
    }
}
