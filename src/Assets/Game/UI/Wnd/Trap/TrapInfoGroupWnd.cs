/*
 * One row of trap icons for a single trap type. InitTrapList binds each trap to the icon at the
 * same index, greys out traps the user does not own, and routes icon clicks to the owning
 * TrapAttributeWnd. UpdateInfo redoes the owned or greyed look after the user's traps change.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrapInfoGroupWnd : MonoBehaviour {
    private TrapAttributeWnd trapAttrWnd;

    public IconInfoWnd[] showTrapInfos;

    public void InitTrapList(TrapAttributeWnd trapAttrWnd, List<TrapItem> trapList)
    {
        this.trapAttrWnd = trapAttrWnd;

        // showTrapInfos needs at least as many icons as trapList has entries, since both are
        // indexed by i.
        for (int i = 0; i < trapList.Count; i++)
        {
            Texture2D texture = Resources.Load("GUI/Icon/Trap/" + trapList[i].icon) as Texture2D;
            showTrapInfos[i].icon.mainTexture = texture;
            TrapItem userTrap = TrapItemHelper.GetUserTrapItem(trapList[i].trapId);
            if (userTrap != null)
            {
                showTrapInfos[i].icon.color = new Color(255, 255, 255);
                showTrapInfos[i].iconName.text = trapList[i].name;
            }
            else
            {
                showTrapInfos[i].icon.color = new Color(80 / 255f, 80 / 255f, 80 / 255f);
                // [707070] and [-] are NGUI colour tags that grey the name and then restore the
                // previous colour.
                showTrapInfos[i].iconName.text = "[707070]" + trapList[i].name + "[-]";
            }
            showTrapInfos[i].item = trapList[i];
            UIEventListener.Get(showTrapInfos[i].gameObject).onClick += OnSelectTrap;
        }
    }

    public void UpdateInfo()
    {
        // Every icon in showTrapInfos must already carry a TrapItem from InitTrapList.
        foreach (IconInfoWnd icon in showTrapInfos)
        {
            TrapItem userTrap = TrapItemHelper.GetUserTrapItem((icon.item as TrapItem).trapId);
            if (userTrap != null)
            {
                icon.icon.color = new Color(255, 255, 255);
                icon.iconName.text = (icon.item as TrapItem).name;
            }
            else
            {
                icon.icon.color = new Color(80 / 255f, 80 / 255f, 80 / 255f);
                icon.iconName.text = "[707070]" + (icon.item as TrapItem).name + "[-]";
            }
        }
    }

    public void OnSelectTrap(GameObject go)
    {
        trapAttrWnd.OnSelectTrap(go.GetComponent<IconInfoWnd>());
    }

    public void SelectFirst()
    {
        OnSelectTrap(showTrapInfos[0].gameObject);
    }
}
