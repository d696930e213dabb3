/*
 * ScanKey calls the abstract KeyActive when the mapped Input Manager button goes down, otherwise
 * when the fallback KeyCode does; an empty mapping or KeyCode.None skips that check.
 */
using UnityEngine;

public abstract class KeyProcess : MonoBehaviour
{
    /// <summary>
    /// 通常模式（绑定到input manager)
    /// </summary>
    internal string keyMapping = string.Empty;
    /// <summary>
    /// 非inputManager模式，使用Input.getKeyDown判断
    /// </summary>
    internal KeyCode clickKey = KeyCode.None;

    public abstract void KeyActive();

    public virtual void ScanKey()
    {
        if (keyMapping != string.Empty && Input.GetButtonDown(keyMapping))
        {
            KeyActive();
        }
        else if (clickKey != KeyCode.None && Input.GetKeyDown(clickKey))
        {
            KeyActive();
        }
    }
}
