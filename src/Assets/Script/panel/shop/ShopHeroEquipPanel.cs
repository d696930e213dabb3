/*
 * Tab content that lists the shop equipment for one owned hero and shows that hero's current
 * weapon and body items. Heroes come from the keys of the player's openAvator in enumeration
 * order, and heroIdx tracks the one shown for the next and prev buttons. OnOpenContent opens
 * either the first owned hero or the hero set by the SET_HERO event. Switching heroes reloads the
 * character model, and the equipment list is rebuilt in the switch's callback. The FLUSH_HERO_INFO
 * event previews a given prop on the model; RELOAD_EQUIP redraws the equipment icons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShopHeroEquipPanel : TabContent
{
	public ShopProp shopProp;

	public UILabel avatorName;

	public GameObject next;

	public GameObject prev;

	public UITexture weapon;

	public UITexture body;
	
	public GameObject foreverWeapon;
	
	public GameObject foreverBody;
	
	/// <summary>
	/// Position of the shown hero among the openAvator keys. It keeps its old value if
	/// OnOpenContent does not find the hero.
	/// </summary>
	private int heroIdx;
	
	/// <summary>
	/// DEFAULT means no hero has been chosen yet. Set by SET_HERO, and by ShowHeroAvator whenever
	/// it reloads the model.
	/// </summary>
	private StaticData.RoleAct hero;
	
	public override void OnInit()
	{
		UIEventListener.Get(this.next).onClick = new UIEventListener.VoidDelegate(this.OnNextBeforeClick);
		UIEventListener.Get(this.prev).onClick = new UIEventListener.VoidDelegate(this.OnNextBeforeClick);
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
	
	public override Enum GetTargetMark()
	{
		return null;
	}
	
	public override void OnOpenContent(TabBar tab)
	{
		// With no hero set, only the first openAvator key is loaded. If openAvator is empty,
		// nothing loads and heroIdx is 0.
		if (this.hero == StaticData.RoleAct.DEFAULT)
		{
			foreach (StaticData.RoleAct key in UserDataHelper.GetPrivateUserData().openAvator.Keys)
			{
				this.LoadEquips(key);
				this.ShowHeroAvator(key, true, null);
				break;
			}
			this.heroIdx = 0;
		}
		else
		{
			int num = 0;
			foreach (StaticData.RoleAct key2 in UserDataHelper.GetPrivateUserData().openAvator.Keys)
			{
				if (key2 == this.hero)
				{
					this.heroIdx = num;
					break;
				}
				num++;
			}
			this.LoadEquips(this.hero);
			this.ShowHeroAvator(this.hero, true, null);
		}
	}
	
	public void LoadEquips(StaticData.RoleAct hero)
	{
		List<ShopItem> propByRole = ShopItemHelper.GetPropByRole(hero);
		if (propByRole != null)
		{
			// Clones shopProp into contentGrid once for each shop item of the hero; a null list
			// leaves the grid as it is.
			ContentListHelper.CloneEnumerator<ShopProp, List<ShopItem>, int>(new Callback<ShopProp, List<ShopItem>, int>(this.SetData), propByRole, this, this.shopProp.gameObject, this.contentGrid, propByRole.Count, false);
		}
	}

	public void SetData(ShopProp clones, List<ShopItem> shop, int idx)
	{
		clones.SetData(shop[idx], true);
	}
	
	private void OnBuyClick(GameObject obj)
	{
	}

	public void OnNextBeforeClick(GameObject obj)
	{
		// Both arrow colliders stay off until the character switch's callback turns them back on,
		// so clicks cannot start overlapping switches.
		UnityEngine.Collider nextCollider = this.next.collider;
		bool flag = false;
		this.prev.collider.enabled = flag;
		nextCollider.enabled = flag;
		// Copies the keys into an array so the index can wrap. With 3 heroes, prev from 0 goes to
		// 2, and next from 2 goes to 0.
		StaticData.RoleAct[] heros = new StaticData.RoleAct[UserDataHelper.GetPrivateUserData().openAvator.Count];
		UserDataHelper.GetPrivateUserData().openAvator.Keys.CopyTo(heros, 0);
		if (obj == this.prev)
		{
			if (--this.heroIdx < 0)
			{
				this.heroIdx = heros.Length - 1;
			}
		}
		else if (++this.heroIdx >= heros.Length)
		{
			this.heroIdx = 0;
		}
		// The callback clears the grid, loads the new hero's equipment and turns the arrows back
		// on; it reads heroIdx when it runs.
		this.ShowHeroAvator(heros[this.heroIdx], true, new Action(() => {
			ContentListHelper.ClearAll(this.contentGrid, true);
			this.LoadEquips(heros[this.heroIdx]);
			this.next.collider.enabled = this.prev.collider.enabled = true;
		}));
	}
	
	public void ShowHeroAvator(StaticData.RoleAct hero, bool flushAvator, Action action = null)
	{
		// Shows the icon for each of the weapon and body slots and hides a slot with nothing
		// equipped; the forever marker shows when timeLimit is 0. When flushAvator is set, the
		// model is reloaded with the hero's equipment and action is passed to CharactarSwitch. The
		// attribute broadcast sends a null equipment list.
		HeroAttrDefault heroAttr = HeroAttrHelper.GetHeroAttr((int)hero);
		this.avatorName.text = heroAttr.name;
		AvatarEquipItem avatorEquipByEquipPostion = AvatorItemHelper.GetAvatorEquipByEquipPostion(hero, GameValueDefine.ROLE_EQUIP.EQUIP_WEAPON_MAIN);
		if (avatorEquipByEquipPostion == null)
		{
			this.weapon.gameObject.SetActive(false);
			this.foreverWeapon.SetActive(false);
		}
		else
		{
			this.weapon.mainTexture = (Resources.Load("GUI/Icon/" + PropItemHelper.GetGamePropItem(avatorEquipByEquipPostion.propId).iconName) as Texture2D);
			this.weapon.gameObject.SetActive(true);
			this.foreverWeapon.SetActive(avatorEquipByEquipPostion.timeLimit == 0L);
		}
		avatorEquipByEquipPostion = AvatorItemHelper.GetAvatorEquipByEquipPostion(hero, GameValueDefine.ROLE_EQUIP.EQUIP_BODY);
		if (avatorEquipByEquipPostion == null)
		{
			this.body.gameObject.SetActive(false);
			this.foreverBody.SetActive(false);
		}
		else
		{
			this.body.mainTexture = (Resources.Load("GUI/Icon/" + PropItemHelper.GetGamePropItem(avatorEquipByEquipPostion.propId).iconName) as Texture2D);
			this.body.gameObject.SetActive(true);
			this.foreverBody.SetActive(avatorEquipByEquipPostion.timeLimit == 0L);
		}
		if (flushAvator)
		{
			CharactarSwitch.SwitchCharactar(hero, AvatorItemHelper.GetAvatorEquip(hero, true), action, true, false);
			this.hero = hero;
		}
		WindowHelper.SendNotifyEvent(GameEnum.FLUSH_DATA.FLUSH_USER_ATTRIBUTE, null, new object[]
		{
			hero,
			null
		});
	}
	
	[DelegateRegAttribute(DelegateRegAttribute.InitType.AWAKE, GameEnum.FLUSH_DATA.SET_HERO)]
	private void SetHero(int hero)
	{
		this.hero = (StaticData.RoleAct)hero;
	}
	
	[DelegateRegAttribute(DelegateRegAttribute.InitType.ON_ENABLE, GameEnum.FLUSH_DATA.FLUSH_HERO_INFO)]
	private void FlushInfo(string propId)
	{
		// propId must parse as an int. The resulting equipment view drives both the attribute
		// broadcast and the model, and the hero field stays unchanged.
		List<AvatarEquipItem> avatorEquipView = AvatorItemHelper.GetAvatorEquipView(this.hero, int.Parse(propId));
		WindowHelper.SendNotifyEvent(GameEnum.FLUSH_DATA.FLUSH_USER_ATTRIBUTE, null, new object[]
		{
			this.hero,
			avatorEquipView
		});
		CharactarSwitch.SwitchCharactar(this.hero, avatorEquipView, null, true, false);
	}
	
	[DelegateRegAttribute(DelegateRegAttribute.InitType.ON_ENABLE, GameEnum.EVENT_EQUIP.RELOAD_EQUIP)]
	private void FlushEquip()
	{
		// Redraws only the slot icons and attributes, without reloading the model.
		this.ShowHeroAvator(this.hero, false, null);
	}
}
