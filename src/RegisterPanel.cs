/*
 * Checks the register form on click. If it passes, it starts the IsRegister coroutine on
 * UnitInfo.instance; if not, it shows a bilingual error in XiaFangTiShi and hides it three seconds
 * later. Awake sets the static instance.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class RegisterPanel : MonoBehaviour
{
    public InputField username_input;
    public InputField password_input;
    public InputField password_input_again;
    public Button register;

    public static RegisterPanel instance;
    private void Awake()
    {
        register.onClick.AddListener(OnClickRegister);
        instance = this;
    }
    private void OnClickRegister()
    {
        // The name must be non-empty and contain only word characters or characters in the listed
        // CJK ranges. Both password fields must match exactly, which two empty fields also do.
        if ((Regex.IsMatch(username_input.text, @"^[\w\u4E00-\u9FA5\uF900-\uFA2D]+$") || Regex.IsMatch(username_input.text, @"^[A-Za-z0-9]+$")) && password_input.text == password_input_again.text)
        {
            UnitInfo.instance.StartCoroutine("IsRegister");
        }
        else
        {
            UnitInfo.instance.XiaFangTiShi.SetActive(true);
            UnitInfo.instance.XiaFangTiShi.transform.GetChild(0).GetComponent<Text>().text =
            ChangeLanguage.isOnClickBtn_Chinese ? "用户名格式错误或两次密码输入不一样" : "Illegal username or two codes are different";
            Invoke("HideXiaFangTiShi", 3f);
        }
    }
    public void HideXiaFangTiShi()
    {
        UnitInfo.instance.XiaFangTiShi.SetActive(false);
    }
}
