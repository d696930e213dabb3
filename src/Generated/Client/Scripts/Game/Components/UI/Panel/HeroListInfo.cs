/*
 * Shows a tab page listing the user's unlocked heroes as cards, together with the detail of one
 * selected hero and its skills. SetPanelData shows the list, builds the cards once through a
 * coroutine and initialises the first unlocked role. InitRole, also reachable through the
 * INIT_ROLE delegate, fills the attribute labels and calls InitSkills. InitSkills assigns the
 * skill icons and picks which skill group is shown. GetPanelData returns the role last passed to
 * InitRole.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class HeroListInfo : PanelContent
{

    public HeroCard heroPrefab;
    public UIGrid heroList;

    public SkillGroupIcon[] skillGroup1;
    public GameObject skillGroup1Select;

    public SkillGroupIcon[] skillGroup2;
    public GameObject skillGroup2Select;

    public GameObject describeWnd;

    public HeroCard heroIcon;

    //describe
    public GameObject skillIcon;
    public UITexture skillTexture;
    public UILabel heroName;
    public string[] heroTypes;
    public UILabel heroType;
    public string[] attackRangeTypes;
    public UILabel attackRangeType;
    public string[] battleTypes;
    public UILabel battleType;

    public float totalAmount = 10;
    public UISlider[] amounts;
    public UILabel heroDesc;
    public UILabel skillName;
    public UILabel skillDesc;

    /// <summary>
    /// Reset by OnInit and read by SetPanelData to decide whether the card list and first role need
    /// setting up.
    /// </summary>
    private bool inited = false;
    private StaticData.RoleAct role;

    public enum HeroListInfo_Type
    {
        INIT_ROLE
    }

    public override void OnInit()
    {
        inited = false;
    }

    void OnClickSkill(GameObject go)
    {
        // The clicked object's name must be an integer skill id; any other name makes int.Parse
        // throw.
        ShowSkill(int.Parse(go.name));
    }
    public override void OnBeforeCloseContent()
    {
        heroList.gameObject.SetActive(false);
    }

    public override void OnCloseContent()
    {
        heroList.gameObject.SetActive(false);
    }


    /// <summary>
    /// create all avator
    /// </summary>
    public override void SetPanelData(TabPanel tab, PanelContent beforePanelContent)
    {
        heroList.gameObject.SetActive(true);
        if (!inited)
        {
            if (!heroPrefab)
            {
                heroPrefab = PrefabSet.GetPrefab<HeroCard>();
            }
            LobbyUserInfo userData = UserDataHelper.GetPrivateUserData();
            UpdateHeroInfo(userData);
            // openAvator is a SortedDictionary, so this loop with its break initialises the role
            // with the lowest key; with no unlocked heroes nothing is initialised.
            foreach (StaticData.RoleAct role in userData.openAvator.Keys)
            {
                InitRole(role);
                break;
            }


        }
    }
    public void UpdateHeroInfo(LobbyUserInfo uinfo)
    {
        if (uinfo.openAvator.Count == 0)
            return;

        // Cards are built only while the grid has no children, so reopening the page does not add
        // a second set.
        if (heroList && heroList.transform.childCount == 0)
        {
            StartCoroutine(LoadAvator(uinfo.openAvator, uinfo.selectAvatar));
        }
    }

    public IEnumerator LoadAvator(SortedDictionary<StaticData.RoleAct, int> openAvator, StaticData.RoleAct selectAvator)
    {
        // The coroutine waits a quarter second first and then checks the grid again, since it may
        // have been destroyed meanwhile.
        yield return new WaitForSeconds(0.25f);

        if (!heroList)
        {
            yield break;
        }
        // One card is created per unlocked role, in sorted key order, with a 0.01 second pause
        // between cards so the work is spread over several frames; the grid is repositioned once
        // after the last card.
        foreach (StaticData.RoleAct role in openAvator.Keys)
        {
            HeroCard hero = Instantiate(heroPrefab) as HeroCard;
            hero.transform.parent = heroList.transform;
            hero.transform.localPosition = Vector3.zero;
            hero.transform.localScale = Vector3.one;
            hero.SetRoleData(role, HeroCard.HERO_TYPE.HERO_WND);

            yield return new WaitForSeconds(0.01f);
        }
        heroList.repositionNow = true;
    }



    [DelegateReg(DelegateRegAttribute.InitType.ON_ENABLE, HeroListInfo_Type.INIT_ROLE)]
    void InitRole(StaticData.RoleAct role)
    {
        this.role = role;
        if (heroIcon)
        {
            heroIcon.gameObject.SetActive(true);
            heroIcon.SetRoleData(role, HeroCard.HERO_TYPE.HERO_WND);
        }

        // The skill detail area is hidden and its texts cleared until InitSkills selects a default
        // skill.
        if (skillIcon)
        {
            skillIcon.gameObject.SetActive(false);
        }

        HeroAttrDefault heroAttr = HeroAttrHelper.GetHeroAttr((int)role);

        if (heroName)
        {
            heroName.text = heroAttr.name;
        }

        if (heroType && heroTypes.Length > (int)heroAttr.type)
        {
            heroType.text = heroTypes[(int)heroAttr.type];
        }

        if (attackRangeType && attackRangeTypes.Length > (int)heroAttr.attackRangeType)
        {
            attackRangeType.text = attackRangeTypes[(int)heroAttr.attackRangeType];
        }

        if (battleType && battleTypes.Length > (int)heroAttr.battleType)
        {
            battleType.text = battleTypes[(int)heroAttr.battleType];
        }

        if (heroDesc)
        {
            heroDesc.text = heroAttr.desc;
        }

        if (amounts != null)
        {
            for (int i = 0; i < amounts.Length; i++)
            {
                if (i < heroAttr.star.Length)
                {
                    // Each slider value is star over totalAmount, e.g. 4 stars with the default 10
                    // gives 0.4; sliders beyond the star array keep their old value.
                    amounts[i].sliderValue = heroAttr.star[i] / totalAmount;
                }
            }
        }

        if (skillName)
        {
            skillName.text = string.Empty;
        }

        if (skillDesc)
        {
            skillDesc.text = string.Empty;
        }

        InitSkills(role);
    }

    void OnSelectSkill(SkillGroupIcon icon)
    {
        if (icon != null)
        {
            ShowSkill(icon.skillItem);
        }
    }

    void ShowSkill(SkillItem skill)
    {
        if (skillIcon)
        {
            skillIcon.gameObject.SetActive(true);
        }
        if (skillTexture)
        {
            skillTexture.mainTexture = Resources.Load("GUI/Icon/skill/" + skill.icon) as Texture2D;
        }
        if (skillName)
        {
            skillName.text = skill.name;
        }
        if (skillDesc)
        {
            skillDesc.text = skill.GetSkillDesc(0);
        }
    }

    void ShowSkill(int skillId)
    {
        SkillItem skill = SkillItemHelper.GetGameSkill(skillId);
        ShowSkill(skill);
    }

    private void InitSkills(StaticData.RoleAct role)
    {
        LobbyUserInfo user = UserDataHelper.GetPrivateUserData();
        HeroAttrDefault heroAttr = HeroAttrHelper.GetHeroAttr((int)role);

        for (int i = 0; i < skillGroup1.Length; i++)
        {
            List<SkillItem> skills = SkillItemHelper.GetGameSkillList(heroAttr.skills);
            int index = 0;
            int index2 = 0;
            // Skills are dealt to skillGroup1 or skillGroup2 by suite, in list order. Each group
            // must hold at least as many icons as the hero has skills of its suite, or the indexer
            // throws.
            foreach (SkillItem skillItem in skills)
            {
                if (skillItem.suite == 1)
                {
                    skillGroup1[index++].SetData(skillItem, OnSelectSkill);
                }
                else if (skillItem.suite == 2)
                {
                    skillGroup2[index2++].SetData(skillItem, OnSelectSkill);
                }
            }


            // The first skill stored for this role in user.userSkill decides the default group.
            // Its suite switches that group's select marker on and the other's off, and shows that
            // group's first icon. The role must have an entry holding at least one skill.
            if (SkillItemHelper.GetGameSkill(int.Parse(user.userSkill[role][0].skillIdStr)).suite == 1)
            {
                if (skillGroup1Select)
                {
                    skillGroup1Select.SetActive(true);
                }
                if (skillGroup2Select)
                {
                    skillGroup2Select.SetActive(false);
                }
                if (skillGroup1 != null)
                {
                   
                    this.OnSelectSkill(skillGroup1[0]);
                }
            }
            else
            {
                if (skillGroup1Select)
                {
                    skillGroup1Select.SetActive(false);
                }
                if (skillGroup2Select)
                {
                    skillGroup2Select.SetActive(true);
                }
                if (skillGroup2 != null)
                {
                    this.OnSelectSkill(skillGroup2[0]);
                }
            }
        }
    }

    public override System.Enum GetTargetMark()
    {
        return null;
    }

    public override object GetPanelData()
    {
        // Returns the role last set by InitRole, boxed as object.
        return role;
    }
}
