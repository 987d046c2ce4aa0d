/*
 * One entry in a player or battle list: it shows its name, and a click opens the army view for
 * that player.
 */
using UnityEngine;
using UnityEngine.UI;

public class MatchPlayerItem : MonoBehaviour
{
    public string playerName;
    public string playerId;

    public Text text;

    private void Start()
    {
        // playerName must be set before Start, as MatchPlayerManage does right after Instantiate.
        text.text = playerName;
    }

    public void OnPlayerItemButtonClick()
    {
        GameObject.FindObjectOfType<UIArmyCellList>().GetComponentInParent<CanvasGroup>().alpha = 1;
        GameObject.FindObjectOfType<UIArmyCellList>().GetComponentInParent<CanvasGroup>().blocksRaycasts = true;
        GameObject.FindObjectOfType<UIArmyCellList>().playerName = playerName;
        GameObject.FindObjectOfType<UIArmyCellList>().playerId = playerId;
        GameObject.FindObjectOfType<UIArmyCellList>().Init();

       
    }

}
