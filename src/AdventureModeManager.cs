/*
 * Runs the adventure panel and its countdown. The player picks an adventure by child index, then a
 * difficulty, then confirms to enter it. The choice lives in curAdventure, curAdventureType and
 * curAdventureDifficulty, so OnClickAdventureType must run before the other two handlers can use
 * it. While startTick is true, Update counts time, shows what is left, and calls
 * ChuanSongMen.Instance.FallBack when the limit passes; EndAdventrue stops that clock.
 */
using UnityEngine;

public class AdventureModeManager : MonoBehaviour
{

    public static AdventureModeManager instance;

    public GameObject AdventurePanel;

    public GameObject AdventureButton;

    public Adventure curAdventure;
    public AdventureType curAdventureType;
    public AdventureDifficulty curAdventureDifficulty;

    public bool inAdventureMode;

    public bool startTick = false;
    public float TimeLimit;
    public float curTime;
    public bool inRounds = false;

    private Adventure[] Adventures;
    void Awake()
    {
        // Other scripts reach this component through instance; for example, BaseAreaManager hides
        // AdventureButton through it.
        instance = this;
    }

    void Update()
    {
        if (startTick)
        {
            // curTime counts up and the label shows TimeLimit - curTime. The timeout only fires
            // while TimeLimit is positive, so with a TimeLimit of 0 the clock runs until
            // EndAdventrue clears startTick.
            curTime += Time.deltaTime;
            UnitInfo.instance.XiaFangTiShi1.SetActive(true);
            UnitInfo.instance.XiaFangTiShi1.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = GetTime(TimeLimit - curTime);
            if (curTime > TimeLimit && TimeLimit > 0)
            {
                startTick = false;
                curTime = 0;
                UnitInfo.instance.XiaFangTiShi1.SetActive(false);
                ChuanSongMen.Instance.FallBack();
            }
        }
    }

    /// <summary>
    /// Splits seconds into whole minutes and whole seconds, two digits each: 125.7 gives 2 minutes
    /// and (int)5.7 = 5 seconds, so "02 : 05".
    /// </summary>
    string GetTime(float time)
    {
        int minutes = (int)(time / 60);
        int seconds = (int)(time - 60 * minutes);
        return minutes.ToString("D2") + " : " + seconds.ToString("D2");
    }

    public void EndAdventrue()
    {
        // Wild-enemy adventures stop the cave's NPC creation. If no CaveCreateNPC is in the scene,
        // that step is skipped.
        if (curAdventureType == AdventureType.WildEnemy)
        {
            CaveCreateNPC cave = FindObjectOfType<CaveCreateNPC>();
            if (cave != null)
            {
                cave.IsCreating = false;
            }
        }
        curTime = 0;
        startTick = false;
        UnitInfo.instance.XiaFangTiShi1.SetActive(false);
        // Slot 2 is the SmallStage daily quest. Checking InQuary first keeps updateQuary away from
        // a slot that holds no active quest.
        if (ChallengeQuary.InQuary[2])
        {
            ChallengeQuary.instance.updateQuary(2, 1);
        }
    }

    public void OnClickAdventureButton()
    {
        UISetPosition.Instance.CloseAll();
        AdventurePanel.SetActive(true);
    }

    public void OnClickCloseAdventurePanel()
    {
        AdventurePanel.SetActive(false);
    }

    public void OnClickAdventureType(int index)
    {
        // index is both the child position under this object and the type: 0 WildEnemy, 1
        // DragonIsland, 2 PowerCenter, 3 ResourceCenter. Any other index still sets curAdventure
        // but leaves the type unchanged.
        curAdventure = transform.GetChild(index).GetComponent<Adventure>();
        if (index == 0)
        {
            curAdventureType = AdventureType.WildEnemy;
        }
        else if (index == 1)
        {
            curAdventureType = AdventureType.DragonIsland;
        }
        else if (index == 2)
        {
            curAdventureType = AdventureType.PowerCenter;
        }
        else if (index == 3)
        {
            curAdventureType = AdventureType.ResourceCenter;
        }

        // The texts always come from the Easy info here, whatever difficulty was picked before.
        // OnClickAdventureDifficulty replaces the award text afterwards.
        if (!ChangeLanguage.isOnClickBtn_Chinese)
        {
            UIAdventurePanel.instance.infopanel.MSG = curAdventure.Easy_ad_info.InfoDescribe;
            UIAdventurePanel.instance.awardpanel.MSG = curAdventure.Easy_ad_info.AwardDescribe;
        }
        else
        {
            UIAdventurePanel.instance.infopanel.MSG = curAdventure.Easy_ad_info.InfoDescribe_ch;
            UIAdventurePanel.instance.awardpanel.MSG = curAdventure.Easy_ad_info.AwardDescribe_ch;
        }
        // A panel that is not active and enabled only gets its MSG set and is not restarted.
        if (UIAdventurePanel.instance.infopanel.isActiveAndEnabled)
        {
            UIAdventurePanel.instance.infopanel.startread();
        }
        if (UIAdventurePanel.instance.awardpanel.isActiveAndEnabled)
        {
            UIAdventurePanel.instance.awardpanel.startread();
        }
    }

    /// <summary>
    /// Needs curAdventure from an earlier OnClickAdventureType. 0 is Easy, 1 Normal and 2 Hard. Any
    /// other value changes neither difficulty nor text, but is still passed to ChangeDifficulty.
    /// </summary>
    public void OnClickAdventureDifficulty(int index)
    {
        if (index == 0)
        {
            curAdventureDifficulty = AdventureDifficulty.Easy;
            if (!ChangeLanguage.isOnClickBtn_Chinese)
            {
                UIAdventurePanel.instance.awardpanel.MSG = curAdventure.Easy_ad_info.AwardDescribe;
            }
            else
            {
                UIAdventurePanel.instance.awardpanel.MSG = curAdventure.Easy_ad_info.AwardDescribe_ch;
            }
        }
        else if (index == 1)
        {
            curAdventureDifficulty = AdventureDifficulty.Normal;
            if (!ChangeLanguage.isOnClickBtn_Chinese)
            {
                UIAdventurePanel.instance.awardpanel.MSG = curAdventure.Normal_ad_info.AwardDescribe;
            }
            else
            {
                UIAdventurePanel.instance.awardpanel.MSG = curAdventure.Normal_ad_info.AwardDescribe_ch;
            }
        }
        else if (index == 2)
        {
            curAdventureDifficulty = AdventureDifficulty.Hard;
            if (!ChangeLanguage.isOnClickBtn_Chinese)
            {
                UIAdventurePanel.instance.awardpanel.MSG = curAdventure.Hard_ad_info.AwardDescribe;
            }
            else
            {
                UIAdventurePanel.instance.awardpanel.MSG = curAdventure.Hard_ad_info.AwardDescribe_ch;
            }
        }
        UIAdventurePanel.instance.awardpanel.startread();
        curAdventure.ChangeDifficulty(index);
    }

    public void OnClickConfirm()
    {
        // Until an adventure type has been clicked, curAdventure is null and confirming does
        // nothing.
        if (curAdventure != null)
        {
            curAdventure.EnterAdventureStage();
        }
    }
}
