using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Collects troop counts from input fields and queues an order message for the server.
/// </summary>
public class UIArmyListPanel : MonoBehaviour
{
    public string playerName;
    public string playerId;

    public GameObject list;
    public List<InputField> inputFieldList;
    int[] countArray;
    List<int> ArmyCount = new List<int>();

    public List<ArmyStatus> allArmyList = new List<ArmyStatus>();

    string separator = "@";

    void Start()
    {
        // Each child of list is expected to hold one InputField; their order defines the count
        // order.
        for (int i = 0; i < list.transform.childCount; i++)
        {
            inputFieldList.Add(list.transform.GetChild(i).GetComponentInChildren<InputField>());
        }
        countArray = new int[inputFieldList.Count];
    }

    public void OnSendButtonDown()
    {
        // "7" leads the message, followed by "|" and the player name.
        string header = "7" + "|" + playerName;
        ArmyCount.Clear();
        for (int i = 0; i < inputFieldList.Count; i++)
        {
            string countText = inputFieldList[i].text;
            // An empty field, or other text that is not a number, counts as zero.
            if (countText == string.Empty)
            {
                countText = "0";
            }
            int count;
            int.TryParse(countText, out count);
            // ArmyCount holds this send's counts only.
            ArmyCount.Add(count);
        }
        // The queued text is the header, separator and the counts in field order, e.g. "7|name@3,0".
        ClientSocket.sendMessageList.Add(header + separator + string.Join(",", ArmyCount));
    }

    public void OnCloseButtonDown()
    {
        GetComponent<CanvasGroup>().alpha = 0f;
        GetComponent<CanvasGroup>().blocksRaycasts = false;
    }
}
