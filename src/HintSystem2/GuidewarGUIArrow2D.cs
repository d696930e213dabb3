/*
 * Places the shared guide arrow for one step. It reparents the registered Hint_Arrow object under
 * the GUI object named by arrowParents, then positions it, sizes its tip background and sets the
 * tip text. It also places and scales the flashing outline, then completes the step at once.
 */
using UnityEngine;

//引导箭头的父节点nGUI对象GUI_UIRoot_2D的子节点“HintManage"的节点名
public class GuidewarGUIArrow2D : GuideTrigger 
{
    public string arrowParents;
    //引导箭头的位置
    public Vector3 arrowV3;

    //箭头轮廓的位置
    public Vector3 outLineV3;
    /// <summary>
    /// Its visible length after NGUI symbol stripping sets the background width at 24 per character
    /// plus 80, with height 48; five characters give 200.
    /// </summary>
    public string tipsTxt;
    //轮廓大小
    public Vector3 outLineScaleV3;

    public override void StartTrigger( GuideModel model = null )
    {
        base.StartTrigger( model );
        // The arrow stays under this parent until GuideHintShow's ArrowHint hide moves it back
        // under HintManage.
        warGUI.GuiObj["Hint_Arrow"].transform.parent = warGUI.GuiObj[arrowParents].transform;
        //箭头位置
        warGUI.GuiObj["Hint_Arrow"].transform.localPosition = arrowV3;
        //背景ICON,按文字长度自动调整
        warGUI.GuiObj["Hint_Arrow"].GetComponent<HintArrow2D>().textBG.transform.localScale = new Vector3(NGUITools.StripSymbols(tipsTxt).Length*24+80, 48, 1);
        //tips状态
        warGUI.GuiObj["Hint_Arrow"].GetComponent<HintArrow2D>().m_tips.text = tipsTxt;
        //箭头轮廓
        warGUI.GuiObj["Hint_Arrow"].GetComponent<HintArrow2D>().m_flashOutLine.gameObject.transform.localPosition = outLineV3;
        //箭头轮廓的缩放比例
        warGUI.GuiObj["Hint_Arrow"].GetComponent<HintArrow2D>().m_flashOutLine.gameObject.transform.localScale = outLineScaleV3;
        OnGuideStepOk();
    }
}
