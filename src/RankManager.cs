/*
 * Fetches and shows one of two leaderboards, chosen by isEXPRANK, each time the object is enabled.
 * Awake collects the RankItem rows and builds both request addresses from AsynClient.instance.IP.
 * UpdateRank posts the saved user name and waits for the reply. It then splits the reply into
 * records on '#' and fields on ',', fills RankTotalNum rows from the first records and takes the
 * player's rank from the next one. GetTitle turns an experience total into a title by the same
 * growth rule that PlayerManager.checkExp uses.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class RankManager : MonoBehaviour
{
    /// <summary>
    /// Needs at least this many RankItem children, and the reply must hold RankTotalNum + 1
    /// records, or the indexing throws.
    /// </summary>
    public const int RankTotalNum = 50;
    public bool isEXPRANK = false;//是否是军衔排行，不是的话为战斗力排行

    private string EXPRankUrl;
    private string ForceRankUrl;
    private string EXPRankData;
    private string ForceRankData;

    public Image PlayerEXPRankItem;
    public Image PlayerForceRankeItem;

    private RankItem[] rankItems;
    void Awake()
    {
        // Rows are filled in the order GetComponentsInChildren returns them, which follows the
        // hierarchy.
        rankItems = GetComponentsInChildren<RankItem>();
        EXPRankUrl = "http://" + AsynClient.instance.IP + "/game/index.php/Home/Game/rankingExp";
        ForceRankUrl = "http://" + AsynClient.instance.IP + "/game/index.php/Home/Game/rankingCE";
    }
    void OnEnable()
    {

        // Runs on every enable, so re-enabling this object reloads the board.
        StartCoroutine(UpdateRank());
    }
    IEnumerator SetEXPRank()
    {
        WWWForm form = new WWWForm();
        form.AddField("username", UnitInfo.instance.SaveUserName);
        WWW postData = new WWW(EXPRankUrl, form);//也可以不带数据  
        // Yielding the WWW resumes the coroutine once the request has finished.
        yield return postData;
        EXPRankData = System.Text.Encoding.UTF8.GetString(postData.bytes);
    }

    IEnumerator SetForceRank()
    {
        WWWForm form = new WWWForm();
        form.AddField("username", UnitInfo.instance.SaveUserName);
        WWW postData = new WWW(ForceRankUrl, form);//也可以不带数据  
        yield return postData;
        ForceRankData = System.Text.Encoding.UTF8.GetString(postData.bytes);
    }
    /// <summary>
    /// Rows are hidden while the request runs and shown again once the reply has arrived; an empty
    /// reply (a failed request) leaves them hidden.
    /// </summary>
    IEnumerator UpdateRank()
    {
        for (int a = 0; a < RankTotalNum; a++)
        {
            rankItems[a].gameObject.SetActive(false);
        }
        if (isEXPRANK)
        {
            //等待显示
            PlayerEXPRankItem.transform.parent.gameObject.SetActive(false);
            // Yielding the nested coroutine waits for it to finish, so EXPRankData is set before
            // the check below.
            yield return SetEXPRank();
            if (EXPRankData == string.Empty)
            {
                yield break;
            }

            for (int a = 0; a < RankTotalNum; a++)
            {
                rankItems[a].gameObject.SetActive(true);
            }
            // Record RankTotalNum supplies only the player's rank, as its first field; the name,
            // title image and experience shown for the player come from local state.
            PlayerEXPRankItem.transform.parent.gameObject.SetActive(true);

            //分析数据，设置
            string[] tempData = EXPRankData.Split('#');
            for (int a = 0; a < RankTotalNum; a++)
            {
                // Each record is name,experience. The title image index is GetTitle(experience) /
                // 5, so titles 0 to 4 share image 0 and title 50 uses image 10. The experience is
                // shown without its fractional part.
                string[] singleData = tempData[a].Split(',');
                //图片
                rankItems[a].Img.sprite = UIInformationPanel.instance.TitleImg[GetTitle(float.Parse(singleData[1])) / 5];
                //名称
                rankItems[a].transform.GetChild(1).GetComponent<Text>().text = singleData[0];
                //经验
                rankItems[a].transform.GetChild(3).GetComponent<Text>().text = singleData[1].Split('.')[0];
            }

            //将自己的数据显示出来
            string[] PlayerData = tempData[RankTotalNum].Split(',');
            //图标
            PlayerEXPRankItem.sprite = UIInformationPanel.instance.TitleImg[GameManager.Instance.playerWhoCanControl.title / 5];
            //名称
            PlayerEXPRankItem.transform.parent.GetChild(1).GetComponent<Text>().text =UnitInfo.instance.SaveUserName;
            //排名
            PlayerEXPRankItem.transform.parent.GetChild(2).GetComponent<Text>().text = PlayerData[0];
            //经验
            PlayerEXPRankItem.transform.parent.GetChild(3).GetComponent<Text>().text = GameManager.Instance.playerWhoCanControl.exp.ToString("F0");
        }
        else
        {
            //等待显示
             PlayerForceRankeItem.gameObject.SetActive(false);
            yield return SetForceRank();
            if (ForceRankData == string.Empty)
            {
                yield break;
            }

            for (int a = 0; a < RankTotalNum; a++)
            {
                rankItems[a].gameObject.SetActive(true);
            }
            PlayerForceRankeItem.gameObject.SetActive(true);

            //分析数据，设置
            string[] tempData = ForceRankData.Split('#');
            // Score records are name,score; the row image is hidden, and the player's own row
            // takes its score from UnitInfo.instance.ZhanDouLi rather than from the reply.
            for (int a = 0; a < RankTotalNum; a++)
            {
                string[] singleData = tempData[a].Split(',');

                //图片
                rankItems[a].Img.enabled = false;
                //名称
                rankItems[a].transform.GetChild(1).GetComponent<Text>().text = singleData[0];
                //分数
                rankItems[a].transform.GetChild(3).GetComponent<Text>().text = singleData[1].Split('.')[0];
            }
            //将自己的数据显示出来
            string[] PlayerData = tempData[RankTotalNum].Split(',');
            //名称
            PlayerForceRankeItem.transform.GetChild(1).GetComponent<Text>().text = UnitInfo.instance.SaveUserName;
            //排名
            PlayerForceRankeItem.transform.GetChild(2).GetComponent<Text>().text = PlayerData[0];
            //分数
            PlayerForceRankeItem.transform.GetChild(3).GetComponent<Text>().text = UnitInfo.instance.ZhanDouLi.ToString("F0");
        }
    }

    /// <summary>
    /// Counts titles from zero with thresholds starting at 1000, capped at RankTotalNum: 999 gives
    /// 0, 2199 gives 1 (the 1199 left is under 1200), and 2200 gives 2.
    /// </summary>
    public static int GetTitle(float curEXP)
    {
        float MaxExp = 1000;
        int title = 0;
        while (curEXP >= MaxExp && title < RankTotalNum)
        {
            curEXP -= MaxExp;
            title++;

            MaxExp = Mathf.Floor(MaxExp * 1.2f);
        }
        return title;
    }
}
