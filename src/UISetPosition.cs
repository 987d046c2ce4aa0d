/*
 * Holds the building panels' CanvasGroups. SetPosition hides them all, then reveals the panel at
 * index over the transform's screen point. It also hands that panel the unit and the target, so
 * UIBasePanel.Update keeps the panel following.
 */
using System.Collections.Generic;
using UnityEngine;

public class UISetPosition : MonoBehaviour
{
    public static UISetPosition Instance;
    public List<CanvasGroup> UIPanels;

    private void Awake()
    {
        Instance = this;
    }
    private void Start()
    {
        CloseAll();
    }

    /// <summary>
    /// 设置面板位置
    /// </summary>
    /// <param name="trans"></param>
    /// <param name="index"></param>
    public void SetPosition(Transform trans, int index, UnitStatus unit)
    {
        CloseAll();

        Vector3 targetPosition = Camera.main.WorldToScreenPoint(trans.position);
        UIPanels[index].alpha = 1;
        UIPanels[index].blocksRaycasts = true;
        UIPanels[index].GetComponent<RectTransform>().position = new Vector3(targetPosition.x, targetPosition.y);
        UIPanels[index].GetComponent<UIBasePanel>().SetCurrentUnit(unit);
        UIPanels[index].GetComponent<UIBasePanel>().target = trans;

        // This final write keeps the screen point's z depth and replaces the position without z
        // that was set above.
        UIPanels[index].GetComponent<RectTransform>().position = targetPosition;
    }
    /// <summary>
    /// 关闭所有面板
    /// </summary>
    public void CloseAll()
    {
        for (int i = 0; i < UIPanels.Count; i++)
        {
            UIPanels[i].alpha = 0;
            UIPanels[i].blocksRaycasts = false;
        }
    }

}
