/*
 * Text hint panel registered in warGUI.GuiObj under myKey. It can set plain text, run a one-second
 * countdown coloured with NGUI colour codes, or call an OnTimingEnd callback after the countdown
 * time. It can also show a progress bar through m_Schedule, which is hidden from Awake until
 * updateProgressInf.
 */
using System;
using System.Collections;
using UnityEngine;

public class HintText : warGUI
{
    //个人提示内容
    public UILabel m_Content;
    public schedule m_Schedule;
    
    OnTimingEnd TimingEnd = null;

    void Awake()
    {
        if ( myKey != null )
        {
            warGUI.GuiObj.Add(myKey, this.gameObject);
        }
        if ( m_Schedule)
            m_Schedule.gameObject.SetActive(false);
    }

   
	//在预制里设定
    public void updateInf(string infText)
    {
        m_Content.text = infText;
    }
    //在cs文件里更新提示内容以及进度条参数
    public void updateInf(string infText, int timing)
    {
        // "%s" in infText is replaced by the red number each second: "Wait %s" with 3 shows 3, 2,
        // 1, and the label keeps the 1.
        StartCoroutine(newTimeing(infText,timing));
    }

    public void updateProgressInf( string startText, int timing)
    {
        m_Schedule.gameObject.SetActive(true);

        m_Content.text = "" + startText;
        // Hides the TextHint panel through HintManage while the progress text is written.
        HintManage.Instance.AddHintOther(HintManage.warGuiHint.TextHint, false, 0);
        m_Schedule.timeingAdd(timing, 1, 0);
    }

    public void updateInf(string startText, int timing, string endText)
    {
        StartCoroutine(newTimeing(startText, timing, endText));
    }

    public void updateInf( string startText, int timing, string endText, OnTimingEnd onTimingEnd )
    {
        updateInf( startText, timing, endText );
        // A null callback keeps whatever callback was stored before, which DoTimingEnd will then
        // run.
        if ( onTimingEnd != null )
            TimingEnd = onTimingEnd;
        // Invoke fires after timing seconds, as the last number's second ends; with timing 3 the
        // label shows 3, 2 and 1, and the callback follows the 1.
        Invoke( "DoTimingEnd", timing );
    }

    void DoTimingEnd()
    {
        if ( TimingEnd != null )
            TimingEnd();
    }

    IEnumerator newTimeing(string infText, int timing)
    {
        int newTiming = timing;
        while (newTiming > 0)
        {
            m_Content.text = infText.Replace("%s", "[ff0000]" + newTiming + "[ffffff]");
            yield return new WaitForSeconds(1.0f);
            newTiming -= 1;
        }
    }

    IEnumerator newTimeing(string startText, int timing, string endText)
    {
        int newTiming = timing;
        while (newTiming > 0)
        {
            m_Content.text = startText + "[ff0000]" + newTiming + "[ffffff]" + endText;
            yield return new WaitForSeconds(1.0f);
            newTiming -= 1;
        }
    }

    IEnumerator hideSchedule(int newtime)
    {
        yield return new WaitForSeconds(newtime);
        m_Schedule.gameObject.SetActive(false);
    }


}
