/*
 * Refreshes the experience label every eighth frame from the controlled player. Below title 50 it
 * shows current over max, rounded by F0, so 12.6 of 100 becomes "13/100". From title 50 on, the
 * maximum shows as Infinite.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShowEXP : MonoBehaviour
{
    public Text curEXP;
    private void Update()
    {
        if (Time.frameCount % 8==0)
        { 
            if (GameManager.Instance.playerWhoCanControl.title < 50)
            {
                curEXP.text = GameManager.Instance.playerWhoCanControl.curEXP.ToString("F0") + "/" + GameManager.Instance.playerWhoCanControl.MaxExp.ToString("F0");
            }
            else
            {
                curEXP.text = GameManager.Instance.playerWhoCanControl.curEXP.ToString("F0") + "/ Infinite" ;
            }
        }
    }
}
