/*
 * Opens the info and award panels with both buttons enabled; DisableBtnBelow can later lock only
 * the Return button.
 */
using UnityEngine;
using UnityEngine.UI;
public class EventOpenInfoPanel : MonoBehaviour
{
    public GameObject infopanel;
    public GameObject awardpanel;
    public Button Confirm;
    public Button Return;
    public void OpenInfopanel()
    {
        infopanel.SetActive(true);
        awardpanel.SetActive(true);
        Confirm.interactable = true;
        Return.interactable = true;
    }
    public void DisableBtnBelow()
    {
        Return.interactable = false;
    }
}
