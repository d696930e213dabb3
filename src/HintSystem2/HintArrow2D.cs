/*
 * NGUI view for the guide arrow that holds its tip label, flashing outline and text background; on
 * Awake it registers its GameObject in warGUI.GuiObj under myKey.
 */
using UnityEngine;

public class HintArrow2D : warGUI {

    //引导的提示箭头
    public Transform m_arrow;
    //提示
    public UILabel m_tips;
    //提示框的闪动轮廓
    public UISlicedSprite m_flashOutLine;
    //提示的背景框
    public UIWidget textBG;
    void Awake(){
        if ( myKey != null )
        {
            warGUI.GuiObj.Add(myKey, this.gameObject);
        }
    }
}
