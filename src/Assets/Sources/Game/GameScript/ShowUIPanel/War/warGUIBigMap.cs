/*
 * A floating war panel that adds its GameObject to warGUI.GuiObj under myKey when myKey is set. It
 * shows or hides by toggling the big-map camera held by warGUIMap.
 */
using UnityEngine;

public class warGUIBigMap : warGUIFloat
{
    private static warGUIFloat  inst;
    //大地图
    public UITexture m_BigMap;
    public static warGUIFloat Instance
    {
        get { return inst; }
    }
    void Awake()
    {
        inst = this;
        if( myKey != null )
        {
            warGUI.GuiObj.Add(myKey,gameObject);
        }
    }

    public override void ShowPanel()
    {
        warGUIMap.Instance.BigCamera.SetActive(true);
    }
    public override void HidePanel()
    {
        warGUIMap.Instance.BigCamera.SetActive(false);
    }
}
