/*
 * Tab content for buying heroes. It lists every HERO-type shop item as a HeroCard clone and shows
 * the details of one hero, starting with the first item. SetPanelData fills in the name, prices,
 * type labels, four stat sliders, skill icons and collection progress, and switches the shown
 * character. It also greys out the buy button when the hero is owned or both prices are -1. The
 * buy button passes the current shopId and hero to ShopBuy.BuyHero. FLUSH_HERO_INFO reloads the
 * panel for another shop id, and BUY_HERO_RET greys the button after a purchase.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShopHeroPanel : TabContent
{
	public HeroCard card;

	public UILabel heroName;

	public UILabel buyHeroRmb;
	
	public UILabel buyHeroMoney;
	
	public GameObject buyBtn;
	
	/// <summary>
	/// buySide, buyBG and buyLabel are the Side, BG and Label children of buyBtn, looked up in
	/// OnInit.
	/// </summary>
	private UISprite buySide;
	
	private UISprite buyBG;
	
	private UILabel buyLabel;
	
	/// <summary>
	/// Original sprite names, kept so the "_hui" suffix can be added to them and removed again.
	/// </summary>
	private string buySideSpriteName;
	
	private string buyBGSpriteName;
	
	public UILabel heroType1;
	
	public UILabel heroType2;
	
	public UILabel heroType3;
	
	public UILabel heroType4;
	
	public UISlider diffSlider;
	
	public UISlider attackSlider;
	
	public UISlider defenseSlider;
	
	public UISlider skillSlider;
	
	public UITexture[] skills;
	
	public UILabel skillName;
	
	public UILabel skillDesc;
	
	public UISlider heroCntSlider;
	
	public UILabel heroCnt;

	private int shopId;
	
	private StaticData.RoleAct hero;
	
	public override void OnInit()
	{
		this.buySide = this.buyBtn.transform.FindChild("Side").GetComponent<UISprite>();
		this.buyBG = this.buyBtn.transform.FindChild("BG").GetComponent<UISprite>();
		this.buyLabel = this.buyBtn.transform.FindChild("Label").GetComponent<UILabel>();
		this.buySideSpriteName = this.buySide.spriteName;
		this.buyBGSpriteName = this.buyBG.spriteName;
		UIEventListener.Get(this.buyBtn).onClick = new UIEventListener.VoidDelegate(this.OnBuyBtnClick);
		// Removing before adding leaves one OnSkillClick handler per skill button even if OnInit
		// runs more than once.
		for (int i = 0; i < this.skills.Length; i++)
		{
			UIEventListener.Get(this.skills[i].cachedTransform.parent.gameObject).onClick -= new UIEventListener.VoidDelegate(this.OnSkillClick);
			UIEventListener.Get(this.skills[i].cachedTransform.parent.gameObject).onClick += new UIEventListener.VoidDelegate(this.OnSkillClick);
		}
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
		// Hides the Select marker on every skill button; any exception thrown here, such as from a
		// missing Select child, is swallowed.
		try
		{
			UITexture[] array = this.skills;
			for (int i = 0; i < array.Length; i++)
			{
				UITexture uITexture = array[i];
				uITexture.cachedTransform.parent.FindChild("Select").gameObject.SetActive(false);
			}
		}
		catch
		{
		}
	}
	
	public override Enum GetTargetMark()
	{
		return null;
	}
	
	public override void OnOpenContent(TabBar tab)
	{
		List<ShopItem> propByUIType = ShopItemHelper.GetPropByUIType((int)GameValueDefine.SHOP_UI_TYPE.HERO);
		// The HERO list needs at least one item; the first one fills the detail area.
		ShopItem shopItem = propByUIType[0];
		this.SetPanelData(shopItem);
		ContentListHelper.CloneEnumerator<HeroCard, List<ShopItem>, int>(new Callback<HeroCard, List<ShopItem>, int>(this.SetData), propByUIType, this, this.card.gameObject, this.contentGrid, propByUIType.Count, false);
	}
	
	public void SetPanelData(ShopItem shop)
	{
		// For hero shop items, propEffectValue holds the hero id.
		HeroAttrDefault heroAttr = HeroAttrHelper.GetHeroAttr(shop.propEffectValue);
		this.heroName.text = heroAttr.name;
		int money = shop.GetMoney(GameValueDefine.GAME_COIN_TYPE.COIN_RMB);
		if (money > 0)
		{
			this.buyHeroRmb.text = money.ToString() + "(" + GameTip.GetTip("NO_TIME") + ")";
			this.buyHeroRmb.cachedTransform.parent.gameObject.SetActive(true);
		}
		else
		{
			this.buyHeroRmb.cachedTransform.parent.gameObject.SetActive(false);
		}
		int money2 = shop.GetMoney(GameValueDefine.GAME_COIN_TYPE.MONEY);
		if (money2 > 0)
		{
			this.buyHeroMoney.text = string.Concat(new object[]
			{
				money2,
				"(",
				shop.limitTimeDays[0],
				GameTip.GetTip("DAY"),
				")"
			});
			this.buyHeroMoney.cachedTransform.parent.gameObject.SetActive(true);
		}
		else
		{
			this.buyHeroMoney.cachedTransform.parent.gameObject.SetActive(false);
		}
		// flag marks the hero as not for sale: either already owned, or both prices are -1.
		bool flag = UserDataHelper.GetPrivateUserData().openAvator.ContainsKey((StaticData.RoleAct)heroAttr.id) || (money == -1 && money2 == -1);
		// Restyling is skipped only when the label is already gray and should stay gray. Otherwise
		// the button gets "_hui" sprites, a disabled collider and a gray label when unavailable,
		// or its original sprites and a pale yellow label when available.
		if (this.buyLabel.color != Color.gray || !flag)
		{
			this.buySide.spriteName = (flag ? (this.buySideSpriteName + "_hui") : this.buySideSpriteName);
			this.buyBG.spriteName = (flag ? (this.buyBGSpriteName + "_hui") : this.buyBGSpriteName);
			this.buyBtn.collider.enabled = !flag;
			this.buyLabel.color = (flag ? Color.gray : new Color(1f, 1f, 0.8f));
		}
		this.heroType1.text = GameTip.GetTip(Enum.GetName(typeof(GameValueDefine.GEM_TYPE), heroAttr.type));
		this.heroType2.text = GameTip.GetTip(Enum.GetName(typeof(GameValueDefine.ATTACK_RANGE_TYPE), heroAttr.attackRangeType));
		this.heroType3.text = GameTip.GetTip(Enum.GetName(typeof(GameValueDefine.BATTLE_TYPE), heroAttr.battleType));
		this.heroType4.text = GameTip.GetTip(Enum.GetName(typeof(GameValueDefine.BATTLE_POSTION), heroAttr.battlePosition));
		// Star values are on a 0 to 10 scale, so 7 gives a slider value of 0.7.
		this.diffSlider.sliderValue = (float)heroAttr.star[0] / 10f;
		this.attackSlider.sliderValue = (float)heroAttr.star[1] / 10f;
		this.defenseSlider.sliderValue = (float)heroAttr.star[2] / 10f;
		this.skillSlider.sliderValue = (float)heroAttr.star[3] / 10f;
		// Each skill button's parent is renamed to its skill id, so OnSkillClick can look up the
		// skill by name. The skills array must be at least as long as the hero's skill list.
		for (int i = 0; i < heroAttr.skills.Length; i++)
		{
			SkillItem gameSkill = SkillItemHelper.GetGameSkill(heroAttr.skills[i]);
			this.skills[i].mainTexture = (Resources.Load("GUI/Icon/skill/" + gameSkill.icon) as Texture2D);
			this.skills[i].transform.parent.name = gameSkill.id.ToString();
		}
		// The first skill's name and description are shown and its Select marker is turned on.
		SkillItem gameSkill2 = SkillItemHelper.GetGameSkill(heroAttr.skills[0]);
		this.skillName.text = gameSkill2.name;
		this.skillDesc.text = gameSkill2.GetSkillDesc(0);
		Transform transform = this.skills[0].cachedTransform.parent.FindChild("Select");
		transform.gameObject.SetActive(true);
		// Progress is owned heroes divided by the total hero count: 3 of 12 gives 0.25 and "3/12".
		this.heroCntSlider.sliderValue = (float)UserDataHelper.GetPrivateUserData().openAvator.Count * 1f / (float)HeroAttrHelper.GetHeroCnt();
		this.heroCnt.text = UserDataHelper.GetPrivateUserData().openAvator.Count.ToString() + "/" + HeroAttrHelper.GetHeroCnt();
		this.shopId = shop.shopId;
		this.hero = (StaticData.RoleAct)heroAttr.id;
		CharactarSwitch.SwitchCharactar((StaticData.RoleAct)heroAttr.id, null, null, true, true);
	}
	
	public void SetData(HeroCard clones, List<ShopItem> shop, int idx)
	{
		clones.SetRoleData((StaticData.RoleAct)shop[idx].propEffectValue, HeroCard.HERO_TYPE.HERO_SHOP, shop[idx]);
	}
	
	public void OnBuyBtnClick(GameObject obj)
	{
		ShopBuy.BuyHero(this.shopId, this.hero);
	}
	
	public void OnSkillClick(GameObject obj)
	{
		// The clicked object's name is the skill id set in SetPanelData; only the button with that
		// name keeps its Select marker.
		SkillItem gameSkill = SkillItemHelper.GetGameSkill(int.Parse(obj.name));
		this.skillName.text = gameSkill.name;
		this.skillDesc.text = gameSkill.GetSkillDesc(0);
		UITexture[] array = this.skills;
		for (int i = 0; i < array.Length; i++)
		{
			UITexture uITexture = array[i];
			Transform parent = uITexture.cachedTransform.parent;
			parent.FindChild("Select").gameObject.SetActive(parent.name == obj.name);
		}
	}
	
	[DelegateRegAttribute(DelegateRegAttribute.InitType.ON_ENABLE, GameEnum.FLUSH_DATA.FLUSH_HERO_INFO)]
	private void FlushHero(int shopId)
	{
		this.shopId = shopId;
		// Clears the old skill highlight before the new hero's first skill is marked.
		this.OnTabDisable();
		this.SetPanelData(ShopItemHelper.GetGameShopItem(shopId));
	}
	
	[DelegateRegAttribute(DelegateRegAttribute.InitType.ON_ENABLE, GameEnum.SHOP_EVENT.BUY_HERO_RET)]
	private void BuyHeroResult()
	{
		// After a purchase the button turns gray and disabled, and the cached card's itHave object
		// is shown.
		this.buySide.spriteName = this.buySideSpriteName + "_hui";
		this.buyBG.spriteName = this.buyBGSpriteName + "_hui";
		this.buyBtn.collider.enabled = false;
		this.buyLabel.color = Color.gray;
		HeroCard.cacheCard.itHave.gameObject.SetActive(true);
	}
}
