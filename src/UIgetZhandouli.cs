/*
 * Rewrites its Text every frame with UnitInfo.instance.ZhanDouLi cast to int, which drops the
 * fraction, so 12.9 shows as 12.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIgetZhandouli : MonoBehaviour
{
    Text UI_zhandouli;
    void Awake()
    {
        UI_zhandouli = GetComponent<Text>();
    }
    void Update()
    {
        if (ChangeLanguage.isOnClickBtn_Chinese)
        {
            UI_zhandouli.text = "战斗力 : " + (int)UnitInfo.instance.ZhanDouLi;
        }
        else
        {
            UI_zhandouli.text = "Force : " + (int)UnitInfo.instance.ZhanDouLi;
        }
    }
}
