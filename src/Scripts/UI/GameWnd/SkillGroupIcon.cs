/*
 * A skill icon with single selection across all icons. A static slot holds the currently selected
 * icon: selecting an icon hides the previous holder's highlight and takes the slot, while
 * deselecting or destroying the holder empties it. Clicks are ignored while the icon is disabled.
 */
using JALMENO.RPC;
using UnityEngine;

public class SkillGroupIcon : PropShow
{
    public SkillItem skillItem;
    private static SkillGroupIcon cache;
    public delegate void OnSkillIconSelect(SkillGroupIcon icon);
    public static SkillGroupIcon Select
    {
        get
        {
            return cache;
        }
        set
        {
            cache = value;
        }
    }

    private void OnDestroy()
    {
        if (cache == this)
            cache = null;
    }
    public bool selected;

    public OnSkillIconSelect OnIconSelect;
    protected bool enable = true;
    public void SelectShow(bool s)
    {
        // The previous holder's highlight is set to the opposite of s, so selecting this icon
        // hides another icon's mark.
        if (null != cache && cache.select)
            cache.select.SetActive(!s);
        if (select)
            select.SetActive(s);
        if (s)
        {
            cache = this;
            selected = true;
        }
        else
        {
            selected = false;
            if (cache == this)
                cache = null;
        }
    }

    public void SetEnable(bool en)
    {
        enable = en;
        // Disabling also deselects, which releases the static slot if this icon held it.
        if (!en)
            SelectShow(false);
    }

    public override void OnThisClick(GameObject obj)
    {
        if (!enable) return;
        SelectShow(true);
        if (OnIconSelect != null) OnIconSelect(this);
    }

    public void SetData(SkillItem skillItem, OnSkillIconSelect select)
    {
        // The callback is added with +=, so calling SetData again without reset keeps the earlier
        // handlers as well.
        OnIconSelect += select;
        this.skillItem = skillItem;
        icon.mainTexture = Resources.Load("GUI/Icon/skill/" + skillItem.icon) as Texture2D;
        icon.enabled = true;
    }

    public void reset()
    {
        skillItem = null;
        OnIconSelect = null;
        icon.enabled = false;
        select.SetActive(false);
    }
}
