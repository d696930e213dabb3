/*
 * Sets the sprite names of its fixed icon widgets from a list of names, and registers itself in
 * warGUI.GuiObj under myKey on Awake.
 */
using UnityEngine;

public class HintIconList : warGUI {
    //fps 操作提示
    public UIFilledSprite[] IconList;

    void Awake()
    {
        if ( myKey != null )
        {
            warGUI.GuiObj.Add(myKey, this.gameObject);
        }
    }

    public void updateInf(string[] iconName)
    {
        // Extra names beyond IconList are only logged, and icons past the end of iconName keep
        // their previous sprites.
        for ( int i = 0; i < iconName.Length; i++ )
        {
            if ( i < IconList.Length )
            {
                IconList[i].spriteName = iconName[i];
            }
            else
            {
                Debug.Log("预制的图标少了！！");
            }
        }
    }
}
