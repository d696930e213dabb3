/*
 * Hero-room tab content that lists the player's unlocked heroes and, for the chosen one, shows its
 * skills, equipment and fight props. OnOpenContent switches on the tab's data: a GEM_TYPE fills
 * contentGrid with HeroCards, and a PROP_CLASS_TYPE array fills propListGrid with Packet items.
 * changeHeroSkills sets heroAct and rebuilds the skill, equip and fight-prop views.
 * OnChangeSkillClick toggles between skill suite 1 and 2, and OnSubmitClick sends the choice to
 * the server only if the hero or the suite changed. Item clicks open the compare panel, whose
 * callback ChangeEquip sends the change, and the Flush methods redraw the item list in place.
 */
using System.Collections.Generic;
using UnityEngine;
using static StaticData;
using static GameValueDefine;
using JALMENO.RPC;
using System;

public class SelectHero : TabContent, IChangeEquip
{
    //情报
    public HeroCard heroCard;
    public UITexture heroImg;
    public UILabel heroName;
    public UILabel heroDesc;

    // 技能
    public UITexture[] skill1;
    public UITexture[] skill2;
    public UISprite[] skill_frame;
    public GameObject[] skill_select;
    public BoxCollider[] mask_collider;

    public GameObject changeSkill;
    public GameObject submit;

    // 装备
    public GameObject heroPanel;
    public AvatorEquipSlot[] avatorEquips;
    public AvatorFightPropSlot[] avatorFightProps;
    public UIGrid propListGrid;
    public Packet packet;
    public EquipComparPanel equipComparPanel;

    List<HeroAttrDefault> heros = new List<HeroAttrDefault>();
    /// <summary>
    /// Static state set by SelectHeroCard before the panel opens: the hero to preselect, whether
    /// the view is the player's own (the item and equip views stay empty otherwise), and the slot
    /// position passed with the skill change.
    /// </summary>
    public static StaticData.RoleAct selectHero;
    public static bool isSelf = false;
    public static int pos = 1;
    /// <summary>
    /// Hero being shown. NoOne or AnyOne means none yet, so the next hero tab falls back to
    /// selectHero; OnSubmitClick resets it to NoOne.
    /// </summary>
    private StaticData.RoleAct heroAct = StaticData.RoleAct.AnyOne;
    /// <summary>
    /// Suite currently chosen (1 or 2), versus the suite the hero had when loaded; OnSubmitClick
    /// compares the two to decide whether to notify the server.
    /// </summary>
    private int selectSuiteNumber = 1;
    private int heroSuiteNumber = 1;
    /// <summary>
    /// Categories of the last opened prop tab, kept for the Flush methods.
    /// </summary>
    GameValueDefine.PROP_CLASS_TYPE[] types;
    /// <summary>
    /// Items listed in the fight-prop view, rebuilt by LoadFightUseProp and FlushFightProp.
    /// </summary>
    protected List<AbsPacketItem> packets = new List<AbsPacketItem>();

    #region 公共

    /// <summary>
    /// The mask colliders are enabled only while this tab is shown.
    /// </summary>
    public override void OnTabEnable()
    {
        foreach (BoxCollider box in mask_collider)
        {
            box.collider.enabled = true;
        }
    }

    public override void OnTabDisable()
    {
        foreach (BoxCollider box in mask_collider)
        {
            box.collider.enabled = false;
        }
    }

    public override void OnInit()
    {
        UIEventListener.Get(changeSkill).onClick = OnChangeSkillClick;
        UIEventListener.Get(submit).onClick = OnSubmitClick;
        // Stores this instance in HeroCard.selectRoomHero; OnOpenContent sets it again each time a
        // hero tab opens.
        HeroCard.selectRoomHero = this;
    }

