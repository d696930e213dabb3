/*
 * Runs the purchase dialog for a hero and the equipment in EquipGroupWnd.selectEquipCache. BuyIt
 * totals the prices per currency, fills the labels and sets up duration choices. OnTimeSelect and
 * OnPopupTimeSelect let the player pick a duration, which reprices the premium total. OnBuyClick
 * checks balances, sends the request, clears the selection and closes the dialog half a second
 * later. The shop field holds the last sellable item found and supplies the duration list.
 */
using UnityEngine;
using JALMENO.RPC;
using System.Collections.Generic;

public class BuyEquip : MonoBehaviour {
	
	public UILabel buyTip;
	public UILabel jb;
	public UILabel zjb;
	public UICheckbox jbCheck;
	public UICheckbox zjbCheck;
	public UnityEngine.GameObject jbNode;
	public UnityEngine.GameObject zjbNode;
	public UnityEngine.GameObject buyBtn;
	public UnityEngine.GameObject cancelBtn;
	public Transform timeNode;
	public GameObject timePrefab;
	public GameObject timeSelect;
	public Transform timeBG;
	public UILabel timeLabel;
	
	private StaticData.RoleAct hero;
	private int timeIdx;
	private Vector3 bgScale = Vector3.zero;
	private int heroPrice = 0;
	private ShopItem shop;
	
	void Awake() {
		UIEventListener.Get(buyBtn).onClick+=OnBuyClick;
		UIEventListener.Get(cancelBtn).onClick+=OnCloseTip;
	}
	
	/// <summary>
	/// Re-enables the buttons that OnBuyClick locks, so a reopened dialog works again.
	/// </summary>
	void OnEnable() {
		buyBtn.collider.enabled = cancelBtn.collider.enabled = true;
	}
	
	void OnDestroy() {
		NGUITools.Destroy(this.gameObject);
		Resources.UnloadUnusedAssets();
	}
	
	public void OnCloseTip(GameObject obj) {
		this.gameObject.SetActive(false);
	}
	
	public void OnBuyClick(GameObject obj) {
		// Balances are checked only for currencies whose price row is visible, and the price
		// labels must hold plain integers for int.Parse.
		if(jbNode.activeSelf && int.Parse(jb.text) > UserDataHelper.GetPrivateUserData().GetMoney(GameValueDefine.GAME_COIN_TYPE.MONEY)) {
			PopupTipInfoMsg.SetMsg("NO_MORE", "%s", "MONEY_MONEY", 0f);
			return;
		}
		if(zjbNode.activeSelf && int.Parse(zjb.text) > UserDataHelper.GetPrivateUserData().GetMoney(GameValueDefine.GAME_COIN_TYPE.COIN_RMB)) {
			PopupTipInfoMsg.SetMsg("NO_MORE", "%s", "MONEY_COIN_RMB", 0f);
			return;
		}
		// Locks both buttons until the dialog is next enabled, which blocks a second send.
		buyBtn.collider.enabled = cancelBtn.collider.enabled = false;
		int g_id = 0;
		// Finds the shop entry of UI type 1 whose effect value equals the hero; without a match,
		// the raw hero value is sent.
		List<ShopItem> l = ShopItemHelper.GetPropByUIType(1);
		foreach(ShopItem s in l) {
			if(s.propEffectValue == (int)hero) {
				g_id = s.shopId;
				break;
			}
		}
		string shopIds = string.Empty;
		foreach(KeyValuePair<int, UISprite>kv in EquipGroupWnd.selectEquipCache) {
			ShopItem shop = ShopItemHelper.GetGameShopItemCanSell(int.Parse(kv.Value.name));
			if(shop != null) {
				// Builds a list such as "12,15,", whose trailing comma is trimmed when the request
				// is sent.
				shopIds += shop.shopId + ",";
			}
		}
		// Pays with the basic currency when its checkbox is ticked, otherwise with the premium
		// one.
		GameShopAction.SendBuyHeroEquip(g_id == 0 ? (int)hero : g_id, 
			shopIds.Length > 0 ? shopIds.Remove(shopIds.Length - 1) : shopIds, 
			jbCheck.isChecked ? GameValueDefine.GAME_COIN_TYPE.MONEY : GameValueDefine.GAME_COIN_TYPE.COIN_RMB,
			timeIdx);
		EquipGroupWnd.selectEquipCache.Clear();
		base.Invoke("CloseBuy", 0.5f);
	}
								
	private void CloseBuy() {
		OnCloseTip(null);
	}
	
