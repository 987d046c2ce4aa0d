/*
 * Runs the daily quests. UpdateQuary either draws three new random quests or restores the saved
 * ones, then flags their types in the static InQuary. DailyQuary is indexed by quest type, so each
 * slot is null or holds that type's quest. updateQuary adds progress, pays gold and experience on
 * completion and frees the slot; EndAdventrue checks InQuary[2] before calling it. Quests are
 * saved through PlayersSave as '#'-joined records of type, curNum, num and awards.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;

/// <summary>
/// 0-6 are the daily quests; 7-13 are their Chinese names, shown as the UI text.
/// </summary>
public enum QuaryType
{
    KillEnemies,
    Work,
    SmallStage,
    MediumStage,
    BigStage,
    CraftParts,
    Upgrade,
    杀敌,
    打工,
    小关卡,
    中等关卡,
    大关卡,
    合成零件,
    升级
}

/// <summary>
/// One quest, finished when curNum reaches num and paid as awards in both coins and experience. The
/// constructor's argument order (type, current, target, awards) matches the saved record.
/// </summary>
[Serializable]
public class Quary
{
    public QuaryType type;
    public int num;
    public int curNum;
    public int awards;

    public Quary(QuaryType _type, int _curnum, int _num, int _awards)
    {
        num = _num;
        type = _type;
        awards = _awards;
        curNum = _curnum;
    }
    public Quary()
    {
    }
    public static Quary RandomCreateQuary()
    {
        Quary quary = new Quary();

        //RandomRange is (min can be access,max can't be access);
        int typeindex;
        // Draws until it lands on a type not yet flagged in InQuary, then flags it, so three draws
        // give three different types. It relies on at least one of the seven types being
        // unflagged.
        do
        {
            typeindex = UnityEngine.Random.Range(0, ChallengeQuary.QuaryCount);
        } while (ChallengeQuary.InQuary[typeindex]);//no Same Value
        ChallengeQuary.InQuary[typeindex] = true;

        quary.type = (QuaryType)typeindex;
        // Random.Range with ints excludes the maximum. The targets and payouts are: kills 30-100
        // at 20 each (30 gives 600), work 40-120 at 10, small and medium stages 1-4 at 1000, big
        // stages 1-2 at 1500, parts 30-100 at 10, and upgrades 10-30 at 20.
        if (typeindex == 0)//杀敌
        {
            //enemy
            quary.num = UnityEngine.Random.Range(30, 101);
            quary.awards = quary.num * 20;
        }
        else if (typeindex == 1)//打工
        {
            quary.num = UnityEngine.Random.Range(40, 121);
            quary.awards = quary.num * 10;
        }
        else if (typeindex == 2)//小关卡
        {
            quary.num = UnityEngine.Random.Range(1, 5);
            quary.awards = quary.num * 1000;
        }
        else if (typeindex == 3)//中等关卡
        {
            quary.num = UnityEngine.Random.Range(1, 5);
            quary.awards = quary.num * 1000;
        }
        else if (typeindex == 4)//大关卡
        {
            quary.num = UnityEngine.Random.Range(1, 3);
            quary.awards = quary.num * 1500;
        }
        else if (typeindex == 5)//合成零件
        {
            quary.num = UnityEngine.Random.Range(30, 101);
            quary.awards = quary.num * 10;
        }
        else if (typeindex == 6)//升级
        {
            quary.num = UnityEngine.Random.Range(10, 31);
            quary.awards = quary.num * 20;
        }

        return quary;
    }
    public bool CheckFinished()
    {
        if (curNum >= num)
        {
            return true;
        }
        return false;
    }
}
public class ChallengeQuary : MonoBehaviour
{
    public const int QuaryCount = 7;
    public static ChallengeQuary instance;
    /// <summary>
    /// Shared by Quary.RandomCreateQuary and this component, indexed by quest type, and recreated
    /// empty in Awake.
    /// </summary>
    public static bool[] InQuary;
    public Quary[] DailyQuary;

    void Awake()
    {
        instance = this;
        InQuary = new bool[QuaryCount];
        DailyQuary = new Quary[QuaryCount];
        audioSource = GetComponent<AudioSource>();
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void UpdateQuary()
    {
        // CheckDate saves the new day as a side effect, so a second call on that same day reports
        // it as already seen.
        if (!CheckDate())
        {
            //first time of this day
            DailyQuary = RandomCreateQuarys(3);
            SaveQuaryData();
        }
        else
        {
            //complete last quary , and server doesnt update , repeat enter
            if (PlayersSave.instance.PlayerQuary != string.Empty)
            {
                getQuaries(PlayersSave.instance.PlayerQuary);
            }
            else
            {
                DailyQuary = RandomCreateQuarys(3);
                SaveQuaryData();
            }
        }
        // Freshly drawn quests are already flagged; this pass flags the restored ones as well. It
        // never clears a flag.
        startQuaries();
    }

    bool CheckDate()
    {
        //enter new day
        if (System.DateTime.Today.Day.ToString() != PlayersSave.instance.PlayerDate)
        {
            // Only the day of the month is stored and compared, as text, and any difference from
            // the saved value counts as a new day.
            PlayersSave.instance.PlayerDate = System.DateTime.Today.Day.ToString();
            PlayersSave.instance.SetDate();
            return false;

        }
        else
        {
            return true;
        }
    }

    public void SaveQuaryData()
    {
        PlayersSave.instance.PlayerQuary = saveQuaries(DailyQuary);
        PlayersSave.instance.SetQuary();
    }
    string saveQuary(Quary q)
    {
        if (q != null && q.num != 0)
        {
            // For example, type 0 with 5 of 50 done and awards of 1000 is written as
            // "0,5,50,1000". A null slot or one with num 0 is written as empty.
            return (((int)(q.type)).ToString() + ',' + (q.curNum) + ',' + (q.num) + ',' + (q.awards));
        }
        else
        { return string.Empty; }
    }

    string saveQuaries(Quary[] qs)
    {
        string all = string.Empty;
        int len = qs.Length;
        // Joins every slot with '#', empty or not, so empty slots leave gaps such as "##" that
        // getQuaries skips.
        for (int i = 0; i < (len - 1); i++)
        {
            all += saveQuary(qs[i]) + '#';
        }
        all += saveQuary(qs[len - 1]);
        return all;
    }

    void getQuaries(string save)
    {
        string[] allQuaryData = save.Split('#');
        int quarynum = allQuaryData.Length;

        for (int i = 0; i < quarynum; i++)
        {
            if (allQuaryData[i] != string.Empty)
            {
                string[] singleData = allQuaryData[i].Split(',');

                // Field 0 picks both the slot and the type, so a restored quest lands back at its
                // own index.
                DailyQuary[int.Parse(singleData[0])] = new Quary((QuaryType)(int.Parse(singleData[0])), int.Parse(singleData[1]), int.Parse(singleData[2]), int.Parse(singleData[3]));
            }
        }
    }

    Quary[] RandomCreateQuarys(int Qnum)
    {
        // The result has seven slots, but only Qnum of them are filled, each at its type's index;
        // the rest stay null.
        Quary[] quaries = new Quary[QuaryCount];
        for (int i = 0; i < (Qnum); i++)
        {
            Quary q = Quary.RandomCreateQuary();
            quaries[(int)q.type] = q;
        }
        return quaries;
    }

    void startQuaries()
    {
        int Qnum = DailyQuary.Length;
        if (Qnum > 0)
        {
            for (int i = 0; i < Qnum; i++)
            {
                if (DailyQuary[i] != null)
                    InQuary[(int)(DailyQuary[i].type)] = true;
            }
        }
    }

    public void updateQuary(int typeindex, int addnum)
    {
        // Needs a quest in this slot, which InQuary[typeindex] signals.
        DailyQuary[typeindex].curNum += addnum;
        if (DailyQuary[typeindex].CheckFinished())
        {
            GameManager.Instance.playerWhoCanControl.AddCoin_withoutdelay(DailyQuary[typeindex].awards);
            GameManager.Instance.playerWhoCanControl.AddExp(DailyQuary[typeindex].awards);
            if (WinOrLose.instance.StartPanDuan)
            {
                // While WinOrLose.instance.StartPanDuan is set, the award is also added to the
                // number kept as text in JinBi_Data.
                ChuanSongMen.Instance.JinBi_Data = (int.Parse(ChuanSongMen.Instance.JinBi_Data) + DailyQuary[typeindex].awards).ToString();
            }
            UnitInfo.instance.InvokeHideXiaFangTiShi(5, "任务完成，获得 " + DailyQuary[typeindex].awards + " 金币和经验值", "Mission complete,awards " + DailyQuary[typeindex].awards + " gold/exp");
            audioSource.Play();
            // Freeing the slot and clearing the flag lets this type be drawn again. The empty
            // quest has num 0, so the next save writes it as an empty record.
            DailyQuary[typeindex] = new Quary();
            InQuary[typeindex] = false;
        }
        // The list is redrawn only while the info panel is showing quests.
        if (InfoControl.instance.info_type == InfoType.Quary)
        {
            ShowOnUI();
        }

    }

    public void ShowOnUI()
    {
        string m_info = string.Empty;
        if (ChangeLanguage.isOnClickBtn_Chinese)
        {
            m_info= "每日任务 :\n\n";
            for (int i = 0; i < QuaryCount; i++)
            {
                if (InQuary[i])
                {
                    // Adding QuaryCount maps a type to its Chinese-named member; for example,
                    // SmallStage (2) becomes 9, 小关卡.
                    m_info+= (QuaryType)(QuaryCount + ((int)(DailyQuary[i].type))) + " " + DailyQuary[i].curNum + " / " + DailyQuary[i].num+"\n";
                }
            }
        }
        else
        {
            m_info = "DailyQuaries :\n\n";
            for (int k = 0; k < QuaryCount; k++)
            {
                if (InQuary[k])
                {
                    m_info+=DailyQuary[k].type + " " + DailyQuary[k].curNum + " / " + DailyQuary[k].num+"\n";
                }
            }
        }
        InfoControl.instance.info.text = m_info;
        InfoControl.instance.info_type = InfoType.Quary;
    }

    IEnumerator GetNewQuaryFromServer()
    {
        // Posts the user name and today's day number to QuaryUrl and parses the ASCII reply with
        // getQuaries, so the reply must use the saved record format.
        WWWForm form = new WWWForm();
        form.AddField("username", UnitInfo.instance.SaveUserName);
        form.AddField("Quary", DateTime.Today.Day.ToString());
        WWW postData = new WWW(QuaryUrl, form);
        yield return postData;

        string QuaryData = Encoding.ASCII.GetString(postData.bytes);
        getQuaries(QuaryData);
    }

    public string QuaryUrl;
	private AudioSource audioSource;
}
