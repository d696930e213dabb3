/*
 * Animates the point-capture bar toward a value in -1..1 at a speed that makes it arrive in the
 * given time. The fill shows the magnitude and the colour shows the sign.
 */
using UnityEngine;

/// <summary>
/// 占点进度条: value 为 -1..1, 长度为其绝对值, 正负各用一种阵营颜色, 在给定时间内渐变过去
/// </summary>
public class WarGUIModePointEnergy : warGUI
{
    static WarGUIModePointEnergy inst;
    public GameObject m_Column;
    public UISprite m_EnergyBar;
    public Color m_PositiveColor = Color.red;
    public Color m_NegativeColor = Color.blue;

    private float m_Value;
    private float m_Target;
    private float m_Speed;

    public static WarGUIModePointEnergy Instance
    {
        get
        {
            return inst;
        }
    }

    void Awake()
    {
        inst = this;
    }

    public void EnergyColumn(bool show)
    {
        showGameObj(m_Column, show);
    }

    public void EnergyValue(float time, float value)
    {
        m_Target = Mathf.Clamp(value, -1.0f, 1.0f);
        if (time <= 0.0f)
        {
            m_Value = m_Target;
            Refresh();
        }
        else
        {
            // Example: going from 0.2 to -0.6 over 2 s gives a speed of 0.4 per second. The bar
            // empties, takes the negative colour past zero and grows to 0.6.
            m_Speed = Mathf.Abs(m_Target - m_Value) / time;
        }
    }

    void Update()
    {
        if (m_Value != m_Target)
        {
            // MoveTowards never overshoots, so the value lands exactly on the target and Update
            // stops refreshing.
            m_Value = Mathf.MoveTowards(m_Value, m_Target, m_Speed * Time.deltaTime);
            Refresh();
        }
    }

    private void Refresh()
    {
        if (m_EnergyBar)
        {
            m_EnergyBar.fillAmount = Mathf.Abs(m_Value);
            m_EnergyBar.color = m_Value >= 0.0f ? m_PositiveColor : m_NegativeColor;
        }
    }
}
