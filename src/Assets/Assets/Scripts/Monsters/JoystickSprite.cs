/*
 * Publishes its GameObject through a static on Awake. On destroy it clears that static only if it
 * still points to this object, so a newer copy stays registered.
 */
using UnityEngine;

/// <summary>
/// 摇杆头的图: 挂在界面上, 让动态生成的摇杆找到它
/// </summary>
public class JoystickSprite : MonoBehaviour
{
    public static GameObject m_JoystickSpirte;

    void Awake()
    {
        m_JoystickSpirte = gameObject;
    }

    void OnDestroy()
    {
        if (m_JoystickSpirte == gameObject)
        {
            m_JoystickSpirte = null;
        }
    }
}
