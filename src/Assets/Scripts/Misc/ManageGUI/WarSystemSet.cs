/*
 * Holds the battle settings panel. PressSet shows or hides the settings page, and the slider
 * callback hooked up in Awake saves and applies each new sensitivity.
 */
using UnityEngine;

/// <summary>
/// 战斗中的系统设置面板: 设置页的开关, 视角灵敏度(滑条值为灵敏度的一半, 存在 PlayerPrefs "sensitivity")
/// </summary>
public class WarSystemSet : MonoBehaviour
{
    private static WarSystemSet inst;
    public UISlider _SensitivityValue;
    public GameObject m_SetPage;

    public static WarSystemSet Instance
    {
        get { return inst; }
    }

    void Awake()
    {
        inst = this;
        if (_SensitivityValue)
        {
            _SensitivityValue.onValueChange += OnSensitivityChange;
        }
    }

    /// <summary>
    /// 打开/关闭设置页
    /// </summary>
    public void PressSet(bool isSet)
    {
        warGUI.showGameObj(m_SetPage, isSet);
    }

    private void OnSensitivityChange(float value)
    {
        // Example: a slider value of 0.75 stores and applies a sensitivity of 1.5.
        float sensitivity = value * 2;
        PlayerPrefs.SetFloat("sensitivity", sensitivity);
        if (PlayerInPut.Instance)
        {
            PlayerInPut.Instance._SensitivityValue = sensitivity;
        }
    }
}