	public void BuyIt(StaticData.RoleAct hero, int shopIdOrHero) {
		this.hero = hero;
		heroPrice = 0;
		shop = null;
		int moneyCnt = 0;
		int coinCnt = 0;
		// Leaves shop set to the last sellable item in the selection, or null when none is
		// sellable.
		foreach(KeyValuePair<int, UISprite> kv in EquipGroupWnd.selectEquipCache) {
			shop = ShopItemHelper.GetGameShopItemCanSell(int.Parse(kv.Value.name));
			if(shop != null) {
				moneyCnt += shop.GetMoney(GameValueDefine.GAME_COIN_TYPE.MONEY);
				coinCnt += shop.GetMoney(GameValueDefine.GAME_COIN_TYPE.COIN_RMB);
			}
		}
		string tipTitle = string.Empty;
		// The hero's price is added only when the hero is not yet owned; heroPrice keeps its
		// premium part so that duration changes can add it again.
		if(!UserDataHelper.GetPrivateUserData().openAvator.ContainsKey(hero)) {
			tipTitle = GameTip.GetTip("HERO_TXT");
			ShopItem s = ShopItemHelper.GetGameShopItem(shopIdOrHero);
			moneyCnt += s.GetMoney(GameValueDefine.GAME_COIN_TYPE.MONEY);
			coinCnt += s.GetMoney(GameValueDefine.GAME_COIN_TYPE.COIN_RMB);
			heroPrice = s.GetMoney(GameValueDefine.GAME_COIN_TYPE.COIN_RMB);
		}
		if(EquipGroupWnd.selectEquipCache.Count > 0) {
			tipTitle = string.IsNullOrEmpty(tipTitle) ? GameTip.GetTip("EQUIP_TXT") : 
				tipTitle + "、" + GameTip.GetTip("EQUIP_TXT");
		}
		buyTip.text = GameTip.GetTip("BUY_EQUIP_TIP").Replace("%s", tipTitle);
		jbNode.SetActive(moneyCnt > 0);
		zjbNode.SetActive(coinCnt > 0);
		if(moneyCnt > 0) {
			jb.text = moneyCnt.ToString();
		}
		jbCheck.isCheckedNoEvent = moneyCnt > 0;
		if(coinCnt > 0) {
			zjb.text = coinCnt.ToString();
		}
		zjbCheck.isCheckedNoEvent = coinCnt > 0;
		this.gameObject.SetActive(true);
		if(shop != null) {
			// A single duration locks the selector behind its mask and shows as unlimited when it
			// is 0. Several durations enable the selector and reprice the premium total for the
			// first one; for example, equipment at 100 plus a hero at 300 shows 400.
			if(shop.limitTimeDays.Count == 1) {
				timeLabel.text = shop.limitTimeDays[0] == 0 ? GameTip.GetTip("NO_TIME") : shop.limitTimeDays[0] + GameTip.GetTip("DAY");
				timeSelect.transform.FindChild("Mask").gameObject.SetActive(true);
				timeSelect.collider.enabled = false;
				timeIdx = 0;
			} else {
				timeLabel.text = shop.limitTimeDays[0] + GameTip.GetTip("DAY");
				UIEventListener.Get(timeSelect).onSelect = OnTimeSelect;
				timeSelect.transform.FindChild("Mask").gameObject.SetActive(false);
				timeSelect.collider.enabled = true;
				timeIdx = 0;
				zjb.text = (GetEquipPrice(0) + heroPrice).ToString();
			}
		} else {
			timeLabel.text = GameTip.GetTip("NO_TIME");
			timeSelect.transform.FindChild("Mask").gameObject.SetActive(true);
			timeSelect.collider.enabled = false;
			timeIdx = 0;
		}
	}
	
	private void OnTimeSelect(GameObject obj, bool isPress) {
		// The background's original scale is saved on the first press and restored on release.
		if(bgScale == Vector3.zero) {
			bgScale = timeBG.localScale;
		}
		timeNode.parent.gameObject.SetActive(isPress);
		if(isPress) {
			for(int i = 0; i < shop.limitTimeDays.Count; i++) {
				GameObject clone = Instantiate(timePrefab) as GameObject;
				clone.name = i.ToString();
				clone.transform.parent = timeNode;
				clone.transform.localScale = Vector3.one;
				// Each option sits 42 units below the previous one.
				clone.transform.localPosition = new Vector3(0, 
					timePrefab.transform.localPosition.y - i * 42, 
					0);
				clone.SetActive(true);
				UILabel l = clone.GetComponentInChildren<UILabel>();
				l.text = shop.limitTimeDays[i] == 0 ? GameTip.GetTip("NO_TIME") : shop.limitTimeDays[i] + l.text;
				UIEventListener.Get(clone).onPress = OnPopupTimeSelect;
			}
			// Grows the background to fit: 3 options with an original height of 50 give 3*42 + (50
			// - 41) = 135.
			timeBG.localScale = new Vector3(timeBG.localScale.x, 
				shop.limitTimeDays.Count * 42 + (timeBG.localScale.y - 41), 
				0);
		} else {
			// Unity destroys objects at the end of the frame, so childCount stays stable while
			// this loop runs.
			for(int i = 0; i < timeNode.childCount; i++) {
				Destroy(timeNode.GetChild(i).gameObject);
			}
			timeBG.localScale = bgScale;
			bgScale = Vector3.zero;
		}
	}
	
	private void OnPopupTimeSelect(GameObject obj, bool isPress) {
		if(!isPress) {
			return;
		}
		// The clone's name is its index into limitTimeDays, set when the list was built.
		timeIdx = int.Parse(obj.name);
		UILabel l = obj.GetComponentInChildren<UILabel>();
		timeLabel.text = l.text;
		zjb.text = (GetEquipPrice(int.Parse(obj.name)) + heroPrice).ToString();
	}
	
	private int GetEquipPrice(int dayIdx) {
		int price = 0;
		foreach(KeyValuePair<int, UISprite> kv in EquipGroupWnd.selectEquipCache) {
			// Reassigns the shop field for each sellable item, leaving it at the last one.
			shop = ShopItemHelper.GetGameShopItemCanSell(int.Parse(kv.Value.name));
			if(shop != null) {
				price += shop.GetEquipPrice(dayIdx);
			}
		}
		return price;
	}
}
