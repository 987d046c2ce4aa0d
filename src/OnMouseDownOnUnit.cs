/*
 * Turns mouse and touch input on a unit into game commands. A quick single tap that is not over UI
 * reaches OnClick, which acts by tag: ground moves the selection or checks a building spot, own
 * armies and mechs are selected, enemy units and GuiWu objects become attack targets, and own
 * buildings merge in build mode or open their menu. A drag held over half a second on an "AA" army
 * or mech opens its menu instead. myTimer links both paths: it counts drag time, becomes -1 once
 * the menu opens, and is reset to 0 on mouse up.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class OnMouseDownOnUnit : MonoBehaviour
{
    public string AddBuildingParticleName;

    ParticlePool AddBuildingParticle;

    bool RegisterDrag = false;

    float myTimer = 0;//计时器

    void Start()
    {
        AddBuildingParticle = PoolManager.Instance.GetPoolByName(AddBuildingParticleName).GetComponent<ParticlePool>();

        // Only objects with ArmyStatus or MechStatus that are owned by "AA" may open a menu by
        // dragging.
        if (GetComponent<ArmyStatus>() != null || GetComponent<MechStatus>()!=null)//只有士兵可以拖拽和点击
            if (GetComponent<UnitStatus>().playerName == "AA")
                RegisterDrag = true;
    }

    private void OnMouseUpAsButton()
    {
        if (FingerGestures.Touches.Count > 1) return;

        // Presses held longer than 0.15 s are not taps; a press that started 0.3 s ago is ignored.
        if (Time.time - FingerGestures.Touches[0].StarTime > 0.15f) return;

        if (IsPointerOverGameObject()) return;//检测鼠标是否有UI检测，mousedown函数ui遮挡无法检测

        if (gameObject.name.Contains("RepairMech"))
        { return; }

        // A negative timer means a long press already opened the menu, so no click follows.
        if (myTimer < 0) return;

        OnClick();
    }

    bool IsPointerOverGameObject()
    {
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.pressPosition = Input.mousePosition;
        eventData.position = Input.mousePosition;

        List<RaycastResult> list = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, list);

        return list.Count > 0;
    }

    private void OnMouseUp()
    {
        myTimer = 0;
    }

    private void OnMouseDrag()
    {
        if (!RegisterDrag) return;

        // Counting stops at -1, so after the menu opens the timer stays there until mouse up.
        if (myTimer > -1)
            myTimer += Time.deltaTime;

        if (myTimer > 0.5f)
        {
            // Setting -1 lets the menu open only once per press; at 60 fps the timer passes 0.5 on
            // about the 31st frame.
            myTimer = -1;

            UISetPosition.Instance.CloseAll();

            // Armies use menu index 0 and mechs use index 10.
            if (GetComponent<MechStatus>() == null)
                UISetPosition.Instance.SetPosition(transform, 0, this.GetComponent<UnitStatus>());
            else
                UISetPosition.Instance.SetPosition(transform, 10, this.GetComponent<UnitStatus>());
        }
    }

    public void OnClick()
    {
        // While rectangle selection can run, clicks are ignored and any open menus stay open.
        if (DrawRectSelectionBox.instance.canSelect) return;

        UISetPosition.Instance.CloseAll();
        switch (tag)
        {
            case ("Ground"):
                if (UICreateBuilding.Instance == null)
                {
                    return;
                }
                if (UICreateBuilding.Instance.isOnCreateBuilding)//在Cb界面
                {
                    UICreateBuilding.Instance.CreateCheckBox();
                }
                else
                {
                    Move();
                }
                break;

            case ("Army"):
                // Units of the controlling player are selected; a unit with any other owner
                // becomes the attack target.
                if (GameManager.Instance.NameOfPlayerWhoCanControl == GetComponent<UnitStatus>().playerName)
                    SelectArmy();
                else
                    AttackThisArmy();
                break;
            case ("Mech"):
                if (GameManager.Instance.NameOfPlayerWhoCanControl == GetComponent<UnitStatus>().playerName)
                    SelectArmy();
                else
                    AttackThisArmy();

                break;
            case ("Building"):
                if (GameManager.Instance.NameOfPlayerWhoCanControl != GetComponent<UnitStatus>().playerName)
                {
                    AttackThisBuilding();
                    break;
                }
                else
                {
                    // In build mode, an own building other than JiDi pays for one more of itself
                    // through Merge, and the particle plays only on success; JiDi, or any tap
                    // outside build mode, opens the building menu.
                    if (UICreateBuilding.Instance.isOnCreateBuilding && GetComponent<BuildingStatus>().type != BuildingTypeEnum.JiDi)
                    {
                        if (GetComponent<UnitCreateAndLevelUp>().Merge())
                        {
                            AddBuildingParticle.SetParticle(transform);
                        }
                        break;
                    }
                    else
                        ShowOrHideBuildingUI();
                }
                break;
            case ("GuiWu"):
                AttackThisNPC();
                break;
            default:
                break;
        }
    }

    void AttackThisBuilding()
    {
        GameManager.Instance.SelectedAttackUnit(this.GetComponent<BuildingStatus>());
    }

    void AttackThisArmy()
    {
        GameManager.Instance.SelectedAttackUnit(this.GetComponent<UnitStatus>());
    }
    void AttackThisNPC()
    {
        GameManager.Instance.SelectedAttackUnit(this.GetComponent<UnitStatus>());
    }

    void SelectArmy()
    {
        // In single-select mode the old selection is cancelled with isRadio briefly false, then
        // the flag is restored before this unit is selected.
        if (UIManager.Instance.isRadio)
        {
            UIManager.Instance.isRadio = false;
            UIManager.Instance.OnAllArmyCancelButtonDown();
            UIManager.Instance.isRadio = true;
        }

        GameManager.Instance.SelectArmy(this.GetComponent<UnitStatus>());
    }

    void Move()
    {
        Ray _ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit _hit;
        // Casts up to 1000 units against layer 8 only.
        Physics.Raycast(_ray, out _hit, 1000, 1 << 8);

        GameManager.Instance.dianJiParticle.SetDianJiParticle(_hit.point);

        // The click marker shows even with nothing selected; a move order needs at least one
        // selected army.
        if (GameManager.Instance.beSelectedArmys.Count<1) return;

        GameManager.Instance.SelectedMove(_hit.point);
    }

    void ShowOrHideBuildingUI()
    {
        // The ten building types map to menu indices 0 to 9; any other type passes -1.
        int menuIndex = -1;
        switch (GetComponent<BuildingStatus>().type)
        {
            case BuildingTypeEnum.JiDi:
                menuIndex = 0;
                break;
            case BuildingTypeEnum.DianChang:
                menuIndex = 1;
                break;
            case BuildingTypeEnum.HuaGongChang:
                menuIndex = 2;
                break;
            case BuildingTypeEnum.DiBao:
                menuIndex = 3;
                break;
            case BuildingTypeEnum.BingYing:
                menuIndex = 4;
                break;
            case BuildingTypeEnum.ZhuangJiaCheJian:
                menuIndex = 5;
                break;
            case BuildingTypeEnum.FangKongTa:
                menuIndex = 6;
                break;
            case BuildingTypeEnum.BingGongChang:
                menuIndex = 7;
                break;
            case BuildingTypeEnum.ZhanJiChang:
                menuIndex = 8;
                break;
            case BuildingTypeEnum.ParticleLab:
                menuIndex = 9;
                break;
        }
        UISetPosition.Instance.SetPosition(transform, menuIndex, this.GetComponent<UnitStatus>());
    }
    public void DestorySelf(float time)
    {
        Destroy(gameObject, time);
    }
}
