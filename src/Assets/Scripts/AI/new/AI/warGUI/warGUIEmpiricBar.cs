/*
 * Shows the end-of-match experience bar. It adds the match's experience to the existing amount,
 * allows one level-up, then sets the slider and the level and experience labels, each only if
 * assigned.
 */
using UnityEngine;

/// <summary>
/// 结算界面的经验条: 原有经验加上本局获得的经验, 满了就升级, 显示等级与经验比率
/// </summary>
public class warGUIEmpiricBar : MonoBehaviour
{
    public UISlider m_ExpSlider;
    public UILabel m_LevelLabel;
    public UILabel m_ExpLabel;

    /// <summary>
    /// lev 等级, exp 原有经验, addExp 本局经验, levUpExp 升级所需经验
    /// </summary>
    public void fillScale(int lev, int exp, int addExp, int levUpExp)
    {
        int cur = exp + addExp;
        // At most one level-up. For lev 3, exp 80, addExp 150 and levUpExp 100, the bar shows
        // level 4 with 130/100 and a slider value of 1.3.
        if (levUpExp > 0 && cur >= levUpExp)
        {
            lev++;
            cur -= levUpExp;
        }
        if (m_ExpSlider)
        {
            // A levUpExp of 0 or less gives an empty bar and no level-up.
            m_ExpSlider.sliderValue = levUpExp > 0 ? (float)cur / levUpExp : 0f;
        }
        if (m_LevelLabel)
        {
            m_LevelLabel.text = lev.ToString();
        }
        if (m_ExpLabel)
        {
            m_ExpLabel.text = cur.ToString() + "/" + levUpExp.ToString();
        }
    }
}
