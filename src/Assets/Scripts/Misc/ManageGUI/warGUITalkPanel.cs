/*
 * Chat panel that registers its object in warGUI.GuiObj under myKey and adds each message to a
 * single label.
 */
using UnityEngine;

/// <summary>
/// 聊天板UI消息面板
/// 继承自warGUI
/// </summary>
public class warGUITalkPanel : warGUI
{
    public enum warGUItalker
    {
        /// <summary>
        /// 系统
        /// </summary>
        Talker_System = 0,
        /// <summary>
        /// 玩家
        /// </summary>
        Talker_Palyer = 1,
        /// <summary>
        /// 团队
        /// </summary>
        Talker_Team = 2
    }

    static warGUITalkPanel inst;
    public UILabel TextBox;

    public static warGUITalkPanel Instance
    {
        get
        {
            return inst;
        }
    }

    void Awake()
    {
        inst = this;
        //左下消息面板
        if (myKey != null)
        {
            warGUI.GuiObj.Add(myKey, this.gameObject);
        }
    }

    public void UpdateInf(warGUItalker model, string massage)
    {
        // Each message goes on a new line of the same text, and the talker kind does not change
        // the output.
        TextBox.text += "\n" + massage;
    }



}
