/*
 * On start, restores a remembered user name and a password kept in PlayerPrefs as Base64 of
 * Windows data-protection output for the current user. On click, checks the user name format and
 * starts the login coroutine on UnitInfo.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using System;
using System.Text;
using System.Security.Cryptography;

public class LoginPanel : MonoBehaviour
{
    /// <summary>
    /// 登陆界面的按钮
    /// </summary>
    public Button Login;
    public static LoginPanel instance;

    /// <summary>
    /// 账户
    /// </summary>
    public InputField username_filed;
    /// <summary>
    /// 密码
    /// </summary>
    public InputField password_filed;
    /// <summary>
    /// 记住账号密码
    /// </summary>
    public Toggle remenberName_tog;

    bool CanClick=true;//是否可以点击

    void Awake()
    {
        Login.onClick.AddListener(OnClickLogin);
        instance = this;
    }

   
    void Start()
    {
        /*****记住账号密码*****/
        if(PlayerPrefs.GetString("RememberUserName") == "true")
        {
            remenberName_tog.isOn=true;
            username_filed.text=PlayerPrefs.GetString("LastUserName");
            // Reverses the saved format: Base64 decode, unprotect with no extra entropy, then read
            // as UTF-8.
            password_filed.text=Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(PlayerPrefs.GetString("LastPassword")), null, DataProtectionScope.CurrentUser));
        }
    }

    private void OnClickLogin()
    {
        if(CanClick)
        {
            // An empty name fails both patterns, because each one requires at least one character.
            if (Regex.IsMatch(username_filed.text, @"^[\w\u4E00-\u9FA5\uF900-\uFA2D]+$") ||
            Regex.IsMatch(username_filed.text, @"^[A-Za-z0-9]+$"))
            {
                // The coroutine is started by name on UnitInfo, so it runs on that object's
                // lifetime.
                UnitInfo.instance.StartCoroutine("IsLogin");
                // Further clicks do nothing until CanDianJi resets the flag.
                CanClick=false;
            }
        }
        
        
    }

    public void CanDianJi()
    {
        CanClick=true;
    }
}
