/*
 * Drives the skill-strengthening tab. On open it shows the player's money and premium balances,
 * clones a StrengthHero row for each unlocked hero, and loads the first hero's skills.
 * SetPanelData fills the skill icons and names each icon's parent after the skill id; OnSkillClick
 * later parses that name back to look the skill up. SetSkillUpInfo shows the current and next
 * level with their costs and stores skillId, which OnUpLvlClick sends together with the saved
 * hero. The balance labels also serve as the balance the upgrade check reads, and while the panel
 * is enabled, flush events refresh the hero, the skill and the balances.
 */
using UnityEngine;
using System.Collections.Generic;
using JALMENO.RPC;

public class StrengthPanel : TabContent
{

	public StrengthHero hero;
	public UILabel hasMny, hasRmb;
	public UITexture[] skills;
	public UILabel skillName;
	public UILabel skillDesc;
	public GameObject skillFullLvl;
	public UILabel skillLvl;
	//UpSkillPart
	public UILabel upSkillCurrentLvl;
	public UILabel upCurrentLvlDesc;
	public UILabel upSkillNextLvl;
	public UILabel nextLvlDesc;
	public UILabel nextLvlRmb, nextLvlMny;
	public GameObject upLvlBtn;

	/// <summary>
	/// Id of the user's own copy of the shown skill, set in SetSkillUpInfo; it is sent with the
	/// upgrade request and used by FlushSkill to redraw.
	/// </summary>
	int skillId;
	/// <summary>
	/// Hero whose skills are shown; it keys the user's skill list in SetSkillUpInfo, so
	/// SetPanelData sets it before calling that method.
	/// </summary>
	StaticData.RoleAct saveHero;
	public override void OnInit ()
	{
		UIEventListener.Get (upLvlBtn).onClick = OnUpLvlClick;
		for (int i = 0; i < skills.Length; i++) {
			// The click target is each icon's parent, whose name SetPanelData sets to the skill id
			// that OnSkillClick parses.
			UIEventListener.Get (skills [i].cachedTransform.parent.gameObject).onClick = OnSkillClick;
		}
	}
	
	public override void OnBeforeCloseContent ()
	{
		
	}
	
	public override void OnCloseContent ()
	{
	}
	
	public override void OnTabEnable ()
	{
	}
	
	public override void OnTabDisable ()
	{
		// Clears the Select marker on each skill slot; any exception silently ends the loop.
		try {
			foreach (UITexture tex in skills) {
				tex.cachedTransform.parent.FindChild ("Select").gameObject.SetActive (false);
			}
		} catch {
		}
	}

	public override System.Enum GetTargetMark ()
	{
		return null;
	}

	public override void OnOpenContent (TabBar tab)
	{
		LobbyUserInfo userdata = UserDataHelper.GetPrivateUserData ();
		hasMny.text = userdata.GetMoney (GameValueDefine.GAME_COIN_TYPE.MONEY).ToString ();
		hasRmb.text = userdata.GetMoney (GameValueDefine.GAME_COIN_TYPE.COIN_RMB).ToString ();
		// Sized from the unlocked-hero dictionary and filled from its keys in enumeration order;
		// index 0 becomes the hero shown first, so at least one unlocked hero is assumed.
		StaticData.RoleAct[] roleActs = new StaticData.RoleAct[UserDataHelper.GetPrivateUserData ().openAvator.Count];
		userdata.openAvator.Keys.CopyTo (roleActs, 0);
		
		SetPanelData (roleActs [0]);
		ContentListHelper.CloneEnumerator<StrengthHero, StaticData.RoleAct[], int>
		(SetData, roleActs, this, hero.gameObject, this.contentGrid, roleActs.Length, false);
	}

	public void SetPanelData (StaticData.RoleAct heroAct)
	{
		HeroAttrDefault attr = HeroAttrHelper.GetHeroAttr (heroAct);
		// The hero's skills fill slots from 0 up; slots past the hero's skill count keep their
		// previous icon and name.
		for (int i = 0; i < attr.skills.Length; i++) {
			SkillItem skill = SkillItemHelper.GetGameSkill (attr.skills [i]);
			skills [i].mainTexture = Resources.Load ("GUI/Icon/skill/" + skill.icon) as Texture2D;
			skills [i].transform.parent.name = skill.id.ToString ();
		}
		
		// Only the first slot is marked here; FlushHero clears every marker through OnTabDisable
		// before calling this.
		Transform select = skills [0].cachedTransform.parent.FindChild ("Select");
		select.gameObject.SetActive (true);
		// Must be set before SetSkillUpInfo, which reads the user's skills for this hero.
		saveHero = heroAct;

		
		SkillItem skillItem = SkillItemHelper.GetGameSkill (attr.skills [0]);
		SetSkillUpInfo (skillItem);
	}
	
	public void SetData (StrengthHero clones, StaticData.RoleAct[] heros, int idx)
	{
		clones.SetRoleData (heros [idx]);
	}
	
