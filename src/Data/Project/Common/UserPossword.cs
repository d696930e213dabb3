/*
 * Fills the static m_Account map with accounts "test0" to "test99", each given a six-digit
 * password from a cryptographic random source. A name that is already present keeps its existing
 * password.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;

public class UserPossword : MonoBehaviour
{
    public static Dictionary<string, string> m_Account = new Dictionary<string, string>();
    private static readonly RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
    //生成6位数随机密码 
    private static string BorthPossword()
    {
        string possword = string.Empty;
        byte[] buffer = new byte[1];
        for (int i = 0; i < 6; i++)
        {
            do
            {
                rng.GetBytes(buffer);
            } while (buffer[0] >= 250);
            int ran2 = buffer[0] % 10;
            possword += string.Empty + ran2;
        }
        return possword;
    }

    public static void StartBorth()
    {
        string account = string.Empty;
        string possword = string.Empty;

        //两种方式 账号都相等 密码随机
        //          让账号不变  密码随机
        for (int i = 0; i < 100; i++)
        {
            account = "test" + i;
            possword = BorthPossword();

            if (!m_Account.ContainsKey(account))
            {
                m_Account.Add(account, possword);
            }
        }

    }
}
