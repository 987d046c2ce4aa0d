/*
 * Sends register and login requests as "0|id,password" and "1|id,password" through ClientSocket's
 * send queue. It shows the server's replies, which ClientSocket routes back to Register and Login.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginManage : MonoBehaviour
{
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
        ClientSocket.sendMessageList.Add("0|" + userIdInput.text + "," + passWordInput.text);
    }

    public void OnClickLogin()
    {
        ClientSocket.sendMessageList.Add("1|" + userIdInput.text + "," + passWordInput.text);
    }

    public void Register(string s)
    {
        messageText.text = s;
    }

    public void Login(string s)
    { 
        messageText.text = s;
        // Only the exact reply "ok" marks the player logged in and opens the match panel; any
        // other reply is only shown.
        if (s == "ok")
        {
            isLogin = true;
            matchGo.SetActive(true);
        }
    }
}
