using UnityEngine;
using UnityEngine.UI;

public class LoginManage : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last instance to wake wins. ClientSocket routes server codes "0" and
    /// "1" to Register and Login.
    /// </summary>
    public static LoginManage _instance;
    public InputField userIdInput;
    public InputField passWordInput;
    public Text messageText;
    public GameObject matchGo;

    public bool isLogin = false;

    private void Awake()
    {
        _instance = this;
    }

    public void OnClickRegister()
    {

    }

    public void OnClickLogin()
    {

    }

    public void Register(string s)
    {

    }

    public void Login(string s)
    { 
    }
}