    public override void OnBeforeCloseContent()
    {

    }
    public override void OnCloseContent()
    {

    }
    public override void OnOpenContent(TabBar tab)
    {
        // Hero tabs carry a GEM_TYPE; any other tab is taken to be a prop tab carrying a
        // PROP_CLASS_TYPE array.
        if (tab.GetTabData().GetType().Equals(typeof(GameValueDefine.GEM_TYPE)))
        {
            if (heroAct == StaticData.RoleAct.NoOne || heroAct == StaticData.RoleAct.AnyOne)
            {
                heroAct = selectHero;
            }
            HeroCard.selectRoomHero = this;

            GameValueDefine.GEM_TYPE gem = (GameValueDefine.GEM_TYPE)((int)tab.GetTabData());
            List<HeroAttrDefault> allHeros;

            if (gem == GEM_TYPE.ALL)
            {
                allHeros = HeroAttrHelper.GetAllHeroList();
            }
            else
            {
                allHeros = HeroAttrHelper.GetAllHeroList(gem);
            }
            // Only heroes present in the user's openAvator map are listed. For example, with ALL
            // and three of ten heroes unlocked, three cards are cloned.
            heros.Clear();
            foreach (HeroAttrDefault a in allHeros)
            {
                if (UserDataHelper.GetPrivateUserData().openAvator.ContainsKey((StaticData.RoleAct)a.id))
                {
                    heros.Add(a);
                }
            }
            ContentListHelper.CloneEnumerator<HeroCard, List<HeroAttrDefault>, int>(
                SetData, heros, this, heroCard.gameObject, contentGrid, heros.Count, false);
            // The two grids are mutually exclusive: hero tabs show contentGrid, and prop tabs show
            // propListGrid.
            contentGrid.gameObject.SetActive(true);
            propListGrid.gameObject.SetActive(false);
        }
        else
        {
            // propType
            types = (GameValueDefine.PROP_CLASS_TYPE[])tab.GetTabData();
            // A tab holding exactly FIGHT_Consumables lists fight props; any other category set
            // lists equipment for heroAct.
            if (types.Length == 1 && types[0].Equals(GameValueDefine.PROP_CLASS_TYPE.FIGHT_Consumables))
            {
                LoadFightUseProp(types);
            }
            else
            {
                LoadHeroEquip(heroAct, types);
            }
            propListGrid.gameObject.SetActive(true);
            contentGrid.gameObject.SetActive(false);
        }
    }
    public override System.Enum GetTargetMark()
    {
        return null;
    }

    /// <summary>
    /// Per-card callback that fills one HeroCard and clicks the card matching heroAct, so reopening
    /// a hero tab reselects the hero already being shown.
    /// </summary>
    public void SetData(HeroCard clone, List<HeroAttrDefault> heros, int idx)
    {
        clone.SetDataFromPvpRoom(heros[idx], HeroCard.HERO_TYPE.PVP_ROOM);

        if (heros[idx].id == (int)heroAct)
        {
            clone.OnHeroClick(clone.gameObject);
        }
    }

    #endregion

    #region 装备

    // 装备载入
    private void LoadHeroEquip(StaticData.RoleAct roleAct, GameValueDefine.PROP_CLASS_TYPE[] type)
    {
        // The grid is emptied first, so for another player's view it stays empty.
        ContentListHelper.ClearAll(propListGrid, true);
        if (!isSelf)
        {
            return;
        }

        // Equipped items come first and are flagged equiped; pack items of the requested
        // categories follow, so the grid lists worn gear before spare gear.
        List<AvatarEquipItem> avators = AvatorItemHelper.GetHasEquipEffectAvator(roleAct, true);
        List<AbsPacketItem> equipList = new List<AbsPacketItem>();
        equipList.AddRange(Array.ConvertAll<AvatarEquipItem, AbsPacketItem>(avators.ToArray(), s => s));
        foreach (AbsPacketItem item in equipList)
        {
            item.equiped = true;
        }

        //装备列表
        List<PacketItem> packages = PacketItemHelper.GetPacketByClassType(heroAct, type);
        if (packages != null && packages.Count > 0)
        {
            equipList.AddRange(Array.ConvertAll<PacketItem, AbsPacketItem>(packages.ToArray(), s => s));
        }

        //填充物品内容
        if (equipList != null)
        {
            ContentListHelper.CloneEnumerator<Packet, List<AbsPacketItem>, int>(
                 SetData, equipList, this, packet.gameObject, propListGrid, equipList.Count, false);

            propListGrid.ResetScroll();
        }


    }

