/*
 * Toggles every listed CanvasGroup between fully shown and fully hidden with one button. Hiding
 * sets alpha to 0 and blocksRaycasts to false, so the groups stay active but cannot be seen or
 * clicked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIShowOrHideUI : MonoBehaviour
{
    [SerializeField] public List<CanvasGroup> canvasList = new List<CanvasGroup>();
    /// <summary>
    /// Starts true, so the first click hides. With an empty list, a click only flips this flag.
    /// </summary>
    bool isCanvasShow = true;
    public void OnButtonClick()
    {
        if (isCanvasShow == true)
        {
            isCanvasShow = false;

            for (int i = 0; i < canvasList.Count; i++)
            {
                canvasList[i].alpha = 0;
                canvasList[i].blocksRaycasts = false;
            }
        }
        else
        {
            isCanvasShow = true;

            for (int i = 0; i < canvasList.Count; i++)
            {
                canvasList[i].alpha = 1;
                canvasList[i].blocksRaycasts = true;
            }
        }
    }
}
