/*
 * Base for panels that hover over a selected building. Outside code sets SetCurrentUnit and
 * target, and Update moves the panel each frame to the target's screen point. The buttons level
 * up, repair or sell the current unit. Hiding sets the CanvasGroup alpha to zero, stops raycasts
 * and clears target, so Update stops following.
 */
using UnityEngine;

public class UIBasePanel : MonoBehaviour
{
    public UnitStatus currentUnit;

    public Transform target;
    public Dialog dialog;

    public GameObject JinBi;

    public void OnHidePanel()
    {
        this.GetComponent<CanvasGroup>().alpha = 0;
        this.GetComponent<CanvasGroup>().blocksRaycasts = false;
        target = null;
    }

    public void SetCurrentUnit(UnitStatus currentUnit)
    {
        this.currentUnit = currentUnit;
    }

    /// <summary>
    /// LevelUP.
    /// </summary>
    public void OnLevelUPButtonDown()
    {
        if (currentUnit == null)
        {
            OnHidePanel();
            return;
        }
        currentUnit.gameObject.GetComponent<UnitCreateAndLevelUp>().LevelUP();
    }

    /// <summary>
    /// 维修
    /// </summary>
    public void OnRepirBtn()
    {
        // 维修开始

        if (currentUnit.currentHp < currentUnit.maxHp)
        {
            // Repair only starts when the unit is below full health.
            currentUnit.gameObject.GetComponent<BuildingRepir>().Repir();
        }
    }

    /// <summary>
    /// OnDestroy.
    /// </summary>
    public void OnDestroyBtn()
    {
        dialog.gameObject.SetActive(true);
        // The refund is half of the level's total coin cost times count, using integer division:
        // coin 300 with count 3 gives 900 / 2 = 450.
        int _destroyCoin = currentUnit.gameObject.GetComponent<UnitCreateAndLevelUp>().CalculateTotalCostByLevel().coin * currentUnit.count / 2;
        dialog.Init(ChangeLanguage.isOnClickBtn_Chinese ? "您确定要出售该建筑吗? (返还 " + _destroyCoin + " 金币)" : "Do you really want to sell this building?(Return " + _destroyCoin + " gold)", OnConfirmDestroyBtn);
    }
    public void OnConfirmDestroyBtn()
    {
        // Hides the panel first, then spawns the coin pickup carrying the same refund, and then
        // destroys the building.
        OnHidePanel();
        GameObject coin = GameObject.Instantiate(JinBi,currentUnit.transform.position,JinBi.transform.rotation);
        int _destroyCoin = currentUnit.gameObject.GetComponent<UnitCreateAndLevelUp>().CalculateTotalCostByLevel().coin * currentUnit.count / 2;     
        coin.GetComponent<JinBiMove>().Award_Coin = _destroyCoin;        
        GameObject.Destroy(currentUnit.gameObject);
    }
    void Update()
    {
        if (target != null)
        {
            Vector3 screenPosition = Camera.main.WorldToScreenPoint(target.position);

            transform.position = new Vector3(screenPosition.x, screenPosition.y);
        }
    }
}
