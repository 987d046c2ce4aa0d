/*
 * Runs the end-of-match screens for both victory and defeat. Each outcome has a detail image and a
 * "continue" image, and button handlers switch between the two. The final continue handler plays
 * the portal effect, reports the result to WinOrLose, clears obstacles, shows the creation panel,
 * re-enables NPC spawning, and brings UIPanle back 8.5 seconds later.
 */
using UnityEngine.UI;
using UnityEngine;

public class UIShowDuiZhanXinXi : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake, so other scripts can reach it through instance from their Start onward.
    /// If several copies exist, the last one to wake is kept.
    /// </summary>
    public static UIShowDuiZhanXinXi instance;

    [SerializeField] public Image Img_DuiZhanXiangQing_Win;
    [SerializeField] public Image Img_DuiZhanXiangQing_Lose;
    [SerializeField] public Image Img_ShengLiJiXuYouXi;
    [SerializeField] public Image Img_ShiBaiJiXuYouXi;
    [SerializeField] public Button btn_DuiZhanXiangQing_Win;
    [SerializeField] public Button btn_DuiZhanXiangQing_Lose;


    private void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// Both detail images start hidden. The continue images keep whatever active state the scene
    /// gives them.
    /// </summary>
    void Start()
    {
        Img_DuiZhanXiangQing_Win.gameObject.SetActive(false);
        Img_DuiZhanXiangQing_Lose.gameObject.SetActive(false);
    }


    public void OnClickBtnDuiZhanXiangQing()//胜利画面点击对战详情
    {
        Img_DuiZhanXiangQing_Win.gameObject.SetActive(true);
        Img_ShengLiJiXuYouXi.gameObject.SetActive(false);
    }
    public void OnClickBtnJiXuYouXi()
    {
        Img_DuiZhanXiangQing_Win.gameObject.SetActive(false);
        Img_ShengLiJiXuYouXi.gameObject.SetActive(true);
    }
    /// <summary>
    /// The order of calls is the same in the lose handler; only the hidden image and the WinOrLose
    /// call differ.
    /// </summary>
    public void OnClickBtnWinJiXuYouXi()
    {
        ChuanSongMen.Instance.PlayChuansongmen();
        Img_ShengLiJiXuYouXi.gameObject.SetActive(false);
        WinOrLose.instance.VictoryResult();
        MatchPlayerManage._instance.UIPanle.SetActive(false);
        // nameof keeps the string passed to Invoke in step with the method name. UIPanle stays
        // hidden until this delayed call runs.
        Invoke(nameof(UIpanelShow), 8.5f);
        ObstacleManager.instance.ClearObstacles();
        MatchPlayerManage._instance.CreatePanel.SetActive(true);
        CtrlChuSheng.instance.IsCreateNPC = true;
    }
    public void UIpanelShow()
    {
        MatchPlayerManage._instance.UIPanle.SetActive(true);
    }

    public void OnClickBtnDuiZhanXiangQing_lose()//失败画面点击对战详情
    {
        Img_DuiZhanXiangQing_Lose.gameObject.SetActive(true);
        Img_ShiBaiJiXuYouXi.gameObject.SetActive(false);
    }
    public void OnClickBtnJiXuYouXi_Lose()
    {
        Img_DuiZhanXiangQing_Lose.gameObject.SetActive(false);
        Img_ShiBaiJiXuYouXi.gameObject.SetActive(true);
    }
    /// <summary>
    /// Mirrors OnClickBtnWinJiXuYouXi but calls FailureResult.
    /// </summary>
    public void OnClickLoseBtnJiXuYouXi()
    {
        ChuanSongMen.Instance.PlayChuansongmen();
        Img_ShiBaiJiXuYouXi.gameObject.SetActive(false);

        WinOrLose.instance.FailureResult();
        MatchPlayerManage._instance.UIPanle.SetActive(false);
        Invoke(nameof(UIpanelShow), 8.5f);
        ObstacleManager.instance.ClearObstacles();
        MatchPlayerManage._instance.CreatePanel.SetActive(true);
        CtrlChuSheng.instance.IsCreateNPC = true;
    }
}
