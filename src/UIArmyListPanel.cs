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

    string message = "@";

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
        string str = "7" + "|" + playerName;
        for (int i = 0; i < inputFieldList.Count; i++)
        {
            string num = inputFieldList[i].text;
            // An empty field counts as zero; any other non-numeric text makes int.Parse throw.
            if (num == string.Empty)
            {
                num = "0";
            }
            // ArmyCount is never cleared, so repeated sends keep appending.
            ArmyCount.Add(int.Parse(num));
        }
        // The queued text is the header plus message; the parsed counts are not part of it.
        ClientSocket.sendMessageList.Add(str + message);
    }

    public void OnCloseButtonDown()
    {
        GetComponent<CanvasGroup>().alpha = 0f;
        GetComponent<CanvasGroup>().blocksRaycasts = false;
    }
}
