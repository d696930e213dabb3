/*
 * Shows every hero from HeroAttrHelper in the content grid, plus how many the user has unlocked as
 * a slider and a count label. Each open rebuilds the list, and SetData passes one hero's
 * attributes to each clone.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class PersonHeroBrowerPanel : TabContent
{

    public HeroBrower hero;
    public UISlider heroCntSlider;
    public UILabel heroCnt;

    public override void OnInit()
    {
    }

    public override void OnBeforeCloseContent()
    {
    }

    public override void OnCloseContent()
    {
    }

    public override void OnTabEnable()
    {
    }

    public override void OnTabDisable()
    {
    }

    public override System.Enum GetTargetMark()
    {
        return null;
    }


    public override void OnOpenContent(TabBar tab)
    {
        // The 1.0f factor forces float division, e.g. 6 unlocked of 24 gives 0.25 instead of 0,
        // and the label reads 6/24.
        heroCntSlider.sliderValue = UserDataHelper.GetPrivateUserData().openAvator.Count * 1.0f / HeroAttrHelper.GetHeroCnt();
        heroCnt.text = UserDataHelper.GetPrivateUserData().openAvator.Count.ToString() + "/" + HeroAttrHelper.GetHeroCnt().ToString();
        List<HeroAttrDefault> allDatas = HeroAttrHelper.GetAllHeroList();
        ContentListHelper.CloneEnumerator<HeroBrower, List<HeroAttrDefault>, int>(SetData, allDatas, this, hero.gameObject, contentGrid, allDatas.Count);

    }

    public void SetData(HeroBrower clones, List<HeroAttrDefault> heros, int idx)
    {
        clones.SetRoleData(heros[idx]);
    }
}
