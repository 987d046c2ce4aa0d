/*
 * Init creates one armyCellPrefab child and one armyCellList entry per ArmyStatus in the scene.
 * Closing makes the parent CanvasGroup invisible and click-through, and Start does this at once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIArmyCellList : MonoBehaviour
{
    public GameObject armyCellPrefab;
    public string playerName;
    public string playerId;

    public List<UIArmyCell> armyCellList = new List<UIArmyCell>();
   
    void Start()
    {
        OnCloseButtonClick();
    }

    public void Init()
    {
        ArmyStatus[] armyStatusList;
        armyStatusList = GameObject.FindObjectsOfType<ArmyStatus>();
        for (int i = 0; i < transform.childCount; i++)
        {
            // Destroy takes effect at the end of the frame, so childCount stays fixed during this
            // loop and old cells sit beside the new ones until then.
            Destroy(transform.GetChild(i).gameObject);
        }
        armyCellList.Clear();
        foreach (var item in armyStatusList)
        {
            UIArmyCell uIarmyCell = Instantiate(armyCellPrefab, transform).GetComponent<UIArmyCell>();
            armyCellList.Add(uIarmyCell);
        }
    }

    public void OnCloseButtonClick()
    {
        GetComponentInParent<CanvasGroup>().alpha = 0f;
        GetComponentInParent<CanvasGroup>().blocksRaycasts = false;
    }
}
