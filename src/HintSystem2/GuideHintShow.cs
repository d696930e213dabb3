/*
 * Shows or hides one hint panel, chosen by m_hintPanel, when its guide step starts. For the text
 * and picture panels it first writes m_content, and for the picture panel also m_picName and
 * m_picScale, into the matching registered GUI object. For the arrow it returns the arrow under
 * the HintManage node when hiding. It then passes the show or hide request to HintManage.
 */
using UnityEngine;
using System.Collections;

public class GuideHintShow : GuideTimerTrigger
{
    public HintManage.warGuiHint m_hintPanel = new HintManage.warGuiHint();
    public bool m_GvWay = false;
    public string m_content;
    public string m_picName;
    public Vector3 m_picScale;
    public bool m_onOff = true;

    public override void StartTrigger(GuideModel model = null)
    {
        CancelInvoke("OnGuideStepOk");
        base.StartTrigger(model);

        // Content is written only when showing; the arrow is only reset when hiding.
        switch(m_hintPanel){
            case HintManage.warGuiHint.oldCat:
                if (m_onOff)
                    warGUI.GuiObj["Hint_OldCatPanel"].GetComponent<HintText>().updateInf(""+m_content);
                break;
            
            case HintManage.warGuiHint.TextHint:
                if (m_onOff)
                    warGUI.GuiObj["Hint_Text"].GetComponent<HintText>().updateInf(""+m_content);
                break;
            
            case HintManage.warGuiHint.PicTextHint:
                if (m_onOff)
                {
                    warGUI.GuiObj["Hint_PicText"].GetComponent<HintPicText>().updateInf(""+m_content, m_picName);
                    warGUI.GuiObj["Hint_PicText"].GetComponent<HintPicText>().m_Icon.transform.localScale = m_picScale;
                }
                break;

            case HintManage.warGuiHint.ArrowHint:
                if (!m_onOff)
                {
                    // Undoes the reparenting done by GuidewarGUIArrow2D, placing the arrow at the
                    // origin of HintManage.
                    warGUI.GuiObj["Hint_Arrow"].transform.parent = warGUI.GuiObj["HintManage"].transform;
                    warGUI.GuiObj["Hint_Arrow"].transform.localPosition = new Vector3(0, 0, 0);
                }
                break;

        }

        // AddHintGv shows the panel without hiding the previous one and, called with two
        // arguments, never auto-hides. AddHintOther first hides the last panel it showed and
        // auto-hides after (int)m_InvokeTime seconds, so 2.7 gives 2 seconds and anything below 1
        // gives no auto-hide.
        if (m_GvWay)
        {
            HintManage.Instance.AddHintGv(m_hintPanel, m_onOff);
        }
        else
        {
            HintManage.Instance.AddHintOther(m_hintPanel, m_onOff, (int)m_InvokeTime);
        }

        InvokTime();
    }

    IEnumerator InvokTime()
    {
        yield return new WaitForSeconds(m_InvokeTime + 0.5f);
        OnGuideStepOk();
    }
}
