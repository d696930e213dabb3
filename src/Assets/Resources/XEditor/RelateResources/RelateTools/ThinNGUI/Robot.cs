/*
 * Keeps the most recently started Robot as a static instance and, five seconds after Start, passes
 * its inspector-set userName to LoginGame.SetUserName.
 */
using GameProtocol;
using GameEnum;
using UnityEngine;

public class Robot : MonoBehaviour
{
    public bool robotMode;
    public string userName = string.Empty;
    private static Robot inst;

    public bool loginOK;
    public bool loginGame;

    public static Robot Instance
    {
        get{ return inst; }
    }

    void Start()
	{
        inst = this;
        Invoke("CheckUserName", 5);
    }

    void CheckUserName()
    {
        string curUserName = userName;
        LoginGame.SetUserName(curUserName);
    }
}
