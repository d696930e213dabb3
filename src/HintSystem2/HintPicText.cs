/*
 * Icon-and-text hint panel registered in warGUI.GuiObj under myKey. updateInf sets the icon and
 * text together, while undateInf sets the icon and runs a per-second countdown in the label.
 */
using UnityEngine;
using System.Collections;

public class HintPicText : warGUI {
    //个人提示框图标
    public UIFilledSprite m_Icon;
    //个人提示内容
    public UILabel m_Content;

    void Awake()
    {
        if ( myKey != null )
        {
            warGUI.GuiObj.Add(myKey, this.gameObject);
        }
    }

    public void updateInf(string hintContent, string picName)
    {
        m_Content.text = "" + hintContent;
        m_Icon.spriteName = picName;
    }

    public void undateInf(string picName, string startText, int timing, string endText)
    {
        m_Icon.spriteName = picName;
        StartCoroutine(newTimeing(startText,timing,endText));
    }

    /// <summary>
    /// Counts down only while the value is above 15: timing 18 shows startText+18+endText, then 17,
    /// then 16, one second apart, and the label keeps the 16 text. Each call starts another
    /// coroutine without stopping earlier ones.
    /// </summary>
    IEnumerator newTimeing(string startText, int timing, string endText)
    {
        int newTiming = timing;
        while (newTiming > 15)
        {
            m_Content.text = startText + newTiming + endText;
            yield return new WaitForSeconds(1.0f);
            newTiming -= 1;
        }
    }
}
