/*
 * Runs the trap-placement phase of the HUD before battle through a single instance.
 * trapSelect(List) fills the trap icon slots with textures and crystal costs and builds
 * m_trapList, the map from trap id to icon object that the highlight and animation methods later
 * look up. Clicking an icon or the set button forwards to the local player's trap control, and the
 * start button begins the battle and hands the HUD over to the skill and prop icons. The one-key
 * button runs LoadCustomTrap as a coroutine that places a saved layout one trap at a time, and
 * mSettingTraps blocks the set and start buttons until it ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Utils;

	public class warGUITrap : warGUI 
	{

	public warGUIIcon[] trapIconList; 

	public GameObject setButton;
	public GameObject startButton;
	public GameObject onekeySetButton;

	/// <summary>
	/// Keyed by StaticData.RoleTraps with icon GameObjects as values; each trapSelect(List) call
	/// rebuilds it, and it is null before the first call.
	/// </summary>
	Hashtable m_trapList;

	/// <summary>
	/// The trap currently enlarged; it starts at the enum's default value.
	/// </summary>
	StaticData.RoleTraps m_oldSelect;
	
	private static warGUITrap Inis ;

    /// <summary>
    /// True while the LoadCustomTrap coroutine is running.
    /// </summary>
    private bool mSettingTraps = false;

	public static warGUITrap Instance
	{
		get
		{
			return Inis;
		}
	}
	
	void Awake()
	{
		Inis = this;
		GuiObj.Add (this.myKey, this.gameObject);
		UIEventListener.Get (setButton).onClick += ClickSetTrapBtn;
		UIEventListener.Get (startButton).onClick += ClickStartGameBtn;
		UIEventListener.Get (onekeySetButton).onClick += OneKeySetTrap;
	}

	void PressSetTrapBtn(GameObject go,bool isPress)
	{
		if (isPress) {
			warGUIInPut.Instance.m_JoystickLeft.SetOtherButton(true);
			warGUIInPut.Instance.m_JoystickRight.SetOtherButton(true);
		} else {
			warGUIInPut.Instance.m_JoystickLeft.SetOtherButton(false);
			warGUIInPut.Instance.m_JoystickRight.SetOtherButton(false);
		}
	}
	
    void ClickSetTrapBtn(GameObject go)
    {
        // Ignored during one-key placement, so manual and automatic placement do not run at the
        // same time.
        if (mSettingTraps)
            return;

		PlayerInfo player = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
		if(player != null)
		{
			player.m_RoleAttribute.m_TrapControl.OnKeyTrapLeftDown();
		}
    }

	public void ClickStartGameBtn(GameObject obj)
	{
        if (mSettingTraps)
            return;

		// The centre GUI is stopped and the battle started before trap control switches to its
		// battle shortcut mode and the skill and prop rows are filled; the start button is hidden
		// last.
		if (warGUIcentre.Instance)
		{
			warGUIcentre.Instance.SetStop ();
		}

		SpawnPlayerInGroup.Instance.StartBattle ();

		PlayerInfo player = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
		if(player != null)
		{
			player.m_RoleAttribute.m_TrapControl.OnChangeShortCut(true);
		}

		warGUIStarting.Instance.showPveNorTower ();
		if (warGUISkillIcon.Instance) 
		{
			// The skill icons are taken from the attributes of the local player's current
			// vocation.
			HeroAttrDefault roleAttr = HeroAttrHelper.GetHeroAttr(player.m_NewVocation);
			warGUISkillIcon.Instance.skillSelect(roleAttr.GetRoleSkills());
		}
		if (warGUIPropIcon.Instance) 
		{
			warGUIPropIcon.Instance.propList();
		}
		if(startButton)
		{
			startButton.SetActive(false);
		}
	}

	void ClickTrapIcon(GameObject obj)
	{
		PlayerInfo player = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo(); 
		if(player != null)
		{
			// Leaves the battle shortcut mode before selecting the trap at the slot index stored
			// in obj.name.
			player.m_RoleAttribute.m_TrapControl.OnChangeShortCut(false);
			player.m_RoleAttribute.m_TrapControl.OnKeyShortCutDown(int.Parse(obj.name));
		}
	}


    /// <summary>
    /// init the trap need .
    /// </summary>
    /// <param name="trapList">
    /// A <see cref="List<TrapItem>"/>
    /// </param>
	public void trapSelect(List<TrapItem> trapList)
	{
        // The map is rebuilt on each call; a trap id that appears twice in trapList makes
        // Hashtable.Add throw.
        m_trapList = new Hashtable();

        for (int i = 0; i < trapIconList.Length; i++)
        {
            if (i < trapList.Count)
            {
                trapIconList[i].iconElement.gameObject.SetActive(true);
                TrapItem tempTrap = TrapItemHelper.GetTrapInfoByXml(trapList[i].trapId);
                GameObject go = trapIconList[i].gameObject;
                // The 0-based slot index in the name is what ClickTrapIcon parses.
                go.name = i.ToString();
                //get icon mark
                trapIconList[i].TextureElement.mainTexture = Resources.Load("GUI/Icon/Trap/" + tempTrap.trapIconName) as Texture2D;
                trapIconList[i].NumElement.text = tempTrap.crystalValue.ToString();

                UIEventListener.Get(go).onClick += ClickTrapIcon;
                UIEventListener.Get(go).onPress += PressSetTrapBtn;

                if (tempTrap != null)
                {
                    m_trapList.Add((StaticData.RoleTraps)trapList[i].trapId, trapIconList[i].gameObject);
                }
                else
                {
                    Debug.LogError("There was no TrapItem in the TrapItemHelper id is " + trapList[i].trapId);
                }
            }

            // This runs for every slot, filled or not, and undoes any enlargement left by a
            // previous highlight.
            trapIconList[i].transform.localScale = new Vector3(1f, 1f, 1f);
        }
	}

    /// <summary>
    /// check everytrap is usable.
    /// </summary>
    /// <param name="currentCrystal">
    /// A <see cref="System.Int32"/>
    /// </param>
    public void CheckCrystal(int currentCrystal)
    {
        int crystalBCurrent;
        foreach (warGUIIcon trapIcon in trapIconList)
        {
            // StripSymbols removes NGUI colour markup before parsing, and labels that do not parse
            // keep their colour. Example: a cost of 50 turns red with 40 crystals and green with
            // 50 or more.
            if (int.TryParse(NGUITools.StripSymbols(trapIcon.NumElement.text), out crystalBCurrent))
            {
                if (crystalBCurrent > currentCrystal)
                {
                    trapIcon.NumElement.color = new Color(1f, 0, 0);
                }
                else
                {
                    trapIcon.NumElement.color = new Color(0, 200f / 255f, 133f / 255f);
                }
            }
        }
    }

	public void trapSelect(StaticData.RoleTraps trapId)
	{
		// Requires trapSelect(List) to have built m_trapList. The previous choice shrinks back to
		// 1 and the new one grows to 1.3 over 0.15 seconds. An unknown id still shrinks the
		// previous choice but leaves m_oldSelect unchanged.
		if(m_trapList.ContainsKey(m_oldSelect))
		{
			TweenScale.Begin((m_trapList[m_oldSelect])as GameObject, 0.15f, new Vector3(1f,1f,1f));
		}                           
		if(m_trapList.ContainsKey(trapId))
		{
			TweenScale.Begin((m_trapList[trapId])as GameObject, 0.15f, new Vector3(1.3f,1.3f,1.3f));
			m_oldSelect = trapId;
		}
	}

    public void IconSwicth(StaticData.RoleTraps trapId)
    {
        // The animation played belongs to the parent of the icon's cost label.
        if (m_trapList.ContainsKey(trapId))
        {
            ((m_trapList[trapId])as GameObject).GetComponent<warGUIIcon>().NumElement.transform.parent.animation.Play();
        }
        else
        {
            Debug.LogWarning("There is no trapId" + trapId);
        }
    }
	
	
	// load the custom trap.
	IEnumerator LoadCustomTrap()
	{
		// num counts every entry reached, including skipped ones, and decides how many entries are
		// removed from the head of lstTrap.
		int num = 0;
		PlayerInfo pinfo = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
		// Crystals are tracked locally from this snapshot, reduced for each trap placed, and
		// pushed back through UpdateCrystal.
		float CrystalCur = pinfo.CrystalCur;
		foreach(TrapObject po in OneKeyTrapData.lstTrap)
		{
			num++;
			// mGrid is the name of a scene object and is found with GameObject.Find.
			Transform t = GameObject.Find (po.mGrid).transform;
            TrapGridComponent tc = t.GetComponent<TrapGridComponent>();
			pinfo.m_RoleAttribute.m_TrapControl.SetTrapGrid(tc);

            // 这里根据玩家想要使用的TrapType的level为等级最高的Trap。
            var trapItem = TrapItemHelper.GetUserTopLvTrap(TrapItemHelper.GetTrapInfoByXml(po.mTrapId).trapType);

            if (trapItem==null)
            {
                continue;
            }
            
            // A failed selection or placement check skips the entry without ending the run.
            bool bl = pinfo.m_RoleAttribute.m_TrapControl.SelectTrap((StaticData.RoleTraps)trapItem.trapId);

			if(!bl)
            {
                continue;
            }

			bl = pinfo.m_RoleAttribute.m_TrapControl.CheckSetTrap(po.mIdx, po.mGridPart);
			if(!bl)
            {
                continue;
            }

			if( !pinfo.m_RoleAttribute.m_TrapControl.AutoSetTrap(po.mIdx, po.mGridPart, po.mRotate, CrystalCur))//set trap
			{
				// Example: with five entries and the third AutoSetTrap failing, num is 3 and the
				// first two entries are removed, so the failing entry heads the list for the next
				// attempt.
				OneKeyTrapData.lstTrap.RemoveRange(0, num - 1);
                mSettingTraps = false;
				yield break;
			}
			CrystalCur = CrystalCur - TrapItemHelper.GetTrapInfoByXml(trapItem.trapId).crystalValue;
			SpawnPlayerInGroup.Instance.UpdateCrystal(CrystalCur);
			// Places the traps 0.2 seconds apart.
			yield return new WaitForSeconds(0.2f);
		}

		// Removes every processed entry, whether it was placed or skipped.
		OneKeyTrapData.lstTrap.RemoveRange(0, num);
        mSettingTraps = false;
	}
	
	void OneKeySetTrap(GameObject obj)
	{
        // The flag is set before the coroutine starts, so repeated clicks start only one run;
        // LoadCustomTrap clears it on both of its exits.
        if (!mSettingTraps)
        {
            mSettingTraps = true;
            StartCoroutine (LoadCustomTrap ());
        }
	}
	
	public void SetButtonVisible(bool vis)
	{
		// The start button is not affected.
		onekeySetButton.SetActive (vis);
		setButton.SetActive (vis);
	}
}
