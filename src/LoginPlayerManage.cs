/*
 * Holds the current player's id, 1 by default, and user name in a static instance.
 */
using UnityEngine;

public class LoginPlayerManage : MonoBehaviour
{
    public static LoginPlayerManage _instance;

    public int playerID = 1;
    public string playerUserName = string.Empty;

    private void Awake()
    {
        _instance = this;
    }
}
