/*
 * Binds the local player's fight props to icon slots by index. propList fills slot i from
 * m_PropItems[i], names that slot's GameObject after the item id, and hooks the click and press
 * handlers. UpdatePropItemNum later finds a slot by parsing that name back into an id, and a click
 * uses the same name to ask the player to use the prop. Both rely on the names that propList sets.
 */
using UnityEngine;

public class warGUIPropIcon : warGUI {

    static warGUIPropIcon inst;
    public static warGUIPropIcon Instance
    {
        get { return inst; }
    }
      

    // 道具icon list
    public warGUIIcon[] propIconList;
        
    // Use this for initialization
    void Awake()
    {
        inst = this;
    }

    public void propList()
    {
        PlayerInfo player = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();

        // Requires propIconList to have at least as many slots as the player has prop entries.
        for(int i = 0 ; i < player.m_PropItems.Count ; i ++)
        {
            PlayerInfo.PropFightItem item = player.m_PropItems[i];
            if (item != null)
            {
                // 配表解析
                PropItem prop = PropItemHelper.GetGamePropItem(item.itemId);

                // 绑点
                GameObject iconObj = propIconList[i].gameObject;
                // The item id is stored as the object name; UpdatePropItemNum and ClickSkillIcon
                // parse it back.
                iconObj.name = item.itemId.ToString();
                UIEventListener.Get(iconObj).onClick = ClickSkillIcon;
                UIEventListener.Get(iconObj).onPress = PressSkillIcon;
                
                if (prop != null)
                {
                    // 道具icon


                    propIconList[i].TextureElement.mainTexture = Resources.Load("GUI/Icon/" + prop.iconName) as Texture2D;
                    
                    // 回复cd图片
                    propIconList[i].coolElement.fillAmount = 0;

                    //非装备道具数量
                    if (item.cnt > 1)
                    {
                        // A count is shown only for stacks above one, and the number is the
                        // player's total for that prop id rather than item.cnt.
                        propIconList[i].NumElement.text = player.GetPropItemNum(prop.propId).ToString();
                    }

                }

            }

        }

    }

    public void UpdatePropItemNum(int itemId , int itemNum , float cdTime)
    {
        for (int i = 0; i < propIconList.Length; i++)
        {
            GameObject iconObj = propIconList[i].gameObject;
            int ii = 0;
            // A name that does not parse yields 0.
            int.TryParse(iconObj.name, out ii);
            if (ii == itemId)
            {
                // With items left, the count is shown if above one and the cooldown is filled and
                // run; with none left, the count is cleared and the texture greyed.
                if (itemNum > 0)
                {
                    //icon下方显示该物品的数量
                    if (itemNum > 1)
                    {
                            propIconList[i].NumElement.text = itemNum.ToString();
                    }
                    else
                    {
                            propIconList[i].NumElement.text = "";
                    }
                    //出现回复cd图片
                    propIconList[i].coolElement.fillAmount = 1;

                    //回复
                    UpdateCDtime(i, cdTime);                           
                }
                else
                {
                    propIconList[i].NumElement.text = "";
                    //icon置灰处理
                    propIconList[i].TextureElement.shader = ResourcePath.Shader_Gray;
                }
            }
        }
    }

    public void UpdateCDtime(int i, float cdTime)
    {
        // UpdatePropItemNum sets the fill to 1 just before calling this, and the tween then runs
        // over cdTime seconds.
        TweenFlot.Begin(propIconList[i].coolElement.gameObject, cdTime, 1, 0);
    }

    private void PressSkillIcon(GameObject go,bool isPress)
    {
        // While a prop icon is held, both joysticks are told that another button is pressed;
        // releasing it clears both.
        if (isPress)
        {
            warGUIInPut.Instance.m_JoystickLeft.SetOtherButton(true);
            warGUIInPut.Instance.m_JoystickRight.SetOtherButton(true);
        }
        else
        {
            warGUIInPut.Instance.m_JoystickLeft.SetOtherButton(false);
            warGUIInPut.Instance.m_JoystickRight.SetOtherButton(false);
        }        
    }

    //使用道具
    private void ClickSkillIcon(GameObject go)
    {
        PlayerInfo player = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
        // The prop is used only when CheckCanUseProp passes for the id parsed from the icon's
        // name.
        if (player != null && player.CheckCanUseProp(int.Parse(go.name)))
        {
            player.m_RoleAttribute.UseProp(int.Parse(go.name));
        }
    }
}
