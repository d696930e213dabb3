/*
 * Fills a hero detail panel from one role's static attributes: name, description, type labels,
 * attribute sliders and two skill groups. ShowHeroInfo does the filling and hands each skill icon
 * OnSelectSkill as its callback. It then shows one skill's details in the shared skill area
 * through ShowSkill. The close button, wired in OnAwake when assigned, only deactivates the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class HeroDescribePanel : AbsNode
{
    public GameObject closeBtn;

    public UILabel heroName;
    public UILabel heroDescription;
    public SkillGroupIcon[] skillGroup1;
    public SkillGroupIcon[] skillGroup2;
    public string[] heroTypes;
    public UILabel heroType;
    public string[] attackRangeTypes;
    public UILabel attackRangeType;
    public string[] battleTypes;
    public UILabel battleType;

    public float totalAmount = 10;
    public UISlider[] amounts;

    public UILabel[] skill1Names;
    public UILabel[] skill2Names;
    public UILabel[] skill1Descriptions;
    public UILabel[] skill2Descriptions;

    
    public GameObject skillIcon;
    public UITexture skillTexture;
    public UILabel skillName;
    public UILabel skillDesc;

    public override void OnAwake()
    {
        if (closeBtn)
        {
            UIEventListener.Get(closeBtn).onClick = ClosePanel;
        }
    }

    public override void OnEnableIt()
    {
    }

    public override void OnDisableIt()
    {
    }

    public void ShowHeroInfo(StaticData.RoleAct role)
    {
        LobbyUserInfo user = UserDataHelper.GetPrivateUserData();
        HeroAttrDefault heroAttr = HeroAttrHelper.GetHeroAttr((int)role);

        if (heroName)
        {
            heroName.text = heroAttr.name;
        }

        // Each type label is set only when the attribute's enum value indexes inside its text
        // array; otherwise the label keeps its previous text.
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

        if (heroDescription)
        {
            heroDescription.text = heroAttr.desc;
        }

        if (amounts != null)
        {
            for (int i = 0; i < amounts.Length; i++)
            {
                if (i < heroAttr.star.Length)
                {
                    // Each slider shows a star value over totalAmount, e.g. 7 stars with the
                    // default 10 gives 0.7; sliders past the end of star keep their old value.
                    amounts[i].sliderValue = heroAttr.star[i] / totalAmount;
                }
            }
        }

        List<SkillItem> skills = SkillItemHelper.GetGameSkillList(heroAttr.skills);
        int index = 0;
        int index2 = 0;
        // Skills go to skillGroup1 or skillGroup2 by suite, in list order; suite-2 skills past the
        // group's length or landing on a null slot are skipped, and other suite values are
        // ignored.
        foreach (SkillItem skillItem in skills)
        {
            if (skillItem.suite == 1)
            {
                if (skillGroup1 != null)
                {
                    skillGroup1[index++].SetData(skillItem, OnSelectSkill);
                }
            }
            else if (skillItem.suite == 2)
            {
                if (skillGroup2 != null && skillGroup2.Length > index2 && skillGroup2[index2] != null)
                {
                    skillGroup2[index2++].SetData(skillItem, OnSelectSkill);
                }
            }

         
        }

        // The suite of the first skill stored for user.selectAvatar decides which group's first
        // icon fills the detail area; the skill id is stored as text and read with int.Parse.
        SkillItem skill = SkillItemHelper.GetGameSkill(int.Parse(user.userSkill[user.selectAvatar][0].skillIdStr));
        if (skill.suite == 1)
        {
            if (skillGroup1 != null)
            {
                this.OnSelectSkill(skillGroup1[0]);
            }
        }
        else
        {
            if (skillGroup2 != null)
            {
                this.OnSelectSkill(skillGroup2[0]);
            }
        }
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
            // The icon texture is loaded by name from the skill icon folder under Resources; a
            // missing or non-texture asset yields null.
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

    public override System.Enum GetTargetMark()
    {
        return null;
    }

    void ClosePanel(GameObject go)
    {
        gameObject.SetActive(false);
    }
}
