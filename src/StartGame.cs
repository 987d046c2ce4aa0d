using UnityEngine;

/// <summary>
/// 登录以后从登录界面进入游戏界面
/// </summary>
public class StartGame : MonoBehaviour
{
    public static StartGame instance;

    /// <summary>
    /// 登录界面：登录和注册面板
    /// </summary>
    public GameObject LoginUI;
    /// <summary>
    /// 游戏界面：战场上的按钮和面板
    /// </summary>
    public GameObject GameUI;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Called by UnitInfo once the player's base has loaded.
    /// </summary>
    public void EnterGame()
    {
        LoginUI.SetActive(false);
        GameUI.SetActive(true);
    }
}