    // 更换技能
    public void OnChangeSkillClick(GameObject obj)
    {
        // Switching is refused while any frame of the other suite is gray, that is, while a skill
        // of that suite is not owned. Example: in suite 1 with frame 4 gray, the click returns and
        // the suite stays 1.
        if (selectSuiteNumber == 1)
        {
            for (int i = 3; i < 6; i++)
            {
                if (skill_frame[i].color.Equals(Color.gray))
                {
                    return;
                }
            }
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                if (skill_frame[i].color.Equals(Color.gray))
                {
                    return;
                }
            }
        }
        // Only the marker of the suite being left is hidden, and selectSuiteNumber flips between 1
        // and 2.
        if (selectSuiteNumber == 1)
        {
            skill_select[0].SetActive(false);
            selectSuiteNumber = 2;
        }
        else
        {
            skill_select[1].SetActive(false);
            selectSuiteNumber = 1;
        }
    }

    public void OnSubmitClick(GameObject obj)
    {
        // The server is told only when the hero or the suite differs from what was loaded. Either
        // way the panel closes and heroAct returns to NoOne, so the next hero tab opens on
        // selectHero.
        if (heroAct != selectHero || selectSuiteNumber != heroSuiteNumber)
        {
            //修改服务器
            RoomAction.SendChangeSuiteSkill(heroAct, selectSuiteNumber, pos);
        }
        heroAct = StaticData.RoleAct.NoOne;
        heroPanel.SetActive(false);

    }


    // 调整当前显示机器人
    public void changeHeroSkills(StaticData.RoleAct hero)
    {
        // The equip and fight-prop slots are redrawn before the skill icons.
        heroAct = hero;
        SetAvatorEquipShow(heroAct);
        ShowFightUseProp(heroAct);

        HeroAttrDefault heroAttr = HeroAttrHelper.GetHeroAttr((int)heroAct);

        heroImg.mainTexture = Resources.Load("GUI/Icon/" + heroAttr.iconName + "_head_red") as Texture2D;
        heroName.text = heroAttr.name;
        heroDesc.text = heroAttr.desc;

        // Frames 0–2 belong to suite 1 and frames 3–5 to suite 2. All frames are reset to white
        // and all markers hidden before the new hero's skills are applied.
        for (int i = 0; i < skill_frame.Length; i++)
        {
            skill_frame[i].color = Color.white;
        }

        foreach (GameObject go in skill_select)
        {
            go.SetActive(false);
        }
        List<SkillItem> skills = SkillItemHelper.GetGameSkillList(heroAttr.skills);
        int count1 = 0;
        int count2 = 0;
        // Each of the hero's skills goes into its suite's next slot in list order and is drawn
        // gray. For example, the second suite-2 skill goes to skill2[1] with frame 4.
        foreach (SkillItem item in skills)
        {
            if (item.suite == 1)
            {
                skill_frame[count1].color = Color.gray;
                skill1[count1].shader = ResourcePath.Shader_Gray;
                skill1[count1++].mainTexture = Resources.Load("GUI/Icon/skill/" + item.icon) as Texture2D;
            }
            else if (item.suite == 2)
            {
                skill_frame[count2 + 3].color = Color.gray;
                skill2[count2].shader = ResourcePath.Shader_Gray;
                skill2[count2++].mainTexture = Resources.Load("GUI/Icon/skill/" + item.icon) as Texture2D;
            }
        }
        // Skills the user owns for this hero are lit. The key "1"–"3" picks the slot within its
        // suite, and the suite picks the frame half, so key "2" in suite 2 whitens frame 4 and
        // restores skill2[1]'s normal shader. Other keys are ignored.
        List<SkillItem> userSkill = UserDataHelper.GetPrivateUserData().userSkill[heroAct];
        foreach (SkillItem item in userSkill)
        {
            SkillItem s = SkillItemHelper.GetGameSkill(int.Parse(item.skillIdStr));
            switch (s.key)
            {
                case "1":
                    skill_frame[s.suite == 1 ? 0 : 3].color = Color.white;
                    if (s.suite == 1)
                    {
                        skill1[0].shader = ResourcePath.Shader_Normal;
                    }
                    else
                    {
                        skill2[0].shader = ResourcePath.Shader_Normal;
                    }
                    break;
                case "2":
                    skill_frame[s.suite == 1 ? 1 : 4].color = Color.white;
                    if (s.suite == 1)
                    {
                        skill1[1].shader = ResourcePath.Shader_Normal;
                    }
                    else
                    {
                        skill2[1].shader = ResourcePath.Shader_Normal;
                    }
                    break;
                case "3":
                    skill_frame[s.suite == 1 ? 2 : 5].color = Color.white;
                    if (s.suite == 1)
                    {
                        skill1[2].shader = ResourcePath.Shader_Normal;
                    }
                    else
                    {
                        skill2[2].shader = ResourcePath.Shader_Normal;
                    }
                    break;
                default:
                    break;
            }
        }

        // The suite of the user's first skill for this hero becomes the selected suite, and
        // heroSuiteNumber records it as the baseline for OnSubmitClick.
        if (SkillItemHelper.GetGameSkill(int.Parse(UserDataHelper.GetPrivateUserData().userSkill[heroAct][0].skillIdStr)).suite == 1)
        {
            selectSuiteNumber = 1;
        }
        else
        {
            selectSuiteNumber = 2;
        }
        heroSuiteNumber = selectSuiteNumber;
    }

    /// <summary>
    /// Clears all equip slots. For the player's own view, it then puts each worn item into the
    /// first free slot with the same equipPosition; a filled slot is dropped from the working list,
    /// so two items for one position use two slots, and items with no matching slot are not shown.
    /// Returns the worn items, or null for another player's view, which lets FlushHeroEquips stop
    /// early.
    /// </summary>
    public List<AvatarEquipItem> SetAvatorEquipShow(StaticData.RoleAct role)
    {
        foreach (AvatorEquipSlot avatorEquipSlot in avatorEquips)
        {
            avatorEquipSlot.reset();
        }

        if (!isSelf)
        {
            return null;
        }

        List<AvatarEquipItem> avators = AvatorItemHelper.GetHasEquipEffectAvator(role, true);
        List<AvatorEquipSlot> avatorSlots = new List<AvatorEquipSlot>();
        avatorSlots.AddRange(avatorEquips);
        foreach (AvatarEquipItem item in avators)
        {
            for (int i = 0; i < avatorSlots.Count; i++)
            {
                if (avatorSlots[i].equipPosition == item.equipPosition)
                {
                    avatorSlots[i].SetData(item);
                    avatorSlots.RemoveAt(i);
                    break;
                }
            }
        }
        return avators;
    }

    /// <summary>
    /// Fills the fight-prop slots in list order; props beyond the number of slots are not shown.
    /// </summary>
    private void ShowFightUseProp(StaticData.RoleAct role)
    {
        foreach (AvatorFightPropSlot avatorEquipSlot in avatorFightProps)
        {
            avatorEquipSlot.reset();
        }

        if (!isSelf)
        {
            return;
        }

        List<AbsPacketItem> fightProps = UserDataHelper.GetPrivateUserData().GetFightProps(role);
        if (fightProps != null && fightProps.Count > 0)
        {
            for (int i = 0; i < fightProps.Count; i++)
            {
                if (i < avatorFightProps.Length)
                {
                    avatorFightProps[i].SetData(fightProps[i], null, false);
                }
            }
        }
    }

    /// <summary>
    /// Lists pack items of the given categories and flags each one equiped when its itemUUID
    /// appears in heroAct's fight props; null entries are skipped. With no matching items the grid
    /// stays empty.
    /// </summary>
    private void LoadFightUseProp(GameValueDefine.PROP_CLASS_TYPE[] types)
    {
        packets.Clear();
        ContentListHelper.ClearAll(propListGrid, true);
        if (isSelf)
        {
            //装备列表
            List<PacketItem> packages = PacketItemHelper.GetPacketByClassType(types);
            if (packages == null || packages.Count <= 0)
            {
                return;
            }
            packets.AddRange(Array.ConvertAll<PacketItem, AbsPacketItem>(packages.ToArray(), s => s));


            List<AbsPacketItem> fightProps = UserDataHelper.GetPrivateUserData().GetFightProps(heroAct);
            for (int i = 0; i < packages.Count; i++)
            {
                if (packages[i] == null)
                {
                    continue;
                }
                packages[i].equiped = false;

                if (fightProps != null && fightProps.Count > 0)
                {
                    for (int j = 0; j < fightProps.Count; j++)
                    {
                        if (packages[i] != null && fightProps[j] != null && packages[i].itemUUID == fightProps[j].itemUUID)
                        {
                            packages[i].equiped = true;
                        }
                    }
                }
            }
            //填充物品内容
            if (packets != null)
            {
                ContentListHelper.CloneEnumerator<Packet, List<AbsPacketItem>, int>(
                     SetData, packets, this, packet.gameObject, propListGrid, packets.Count, false);
            }
        }
    }

    /// <summary>
    /// Per-item callback for both item lists: fills one Packet and adds OnClickPacketItem to its
    /// click handler.
    /// </summary>
    public void SetData(Packet clones, List<AbsPacketItem> packets, int idx)
    {
        clones.SetData(packets[idx], null, false);
        UIEventListener.Get(clones.gameObject).onClick += OnClickPacketItem;
    }

    /// <summary>
    /// Only a selected, not yet equipped item in the player's own view opens the compare panel.
    /// </summary>
    protected void OnClickPacketItem(GameObject go)
    {
        if (!Packet.Select)
        {
            return;
        }

        if (!isSelf)
        {
            return;
        }

        if (!Packet.Select.PacketItem.equiped)
        {
            ShowComparPanel(Packet.Select.PacketItem);
        }
    }

    /// <summary>
    /// Consumables are compared with the hero's whole fight-use list, which is null if the hero has
    /// none. Other items are compared with the hero's current equipment at the item's equip
    /// position, looked up only when propId is positive.
    /// </summary>
    private void ShowComparPanel(AbsPacketItem item)
    {
        // 战斗中使用的物品
        if (item.itemClassType == GameValueDefine.PROP_CLASS_TYPE.FIGHT_Consumables)
        {
            List<AbsPacketItem> tmpList = null;
            UserDataHelper.GetPrivateUserData().fightUseProp.TryGetValue((int)heroAct, out tmpList);

            if (equipComparPanel)
            {
                equipComparPanel.ShowCompar(this, tmpList, item);
            }


        }
        else
        {
            AbsPacketItem heroEquip = null;
            if (item != null && item.propId > 0)
            {
                heroEquip = AvatorItemHelper.GetAvatorEquipByEquipPostion(heroAct, PropItemHelper.GetGamePropItem(item.propId).itemEquipType);
            }

            if (equipComparPanel)
            {
                equipComparPanel.ShowCompar(this, heroEquip, item);
            }
        }
    }

    /// <summary>
    /// Callback from the compare panel. Fight consumables are sent to the server and also written
    /// locally into slot sPos, so the view updates at once. Other equipment is only sent; this
    /// class redraws equipment in FlushPacket.
    /// </summary>
    public void ChangeEquip(int sPos, AbsPacketItem sItem, AbsPacketItem tItem)
    {
        if (tItem.itemClassType == GameValueDefine.PROP_CLASS_TYPE.FIGHT_Consumables)
        {
            PersonAction.SendFightUseProp(sPos, tItem.itemUUID, (int)heroAct);

            SetFightPropClt(sPos, tItem);
        }
        else
        {
            PacketAction.SendChangeEquip(tItem.itemUUID, tItem.role);
        }
    }

    /// <summary>
    /// Writes item into heroAct's fight-use list at pos, creating the list if absent and padding
    /// with nulls when pos is past the end. With two entries and pos 4, nulls go to 2 and 3 and the
    /// item to 4. The item grid and the slots are then redrawn.
    /// </summary>
    private void SetFightPropClt(int pos, AbsPacketItem item)
    {
        if (!UserDataHelper.GetPrivateUserData().fightUseProp.ContainsKey((int)heroAct))
        {
            UserDataHelper.GetPrivateUserData().fightUseProp.Add((int)heroAct, new List<AbsPacketItem>());
        }

        if (pos < UserDataHelper.GetPrivateUserData().fightUseProp[(int)heroAct].Count)
        {
            UserDataHelper.GetPrivateUserData().fightUseProp[(int)heroAct][pos] = item;
        }
        else
        {
            for (int i = UserDataHelper.GetPrivateUserData().fightUseProp[(int)heroAct].Count; i < pos + 1; i++)
            {
                if (i == pos)
                {
                    UserDataHelper.GetPrivateUserData().fightUseProp[(int)heroAct].Add(item);
                }
                else
                {
                    UserDataHelper.GetPrivateUserData().fightUseProp[(int)heroAct].Add(null);
                }
            }
        }

        FlushFightProp();
        ShowFightUseProp(heroAct);
    }

    /// <summary>
    /// Registered for FLUSH_PACKET while enabled. The arguments are not used; only the equipment
    /// view is redrawn.
    /// </summary>
    [DelegateRegAttribute(DelegateRegAttribute.InitType.ON_ENABLE,GameEnum.FLUSH_DATA.FLUSH_PACKET)]
    private void FlushPacket(PacketPanel.PACKET_PANEL_UPDATE_TYPE type, string itemUUID, char split)
    {
        FlushHeroEquips();
    }

    /// <summary>
    /// Redraws the equipment list in place. The item list is built as in LoadHeroEquip, existing
    /// Packet children are refilled in order, and surplus children are hidden. If there are more
    /// items than children, it falls back to a full LoadHeroEquip. Returns early for another
    /// player's view.
    /// </summary>
    private void FlushHeroEquips()
    {
        //刷新当前人物装备
        List<AvatarEquipItem> avators = SetAvatorEquipShow(heroAct);
        if (avators == null)
        {
            return;
        }
        List<AbsPacketItem> equipList = new List<AbsPacketItem>();
        equipList.AddRange(Array.ConvertAll<AvatarEquipItem, AbsPacketItem>(avators.ToArray(), s => s));
        foreach (AbsPacketItem item in equipList)
        {
            item.equiped = true;
        }

        //装备道具列表
        List<PacketItem> packages = PacketItemHelper.GetPacketByClassType(heroAct, types);

        if (packages != null && packages.Count > 0)
        {
            equipList.AddRange(Array.ConvertAll<PacketItem, AbsPacketItem>(packages.ToArray(), s => s));
        }

        if (equipList.Count > propListGrid.transform.childCount)
        {
            LoadHeroEquip(heroAct, types);
            return;
        }
        int idx = 0;
        while (idx < equipList.Count)
        {
            if (idx < propListGrid.transform.childCount)
            {
                propListGrid.transform.GetChild(idx).GetComponent<Packet>().SetData(equipList[idx], null, true);
                propListGrid.transform.GetChild(idx).gameObject.SetActive(true);
            }
            idx++;
        }

        if (idx < propListGrid.transform.childCount)
        {
            while (idx < propListGrid.transform.childCount)
            {
                propListGrid.transform.GetChild(idx).gameObject.SetActive(false);
                idx++;
            }
        }
        propListGrid.ResetScroll();
    }

    /// <summary>
    /// Does the same in-place redraw for the fight-prop list, with LoadFightUseProp as the fallback
    /// when the grid has too few children. With no matching items it returns without touching the
    /// grid.
    /// </summary>
    private void FlushFightProp()
    {
        //装备列表
        List<PacketItem> packages = PacketItemHelper.GetPacketByClassType(types);
        if (packages == null || packages.Count <= 0)
        {
            return;
        }

        packets.Clear();
        packets.AddRange(Array.ConvertAll<PacketItem, AbsPacketItem>(packages.ToArray(), s => s));

        List<AbsPacketItem> fightProps = UserDataHelper.GetPrivateUserData().GetFightProps(heroAct);
        int idx = 0;
        for (int i = 0; i < packages.Count; i++)
        {
            if (packages[i] == null)
            {
                continue;
            }
            packages[i].equiped = false;

            if (fightProps != null && fightProps.Count > 0)
            {
                idx = 0;
                while (idx < fightProps.Count)
                {
                    if (packages[i] != null && fightProps[idx] != null && packages[i].itemUUID == fightProps[idx].itemUUID)
                    {

                        packages[i].equiped = true;
                        
                    }
                    idx++;
                }
            }
        }

        if (packets.Count > propListGrid.transform.childCount)
        {
            LoadFightUseProp(types);
            return;
        }
        idx = 0;
        while (idx < packets.Count)
        {
            if (idx < propListGrid.transform.childCount)
            {
                propListGrid.transform.GetChild(idx).GetComponent<Packet>().SetData(packets[idx], null, true);
                propListGrid.transform.GetChild(idx).gameObject.SetActive(true);
            }
            idx++;
        }

        if (idx < propListGrid.transform.childCount)
        {
            while (idx < propListGrid.transform.childCount)
            {
                propListGrid.transform.GetChild(idx).gameObject.SetActive(false);
                idx++;
            }
            propListGrid.ResetScroll();
        }
    }
    #endregion
}
