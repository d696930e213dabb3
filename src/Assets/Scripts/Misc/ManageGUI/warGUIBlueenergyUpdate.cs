/*
 * Shows the local character's energy as a slider ratio and a whole-number current/max label. Other
 * code reaches it through the static Instance, which is set in Awake and cleared in OnDestroy.
 */
using UnityEngine;

/// <summary>
/// 战斗中本地角色的能量 (MP) 条: energyRefresh 刷新比率与数值文本
/// </summary>
public class warGUIBlueenergyUpdate : warGUI
{
    static warGUIBlueenergyUpdate inst;
    public UISlider _energy;//能量条
    public UILabel mpValue;//能量数值

    public static warGUIBlueenergyUpdate Instance
    {
        get { return inst; }
    }

    void Awake()
    {
        inst = this;
        if (!_energy)
        {
            _energy = GetComponentInChildren<UISlider>();
        }
    }

    void OnDestroy()
    {
        if (inst == this)
        {
            inst = null;
        }
    }

    /// <summary>
    /// 能量刷新
    /// </summary>
    public void energyRefresh(float newValue, float maxValue)
    {
        // Example: 120 of max 100 clamps to 100, filling the bar and showing "100/100". A value of
        // 45.7 shows as 45 because the cast truncates, and max 0 gives an empty bar.
        newValue = Mathf.Clamp(newValue, 0f, maxValue);
        if (_energy)
        {
            _energy.sliderValue = maxValue > 0 ? newValue / maxValue : 0f;
        }
        if (mpValue)
        {
            mpValue.text = ((int)newValue).ToString() + "/" + ((int)maxValue).ToString();
        }
    }
}
