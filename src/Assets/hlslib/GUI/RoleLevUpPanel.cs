/*
 * Shows the level-up panel. SetData opens it, writes the level, and fills label, icon and name
 * slots from the unlock entries LvlUpInfoHelper returns for that level. Awake records the
 * instance, blanks every slot through clear, and makes a click on the panel hide it. Each entry's
 * kind picks a message template, and hero and trap entries also load an icon from Resources. The
 * message pass and the icon pass both walk the same entries in turn.
 */
using UnityEngine;
public class RoleLevUpPanel : MonoBehaviour {

    public UILabel lvl;
    public UILabel[] labs;
    public UITexture[] icon;
    public UILabel[]   name;
    public GameObject panel;
	
	/// <summary>
	/// Static handle set in Awake. It stays null until a panel has awoken, and a later Awake
	/// replaces it.
	/// </summary>
	static RoleLevUpPanel inst;
	public static RoleLevUpPanel Instance{
		get{
			return inst;	
		}
	}
	
	void Awake() {
		inst = this;
		clear();
        UIEventListener.Get(panel.gameObject).onClick = ClosePanel;
	}
	
	// Update is called once per frame
	void Update () {
	}
    void ClosePanel(GameObject go)
    {
        if (panel)
        {
            panel.SetActive(false);
        }
    }
    public void SetData(int lev)
    {
        if (panel)
        {
            panel.SetActive(true);
        }
        // Slots are blanked on every call, so text and icons from an earlier level do not remain
        // when this level has fewer entries.
        clear();
        string buffer = string.Empty;
        lvl.text = lev + "级";
        // lab advances once per entry whatever its kind, so entry k writes to labs[k] and icon[k].
        // The label and icon arrays need at least as many slots as there are entries.
        int lab = 0;
        int iconNum = 0;
        LvlUpInfoHelper.lvlInfo info = LvlUpInfoHelper.GetInfo(lev);
        if (info != null && info.infoLen.Count>0)
        {
            foreach (LvlUpInfoHelper.LevInfoType levtype in info.infoLen.Keys)
            {
                if (levtype == LvlUpInfoHelper.LevInfoType.PVE)
                {
                    buffer = "PVE塔防关卡进度:第" + info.infoLen[levtype] + "关已经开启.新的怪物正在等待你的挑战!";
                    labs[lab].text = buffer;
                }
                if (levtype == LvlUpInfoHelper.LevInfoType.NEW)
                {
                    buffer = "新功能--"+ info.infoLen[levtype] + "已经开启.快去体验下新功能吧!";
                    labs[lab].text = buffer;
                }
                if (levtype == LvlUpInfoHelper.LevInfoType.TASK)
                {
                    // For task entries the stored string is shown unchanged after the fixed
                    // prefix.
                    buffer = info.infoLen[levtype];
                    labs[lab].text = "您的日常任务每天可提交数量提升为"+ buffer;
                }
                if (levtype == LvlUpInfoHelper.LevInfoType.HERO)
                {
                    // The entry string is parsed as a hero id. The icon path is GUI/Icon/ plus
                    // that hero's iconName plus _head_red.
                    HeroAttrDefault attrItem = HeroAttrHelper.GetHeroAttr(int.Parse(info.infoLen[levtype]));
                    icon[lab].mainTexture = Resources.Load("GUI/Icon/" + attrItem.iconName + "_head_red") as Texture2D;
                    icon[lab].enabled = true;
                    buffer = attrItem.name;
                    labs[lab].text = "你获得了新职业--"+ buffer + "快去选择新职业出战吧!";
                }
                if (levtype == LvlUpInfoHelper.LevInfoType.TRAP)
                {
                    // A comma marks an upgrade given as old,new trap ids. For example, "3,4"
                    // reports trap 3 upgraded to trap 4. Without a comma the string is a single
                    // trap id.
                    if (info.infoLen[levtype].Contains(","))
                    {
                        string[] traps = info.infoLen[levtype].Split(',');
                        TrapItem item = TrapItemHelper.GetTrapInfoByXml(int.Parse(traps[0]));
                        TrapItem itemNext = TrapItemHelper.GetTrapInfoByXml(int.Parse(traps[1]));
                        buffer = "恭喜你!" + item.name + "已经升级为" + itemNext.name + ".快去塔防中体验一下新陷阱的新玩法吧!";
                        labs[lab].text = buffer;
                    }
                    else
                    {
                        TrapItem item = TrapItemHelper.GetTrapInfoByXml(int.Parse(info.infoLen[levtype]));
                        buffer = "恭喜你!获得了新陷阱--" + item.name;
                        labs[lab].text = buffer;
                    }
                    
                }
                lab++;
            }

        }
        if (info != null)
        {
            // iconNum is set back to 0 at the start of each entry, so every hero or trap entry
            // writes to slot 0. The last such entry is what stays shown there.
            foreach (LvlUpInfoHelper.LevInfoType levtype in info.infoLen.Keys)
            {
                iconNum = 0;
                if (levtype == LvlUpInfoHelper.LevInfoType.HERO)
                {
                    HeroAttrDefault attrItem = HeroAttrHelper.GetHeroAttr(int.Parse(info.infoLen[levtype]));
                    icon[iconNum].mainTexture = Resources.Load("GUI/Icon/" + attrItem.iconName + "_head_red") as Texture2D;
                    icon[iconNum].enabled = true;
                    name[iconNum].text = attrItem.name;
                }
                if (levtype == LvlUpInfoHelper.LevInfoType.TRAP)
                {
                    if (info.infoLen[levtype].Contains(","))
                    {
                        string[] traps = info.infoLen[levtype].Split(',');
                        TrapItem item = TrapItemHelper.GetTrapInfoByXml(int.Parse(traps[0]));
                        TrapItem itemNext = TrapItemHelper.GetTrapInfoByXml(int.Parse(traps[1]));
                        // Upgrade entries show the new trap's name and its icon, loaded from
                        // GUI/Icon/Trap/.
                        name[iconNum].text = itemNext.name;
                        icon[iconNum].mainTexture = Resources.Load("GUI/Icon/Trap/" + itemNext.icon) as Texture2D;
                        icon[iconNum].enabled = true;
                    }
                    else
                    {
                        TrapItem item = TrapItemHelper.GetTrapInfoByXml(int.Parse(info.infoLen[levtype]));
                        icon[iconNum].mainTexture = Resources.Load("GUI/Icon/Trap/" + item.icon) as Texture2D;
                        icon[iconNum].enabled = true;
                        name[iconNum].text = item.name;
                    }
                }
                iconNum++;
            }
        }
    }
    /// <summary>
    /// Empties every label and name text and disables each icon that exists. The panel's own active
    /// state is left as it is.
    /// </summary>
    public void clear()
    {
        foreach (UILabel lab in labs)
        {
            lab.text = string.Empty;
        }
        foreach (UILabel na in name)
        {
            na.text = string.Empty;
        }
        foreach (UITexture ic in icon)
        {
            if (ic)
            {
                ic.enabled = false;
            }
        }
    }
}