	public void OnUpLvlClick (GameObject obj)
	{
		// Balances are parsed from the label text written by OnOpenContent or FlushResource, not
		// read from user data.
		int rmb = int.Parse (hasRmb.text);
		int mny = int.Parse (hasMny.text);
		// Costs are read back from the next-level labels. For example, rmb 50 against a label of
		// "80" shows the premium-currency tip and stops before any request is sent.
		if (rmb < ParseCost (nextLvlRmb.text)) {
			PopupTipInfoMsg.SetMsg ("NO_MORE", "%s", "MONEY_COIN_RMB", 0.0f);
			return;
		}
		if (mny < ParseCost (nextLvlMny.text)) {
			PopupTipInfoMsg.SetMsg ("NO_MORE", "%s", "MONEY_MONEY", 0.0f);
			return;
		}
		LogData.LogPurchase("技能强化",1,ParseCost (nextLvlRmb.text));
		StrongAction.SendStrengthSkill (saveHero, skillId);
	}

	/// <summary>
	/// Returns 0 for any text int.TryParse rejects, such as "" or "1,000", so an empty cost label
	/// never blocks the upgrade.
	/// </summary>
	static int ParseCost (string text)
	{
		int value;
		return int.TryParse (text, out value) ? value : 0;
	}
	
	public void OnSkillClick (GameObject obj)
	{
		foreach (UITexture tex in skills) {
			Transform parent = tex.cachedTransform.parent;
			// The Select marker follows the slot whose name equals the clicked object's name, that
			// is, the skill id.
			parent.FindChild ("Select").gameObject.SetActive (parent.name == obj.name);
		}
		
		SkillItem skill = SkillItemHelper.GetGameSkill (int.Parse (obj.name));
		SetSkillUpInfo (skill);
	}
	
	public void SetSkillUpInfo (SkillItem gameSkill)
	{
		// Finds the user's copy of this skill in the saved hero's list by skillIdStr; that entry
		// supplies the user's level and its own id.
		List<SkillItem> userSkill = UserDataHelper.GetPrivateUserData ().userSkill [saveHero];
		SkillItem skill = userSkill.Find (r => r.skillIdStr == gameSkill.skillIdStr);
		skillId = skill.id;
		skillName.text = gameSkill.name;
		skillDesc.text = gameSkill.GetSkillDesc (skill.lvl);
		skillLvl.text = skill.lvlStr + GameTip.GetTip ("LVL");
		// At max level the next-level rows are hidden and the full-level marker is shown, which
		// also hides the upgrade button below.
		if (gameSkill.IsMaxLvl (skill.lvl)) {
			skillFullLvl.SetActive (true);
			nextLvlMny.cachedTransform.parent.gameObject.SetActive (false);
			nextLvlRmb.cachedTransform.parent.gameObject.SetActive (false);
			nextLvlDesc.cachedTransform.parent.gameObject.SetActive (false);
			upSkillNextLvl.cachedTransform.parent.gameObject.SetActive (false);
		} else {
			skillFullLvl.SetActive (false);
			// Rows are re-shown only when a cost row is hidden, as after the max-level branch or
			// an empty cost on an earlier skill.
			if (!nextLvlMny.cachedTransform.parent.gameObject.activeSelf || !nextLvlRmb.cachedTransform.parent.gameObject.activeSelf) {
				nextLvlMny.cachedTransform.parent.gameObject.SetActive (true);
				nextLvlRmb.cachedTransform.parent.gameObject.SetActive (true);
				nextLvlDesc.cachedTransform.parent.gameObject.SetActive (true);
				upSkillNextLvl.cachedTransform.parent.gameObject.SetActive (true);
			}
			upSkillNextLvl.text = (skill.lvl + 1).ToString () + GameTip.GetTip ("LVL");
			nextLvlDesc.text = gameSkill.GetUpLvlDesc (skill.lvl + 1);
			nextLvlMny.text = gameSkill.GetUpNeedMny (skill.lvl + 1);
			nextLvlRmb.text = gameSkill.GetUpNeedRmb (skill.lvl + 1);
			// An empty cost string hides its row; OnUpLvlClick then parses that label as 0.
			if (nextLvlMny.text.Length == 0)
				nextLvlMny.cachedTransform.parent.gameObject.SetActive (false);
			if (nextLvlRmb.text.Length == 0)
				nextLvlRmb.cachedTransform.parent.gameObject.SetActive (false);
		}
		
		upSkillCurrentLvl.text = skill.lvl.ToString () + GameTip.GetTip ("LVL");
		upCurrentLvlDesc.text = gameSkill.GetUpLvlDesc (skill.lvl);
		
		// Upgrade button visibility mirrors the max-level marker set above.
		upLvlBtn.SetActive (!skillFullLvl.activeSelf);
	}

	[DelegateRegAttribute(DelegateRegAttribute.InitType.ON_ENABLE,GameEnum.FLUSH_DATA.FLUSH_HERO_INFO)]
	void FlushHero(StaticData.RoleAct hero){
		// Clears all Select markers so that SetPanelData can mark the first slot of the new hero.
		OnTabDisable();
		SetPanelData(hero);
	}

	[DelegateRegAttribute(DelegateRegAttribute.InitType.ON_ENABLE,GameEnum.FLUSH_DATA.FLUSH_SKILL)]
	void FlushSkill(){
		// Redraws using skillId, the user's skill id stored by SetSkillUpInfo.
		SetSkillUpInfo (SkillItemHelper.GetGameSkill (skillId));
	}

	[DelegateRegAttribute(DelegateRegAttribute.InitType.ON_ENABLE,GameEnum.FLUSH_DATA.FLUSH_RESOURCE)]
	void FlushResource(int mny, int rmb){
		hasMny.text = mny.ToString();
		hasRmb.text = rmb.ToString();
	}
}
