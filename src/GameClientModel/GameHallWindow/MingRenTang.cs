/*
 * A hall-of-fame row showing rank, user, level, score and a title taken from the score. Clicking
 * the row opens the shared popup menu for that user name, and losing selection hides it.
 */
using System;
using UnityEngine;

public class MingRenTang : MonoBehaviour
{
    public UILabel rank;
    public UILabel userName;
    public UILabel userLvl;
    public UILabel rankData;
    public UILabel title;

    public UISprite topIcon;

    public Color nochangeColor;
    public Color top1;
    public Color top2;
    public Color top3;
    TopPopupMenu menu;
    void Awake()
    {
        UIEventListener.Get(gameObject).onClick = OnTopDataClick;
        UIEventListener.Get(gameObject).onSelect = OnTopDataSelect;
    }

    void OnTopDataClick(GameObject obj)
    {
        menu.gameObject.SetActive(true);
        menu.MenuStatus(userName.text);
    }

    void OnTopDataSelect(GameObject obj, bool select)
    {
        if (!select)
        {
            menu.gameObject.SetActive(select);
        } 
    }

    #region 名人堂相关
    public void SetData(TopData td, int idx, TopPopupMenu menu)
    {
        this.menu = menu;
        // Indices 0–2 are the top three. Their rank number is replaced by the sprite
        // icon_mrt_No1..3 and the labels take the top1–top3 colors, so idx 1 gives icon_mrt_No2
        // and top2.
        if (idx > 2)
        {
            rank.text = td.rankNew+"";
        }
        else
        {
            rank.gameObject.SetActive(false);
            topIcon.gameObject.SetActive(true);
            topIcon.spriteName = "icon_mrt_No" + (idx + 1);
            Color color = top1;
            if (idx == 1)
            {
                color = top2;
            }
            else if (idx == 2)
            {
                color = top3;
            }
            title.color = rankData.color = userLvl.color = userName.color = color;
        }
        userName.text = td.userName;
        userLvl.text = td.userLvl;
        rankData.text = td.rankData;
        // rankData must parse as an integer, or Int32.Parse throws.
        title.text = TitleDefine.GetTitle(TitleDefine.TitleType.Match, Int32.Parse(td.rankData));
    }
    #endregion
}
