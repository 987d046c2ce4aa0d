/*
 * Presses the HUD's buttons through Device clicks, holds and waits, then reads back labels, the
 * Device.Screen listing, time values and which scene objects exist. Each test first starts the
 * game through GameJobTests, and the account is logged in for every test that checks the HUD.
 * Element paths are built from the Hud and Shop prefixes, so moving an element in the canvas
 * hierarchy breaks every assertion that names it. Several tests end by scanning TestScene.Log for
 * any line containing "Exception", so an exception logged anywhere earlier in the run also fails
 * them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Device = Game.Device;

/// <summary>
/// The HUD's own buttons, each pressed as a user does through the scene that Game/ builds, after a login
/// against the servers' stand-in.
/// </summary>
public class HudJobTests
{
    const string Hud = "Canvas/GameUI/";
    const string Shop = "Canvas/Shop/Img_Recharge/";

    /// <summary>
    /// Delegates to GameJobTests.Text, so every label here is read the same way as in the other job
    /// tests.
    /// </summary>
    static string Text(string path) { return GameJobTests.Text(path); }

    /// <summary>
    /// The language is picked on the login screen before logging in, so the messages that login
    /// produces already follow it.
    /// </summary>
    static void LoggedInInChinese()
    {
        string name = GameJobTests.Start();
        GameJobTests.RegisterAccount(name, "pw");
        Device.Click("Canvas/LoginUI/Chinese");
        GameJobTests.LogIn(name, "pw");
    }

    static void NoExceptions() { Assert.DoesNotContain(TestScene.Log, l => l.Contains("Exception")); }

    [Fact]
    public void LanguageButtonsRewriteTheLabelsAndLaterMessagesFollow()
    {
        string name = GameJobTests.Start();
        GameJobTests.RegisterAccount(name, "pw");
        Device.Click("Canvas/LoginUI/Chinese");
        // The login button's label changes at the moment of the click, with no login or wait
        // needed.
        Assert.Equal("登录", Text("Canvas/LoginUI/DengLuPanel/Login/Text"));
        Device.Click("Canvas/LoginUI/English");
        Assert.Equal("Login", Text("Canvas/LoginUI/DengLuPanel/Login/Text"));
        // Pressing English clears the static Chinese flag, so a later message built from that flag
        // comes out in English.
        Assert.False(ChangeLanguage.isOnClickBtn_Chinese);

        Device.Click("Canvas/LoginUI/Chinese");
        GameJobTests.LogIn(name, "pw");
        Assert.Equal("您已经登陆成功！", Text("Canvas/XiaFangTiShi1/Text"));
        // The four HUD labels are read in the same order as the expected array, so reordering
        // either array breaks the match.
        Assert.Equal(new[] { "商店", "更多", "帮助", "退出" },
            new[] { "SelectBtnPanel/Recharge", "SelectBtnPanel/More", "SelectBtnPanel/Help", "Exit" }.Select(p => Text(Hud + p + "/Text")).ToArray());
        Assert.Equal("开始", Text(Hud + "AR/AR_ch/Start"));
        Device.Click(Hud + "SelectBtnPanel/Recharge");
        Assert.Equal("商城", Text(Shop + "Title"));
        Assert.Equal("初级材料礼包", Text(Shop + "TeHuiLiBao/chuji/Matname"));
        NoExceptions();
    }

    [Fact]
    public void HelpStopsTimeAndShowsThePickedPageInChinese()
    {
        LoggedInInChinese();
        Device.Click(Hud + "SelectBtnPanel/Help");
        // The screen listing writes an image as "image", two spaces, the path, a colon and the
        // sprite name, which is the format this substring must match exactly.
        Assert.Contains("image  " + Hud + "Img_Help: Help1_ch", Device.Screen());
        Device.Click(Hud + "Img_Help/Page3");
        Assert.Contains("image  " + Hud + "Img_Help: Help3_ch", Device.Screen());

        float t = Time.time;
        Device.Wait(10);
        // Time.time does not advance over a 10 s wait, which shows that opening help sets the time
        // scale to zero.
        Assert.Equal(t, Time.time);
        // The match button appears only after game time passes, so it is still missing while help
        // holds time at zero.
        Assert.Null(GameObject.Find(Hud + "MatchButton"));

        Device.Click(Hud + "SelectBtnPanel/Help");
        Assert.Null(GameObject.Find(Hud + "Img_Help"));
        // Closing help puts the time scale back to 1, and the match button then appears within 5
        // s.
        Assert.Equal(1, Time.timeScale);
        Device.Wait(5);
        Assert.NotNull(GameObject.Find(Hud + "MatchButton"));
        NoExceptions();
    }

    [Fact]
    public void HideHudFadesThePanelsAndStopsTheirClicks()
    {
        GameJobTests.LoggedIn();
        Device.Click(Hud + "HideUI");
        string screen = Device.Screen();
        Assert.DoesNotContain(Hud + "SelectBtnPanel/Recharge", screen);
        Assert.DoesNotContain(Hud + "Resources/Coin", screen);
        // A click on a faded-out element throws ArgumentException from Device.Click, which is how
        // the test proves that the hidden panels take no clicks.
        Assert.Throws<System.ArgumentException>(() => Device.Click(Hud + "SelectBtnPanel/Recharge"));

        Device.Click(Hud + "HideUI");
        Assert.Contains("text   " + Hud + "Resources/Coin", Device.Screen());
        Device.Click(Hud + "SelectBtnPanel/Recharge");
        Assert.NotNull(GameObject.Find(Shop + "TeHuiLiBao"));
    }

    [Fact]
    public void FpsShowsTheFrameRateEachHalfSecond()
    {
        GameJobTests.LoggedIn();
        Text fps = GameObject.Find(Hud + "FPS").GetComponent<Text>();
        // The label is cleared first, so the text read after half a second must come from a new
        // frame-rate update and not from an earlier one.
        fps.text = "";
        Device.Wait(0.5f);
        Assert.Equal("FPS : 50.0", fps.text);
        // The frame rate shown on the label and the target frame rate the game sets are checked
        // separately, and they differ.
        Assert.Equal(30, Application.targetFrameRate);
    }

    [Fact]
    public void ShopOpensOnItsGiftTabSwitchesTabsAndCloses()
    {
        GameJobTests.LoggedIn();
        Device.Click(Hud + "SelectBtnPanel/Recharge");
        // The short wait lets the shop finish opening before its gift tab is read.
        Device.Wait(0.2f);
        Assert.Equal("Top gift bag", Text(Shop + "TeHuiLiBao/dingji/Matname"));
        Assert.Null(GameObject.Find(Shop + "CaiLiaoChongZhi"));

        Device.Click(Shop + "Btn_CaiLiaoChongZhi");
        Assert.Equal("Deal", Text(Shop + "CaiLiaoChongZhi/YL/Text"));
        Assert.Null(GameObject.Find(Shop + "TeHuiLiBao"));
        // The chosen tab is drawn at full scale and the other at 0.8, and pressing the gift tab
        // swaps the two scales back.
        Assert.Equal(Vector3.one, GameObject.Find(Shop + "Btn_CaiLiaoChongZhi").transform.localScale);
        Assert.Equal(Vector3.one * 0.8f, GameObject.Find(Shop + "Btn_TeHuiLiBao").transform.localScale);
        Device.Click(Shop + "Btn_TeHuiLiBao");
        Assert.Equal(Vector3.one * 0.8f, GameObject.Find(Shop + "Btn_CaiLiaoChongZhi").transform.localScale);
        Assert.NotNull(GameObject.Find(Shop + "TeHuiLiBao"));

        Device.Click(Shop + "Close");
        Assert.Null(GameObject.Find(Shop));
        NoExceptions();
    }

    [Fact]
    public void InfoPanelClosesAndOpensOnTheDailyQuests()
    {
        GameJobTests.LoggedIn();
        Device.Wait(5);
        Device.Click(Hud + "Info/Off");
        Assert.Null(GameObject.Find(Hud + "Info/Image"));
        Assert.Null(GameObject.Find(Hud + "Info/Off"));
        Device.Click(Hud + "Info/On");
        Assert.StartsWith("DailyQuaries :", Text(Hud + "Info/Image/Text"));
        Assert.NotNull(GameObject.Find(Hud + "Info/Off"));
        Assert.Null(GameObject.Find(Hud + "Info/On"));
        NoExceptions();
    }

    [Fact]
    public void PortalButtonSetsOnePortalInFrontOfTheBase()
    {
        GameJobTests.LoggedIn();
        Device.Click(Hud + "ChuanSongMen");
        // The second press must not add a second portal, so exactly one clone under Managers is
        // expected.
        Device.Click(Hud + "ChuanSongMen");
        Transform[] portals = GameObject.Find("Managers").transform.Cast<Transform>().Where(t => t.name == "Chuansongmen(Clone)").ToArray();
        Assert.Single(portals);
        // The portal is placed at a fixed position in front of the base, 0.3 along z.
        Assert.Equal(new Vector3(0, 0, 0.3f), portals[0].position);
        Assert.Contains("object Managers/Chuansongmen(Clone) at", Device.Screen());
        Device.Wait(4.1f);
        // After about four seconds the UIManager flag marking that the portal has gone is set.
        Assert.True(UIManager.Instance.ChuanSongMenDisappear);
    }

    [Fact]
    public void MoreGamesOpensItsLink()
    {
        GameJobTests.LoggedIn();
        Device.Click(Hud + "SelectBtnPanel/More");
        Assert.Contains("OpenURL https://itunes.apple.com/us/app/bloody-labs/id1192949996?l=zh&ls=1&mt=8", TestScene.Log);
    }

    [Fact]
    public void TabColoursBoldTitleAndCoinPulse()
    {
        GameJobTests.LoggedIn();
        Device.Click(Hud + "SelectBtnPanel/Recharge");
        Device.Click(Shop + "Btn_CaiLiaoChongZhi");
        Text chosen = GameObject.Find(Shop + "Btn_CaiLiaoChongZhi/Text").GetComponent<Text>();
        Text other = GameObject.Find(Shop + "Btn_TeHuiLiBao/Text").GetComponent<Text>();
        Assert.Equal(66, chosen.fontSize);
        Assert.Equal(new Color32(255, 0, 0, 255), chosen.GetComponent<UICustomTextGradient>().bottomColor);
        Assert.Equal(60, other.fontSize);
        Assert.Equal(new Color32(0, 0, 0, 255), other.GetComponent<UICustomTextGradient>().bottomColor);
        Assert.Equal(FontStyle.Bold, GameObject.Find(Shop + "Title").GetComponent<Text>().fontStyle);

        CoinImgControl coin = CoinImgControl.instance;
        // Resetting the coin's timer to zero starts its pulse from a known point, so the two waits
        // that follow land at known points in the pulse.
        coin.mytimer = 0;
        Device.Wait(0.2f);
        // About 0.2 s into the pulse the coin is scaled up to about 1.1, and by 0.5 s it is back
        // near 1.0.
        Assert.InRange(coin.coin_img.transform.localScale.x, 1.08f, 1.11f);
        Device.Wait(0.3f);
        Assert.InRange(coin.coin_img.transform.localScale.x, 0.98f, 1.03f);
    }

    [Fact]
    public void ArTipHidesOnceTheBaseMarkerIsPlacedArSwitchSwapsItsLabelsButtonsAnimate()
    {
        LoggedInInChinese();
        Transform marker = GameObject.Find("HitCubeParent").transform;
        // Moving the marker 10 units below the ground keeps the base from being placed, so after
        // 12 s the tip still asks for it.
        marker.position = new Vector3(0, -10, 0);
        Device.Wait(12);
        Assert.Equal("请在白色方框内点击放置指挥中心", Text("Canvas/XiaFangTiShi1/Text"));
        marker.position = Vector3.zero;
        Device.Wait(5.5f);
        // Once the marker is back at the origin, the tip object is destroyed within 5.5 s.
        Assert.Null(GameObject.Find("Canvas/XiaFangTiShi1"));

        Device.Click(Hud + "AR");
        // Each press of the AR button toggles between the Confirm and Start labels, and only one
        // of them exists at a time.
        Assert.Equal("确认", Text(Hud + "AR/AR_ch/Confirm"));
        Assert.Null(GameObject.Find(Hud + "AR/AR_ch/Start"));
        Device.Click(Hud + "AR");
        Assert.Equal("开始", Text(Hud + "AR/AR_ch/Start"));
        Assert.Null(GameObject.Find(Hud + "AR/AR_ch/Confirm"));

        Device.Click(Hud + "MatchButton");
        Assert.Equal("Play", GameObject.Find(Hud + "MatchButton").GetComponent<Animator>().CurrentClip);
        Device.Click(Hud + "CreateBtn_JiDi");
        // Pressing the base-creation button leaves it scaled to 1.6 on x and y.
        Assert.Equal(new Vector3(1.6f, 1.6f, 1), GameObject.Find(Hud + "CreateBtn_JiDi").transform.localScale);
        NoExceptions();
    }
}
