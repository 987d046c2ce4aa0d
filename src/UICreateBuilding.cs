/*
 * Drives building placement from the UI. One button toggles the build panel, hiding the active
 * playButtons and later restoring them, and a selection handler picks a prefab from buildings.
 * CreateCheckBox raycasts from the mouse and spawns a sized trigger box at the hit point;
 * CreateBuilding checks its rules and spawns the chosen prefab at that same point. The shared hit
 * field means CreateCheckBox must succeed before CreateBuilding places anything useful, and isOn
 * links opening to closing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
public class UICreateBuilding : MonoBehaviour
{
    public static UICreateBuilding Instance;
    public GameObject boxTrigger;

    public GameObject currentBuilding;

    public List<GameObject> buildings;//设置列表

    RaycastHit hit;//射线击中的物体储存

    public Text XiaFangTishi_text;

    public GameObject buildingPanel;
    public GameObject buildingPanel2;
    public Image nextpage;
    public Sprite[] nextpageSprite;

    public List<GameObject> playButtons;
    public List<GameObject> Tishis;

    public Transform DaoHangMuBiao;
    public List<Transform> DaoHangMuBiaos;

    public Transform PlayerUnit;

    public bool unlockNextPage;
    bool[] isOn;

    public bool isOnCreateBuilding;
    void Awake()
    {
        Instance = this;

    }

    public void CreatBuildingButton()
    {
        if (!isOnCreateBuilding)
        {
            isOnCreateBuilding = true;
            buildingPanel.SetActive(true);
            buildingPanel2.SetActive(false);
            if (unlockNextPage)
            {
                // Index 1 of nextpageSprite goes with the first page; OnClickBtn_NextPage switches
                // to index 0 while buildingPanel2 is showing.
                nextpage.sprite = nextpageSprite[1];
                nextpage.gameObject.SetActive(true);
            }
            // isOn records which playButtons were visible before opening, so closing restores
            // exactly those; it is rebuilt on each open.
            isOn = new bool[playButtons.Count];
            for (int i = 0; i < playButtons.Count; i++)
            {
                if (playButtons[i].activeInHierarchy)
                {
                    playButtons[i].SetActive(false);
                    isOn[i] = true;
                }
            }
        }
        else
        {
            XiaFangTishi_text.text = string.Empty;
            isOnCreateBuilding = false;
            buildingPanel.SetActive(false);
            buildingPanel2.SetActive(false);
            nextpage.gameObject.SetActive(false);
            for (int i = 0; i < playButtons.Count; i++)
            {
                if (isOn[i])
                {
                    playButtons[i].SetActive(true);
                }
            }
            Tishis[0].SetActive(false);
        }
    }
    /// <summary>
    /// Repeats the toggle's close steps but does nothing when the panel is already closed, and it
    /// leaves XiaFangTishi_text unchanged.
    /// </summary>
    public void OnClickIntoSceneUICloseCreatePanel()
    {
        if (isOnCreateBuilding == true)
        {
            isOnCreateBuilding = false;
            buildingPanel.SetActive(false);
            buildingPanel2.SetActive(false);
            nextpage.gameObject.SetActive(false);
            for (int i = 0; i < playButtons.Count; i++)
            {
                if (isOn[i])
                {
                    playButtons[i].SetActive(true);
                }
            }
            Tishis[0].SetActive(false);
        }
    }
    public void CreateCheckBox()
    {
        if (currentBuilding != null)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // The hit result is kept in the field hit, which CreateBuilding later uses as the
            // placement point; without a hit nothing is placed.
            if (!Physics.Raycast(ray, out hit))
                return;
            BoxCollider Clone_BoxCollider = Instantiate(boxTrigger, hit.point, Quaternion.identity).GetComponent<BoxCollider>();
            // The box is the building's buildingSize plus 0.025 on each axis; for example, size 2
            // gives a 2.025 cube.
            float size = currentBuilding.GetComponent<BuildingStatus>().buildingSize + 0.025f;
            Clone_BoxCollider.size = new Vector3(size, size, size);

        }
    }
    public void CreateBuilding()
    {
        // Collected before anything is placed, so the uniqueness check below sees only buildings
        // already in the scene.
        BuildingStatus[] _buildingStatus = FindObjectsOfType<BuildingStatus>();
        BuildingTypeEnum buildingType = currentBuilding.GetComponent<BuildingStatus>().type;
        // Every building type other than JiDi requires a JiDi component somewhere in the scene.
        if (buildingType != BuildingTypeEnum.JiDi)//不是创建指挥中心
        {
            if (FindObjectOfType<JiDi>() == null)
            {
                UnitInfo.instance.InvokeHideXiaFangTiShi(3, "还没有建基地", "You haven't created Commond Center yet");
                return;
            }
        }
        UnitInfo.instance.InvokeHideXiaFangTiShi(3, "开始创建建筑", "Start Building");
        // JiDi, BingGongChang and ParticleLab are limited to one each: any existing BuildingStatus
        // of the same type stops the build with a message.
        if (currentBuilding.GetComponent<BuildingStatus>().type == BuildingTypeEnum.JiDi || currentBuilding.GetComponent<BuildingStatus>().type == BuildingTypeEnum.BingGongChang
        || currentBuilding.GetComponent<BuildingStatus>().type == BuildingTypeEnum.ParticleLab)
        {
            foreach (BuildingStatus item in _buildingStatus)
            {
                if (item.type == buildingType)
                {
                    UnitInfo.instance.InvokeHideXiaFangTiShi(3, "场景中只能存在一个此建筑", "You can't built more of this building");
                    return;
                }
                else
                {
                    UnitInfo.instance.InvokeHideXiaFangTiShi(3, "开始创建建筑", "Start Building");
                }
            }
        }

        var buildingCreator = currentBuilding.GetComponent<UnitCreateAndLevelUp>();
        // Create decides whether the build goes ahead; if it returns false nothing is spawned,
        // although the start message has already been shown.
        if (!buildingCreator.Create())
            return;

        // The clone goes under PlayerUnit, is tagged with the controlling player's name and the
        // current BaseIndex, and gets its own DaoHangMuBiao child, which is also added to
        // DaoHangMuBiaos.
        GameObject buildingObj = Instantiate(currentBuilding, hit.point, Quaternion.identity);
        buildingObj.GetComponent<UnitStatus>().SetPlayerName(GameManager.Instance.NameOfPlayerWhoCanControl);
        buildingObj.GetComponent<UnitStatus>().BaseAreaIndex = BaseAreaManager.instance.BaseIndex;
        buildingObj.transform.SetParent(PlayerUnit);
        Transform dao = Instantiate(DaoHangMuBiao, buildingObj.transform.position, Quaternion.identity);
        dao.SetParent(buildingObj.transform);
        DaoHangMuBiaos.Add(dao);
    }

    public void OnSetCreateBuildingButtonDown(string num)
    {
        // num arrives from the button as text, so "3" selects buildings[3]; text that is not an
        // integer makes int.Parse throw.
        int index = int.Parse(num);
        currentBuilding = buildings[index];
    }
    public void OnClickBtn_NextPage()
    {
        // Switches pages by checking which one is active and swaps the arrow sprite to match.
        if (buildingPanel.activeInHierarchy)
        {
            buildingPanel.SetActive(false);
            buildingPanel2.SetActive(true);
            nextpage.sprite = nextpageSprite[0];
        }
        else
        {
            buildingPanel.SetActive(true);
            buildingPanel2.SetActive(false);
            nextpage.sprite = nextpageSprite[1];
        }
    }
}
