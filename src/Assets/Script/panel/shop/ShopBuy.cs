/*
 * Runs the shop purchase dialog through one instance that Awake stores in the static inst. The
 * static BuyHero, BuyEquip and BuyProp calls load a shop item's prices and display data into that
 * instance, then open it with SetStatus(true). Hero and equip purchases choose between a COIN_RMB
 * price and a MONEY price. Prop purchases choose a quantity, kept between the item's amount and
 * amountMax by the add and sub buttons and the text field. OnBuyClick checks the player's balance
 * in the chosen currency, closes the dialog, shows wait and mask overlays and sends the buy
 * request with the typed quantity.
 */
using System.Collections;
using UnityEngine;

public class ShopBuy : MonoBehaviour
{
	public GameObject heroNode;

	public GameObject propNode;

	public UILabel propName;

	public UILabel propDesc;

	public UITexture heroImg;

	public GameObject heroSide;

	public GameObject equipSide;

	public UILabel rmb;

	public GameObject rSelect;
	
	public UILabel money;
	
	public GameObject mSelect;

	public UITexture propImg;

	public UIInput buyInput;

	public GameObject addCnt;
	
	public GameObject subCnt;

	public UILabel propAmount;

	public GameObject rmbIcon;
	
	public GameObject moneyIcon;
	
	public GameObject buyBtn;
	
	public GameObject closeBtn;
	
	/// <summary>
	/// MONEY unit price of the current shop item, loaded by BuyHeroEquip or BuyProp.
	/// </summary>
	private int buyMoney;
	
	/// <summary>
	/// COIN_RMB unit price. When it is above 0, quantity totals use it instead of buyMoney.
	/// </summary>
	private int buyRmb;
	
	private GameValueDefine.GAME_COIN_TYPE buyMoneyType = GameValueDefine.GAME_COIN_TYPE.MONEY;
	
	/// <summary>
	/// The amount compared with the player's balance in OnBuyClick. It is set from the selected
	/// currency's price, or as count times unit price.
	/// </summary>
	private int buyTotalMoney;
	
	private ShopItem shop;
	
	/// <summary>
	/// Set in Awake. The static entry points need the dialog to have awoken before they are called.
	/// </summary>
	private static ShopBuy inst;
	
	public AudioClip[] buyAudio;

	/// <summary>
	/// Set true when the button is released or the count reaches a bound; either one ends the
	/// AutoChangeCnt loop.
	/// </summary>
	private bool stopAutoChangeCnt;
	
	private void Awake()
	{
		ShopBuy.inst = this;
		UIEventListener.Get(this.buyBtn).onClick = new UIEventListener.VoidDelegate(this.OnBuyClick);
		UIEventListener.Get(this.closeBtn).onClick = new UIEventListener.VoidDelegate(this.OnCloseClick);
		UIEventListener.Get(this.rmb.cachedTransform.parent.gameObject).onClick = new UIEventListener.VoidDelegate(this.HeroRmbMoneySelectClick);
		UIEventListener.Get(this.money.cachedTransform.parent.gameObject).onClick = new UIEventListener.VoidDelegate(this.HeroRmbMoneySelectClick);
		UIEventListener.Get(this.addCnt).onPress = new UIEventListener.BoolDelegate(this.OnBuyCntChange);
		UIEventListener.Get(this.subCnt).onPress = new UIEventListener.BoolDelegate(this.OnBuyCntChange);
		this.buyInput.onSubmit = new UIInput.OnSubmit(this.OnInputSubmit);
	}
	
	private void OnBuyClick(GameObject obj)
	{
		// Not enough of the chosen currency: show a NO_MORE tip naming it, play the second clip if
		// there is one, and leave the dialog open.
		if (UserDataHelper.GetPrivateUserData().GetMoney(this.buyMoneyType) < this.buyTotalMoney)
		{
			PopupTipInfoMsg.SetMsg("NO_MORE", "%s", (this.buyMoneyType == GameValueDefine.GAME_COIN_TYPE.MONEY) ? "MONEY_MONEY" : "MONEY_COIN_RMB", 0f);
			if (this.buyAudio.Length > 1)
			{
				NGUITools.PlaySound(this.buyAudio[1]);
			}
			return;
		}
		this.buyBtn.collider.enabled = false;
		// Open a waiting tip and a mask collider before the request is sent.
		WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.OPEN_WAIT_TIP_NO_TIME, null, new object[]
		{
			true 
		});
		WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.OPEN_MASK_COLLIDER, null, new object[]
		{
			true 
		});
		this.OnCloseClick(null);
		PropItem gamePropItem = PropItemHelper.GetGamePropItem(this.shop.propId);
		// buyInput.text is sent as the quantity string. For hero and equip purchases it still
		// holds the shop.amount written when the dialog opened.
		JALMENO.RPC.GameShopAction.SendBuy(this.shop.shopId, this.buyInput.text, 0, this.buyMoneyType);
		if (this.buyAudio.Length > 0)
		{
			NGUITools.PlaySound(this.buyAudio[0]);
		}
		// Logs the purchase whenever the item has a COIN_RMB price, using the quantity parsed from
		// the input and that unit price.
		if (ShopBuy.inst.buyRmb > 0)
		{
			LogData.LogPurchase(gamePropItem.propName, int.Parse(this.buyInput.text), ShopBuy.inst.buyRmb);
		}
	}
	
	private void OnCloseClick(GameObject obj)
	{
		// Clears both currency highlights, hides the dialog and enables the buy button again.
		this.rSelect.SetActive(false);
		this.mSelect.SetActive(false);
		this.SetStatus(false);
		this.buyBtn.collider.enabled = true;
	}
	
	private void SetStatus(bool enable)
	{
		// Turns the dialog's own collider and its first child on or off, and broadcasts
		// OPEN_MASK_TIP with the same flag.
		base.collider.enabled = enable;
		ShopBuy.inst.transform.GetChild(0).gameObject.SetActive(enable);
		WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.OPEN_MASK_TIP, null, new object[]
		{
			enable
		});
	}
	
	private void OnBuyCntChange(GameObject obj, bool press)
	{
		// A press starts AutoChangeCnt in the pressed button's direction; a release sets the stop
		// flag.
		if (press)
		{
			this.stopAutoChangeCnt = false;
			base.StartCoroutine(this.AutoChangeCnt(obj == this.addCnt));
		}
		else
		{
			this.stopAutoChangeCnt = true;
		}
	}
	
	private IEnumerator AutoChangeCnt(bool isAdd)
	{
		// Steps once by shop.amount, waits half a second, then repeats every 0.02 seconds until
		// stopped. With amount 5, a press on add gives +5 at once, then +5 every 0.02 s after the
		// first 0.5 s.
		ChangeCnt(isAdd ? shop.amount : -shop.amount);
		yield return new WaitForSeconds(0.5f);
		while (!this.stopAutoChangeCnt)
		{
			ChangeCnt(isAdd ? shop.amount : -shop.amount);
			yield return new WaitForSeconds(0.02f);
		}
	}
	
	private void ChangeCnt(int cnt)
	{
		// Adds the step to the number in the input, then clamps it to the range amount to
		// amountMax; reaching either end stops auto-repeat. With amount 1, amountMax 10, text "9"
		// and step +5, the sum is 14, clamped to 10.
		cnt = int.Parse(this.buyInput.text) + cnt;
		if (cnt < this.shop.amount)
		{
			cnt = this.shop.amount;
			this.stopAutoChangeCnt = true;
		}
		else if (cnt > this.shop.amountMax)
		{
			cnt = this.shop.amountMax;
			this.stopAutoChangeCnt = true;
		}
		this.buyInput.text = cnt.ToString();
		// The total uses the COIN_RMB unit price when it is positive, otherwise the MONEY price.
		// With 10 items at 3 each it gives 30.
		this.buyTotalMoney = cnt * ((this.buyRmb > 0) ? this.buyRmb : this.buyMoney);
		this.propAmount.text = this.buyTotalMoney.ToString();
	}
	
	private void OnInputSubmit(string text)
	{
		int num = 0;
		// Empty text resets the count to amount; any other text is parsed and clamped to the same
		// range ChangeCnt uses.
		if (string.IsNullOrEmpty(text))
		{
			num = this.shop.amount;
		}
		else
		{
			num = int.Parse(text);
			if (num < this.shop.amount)
			{
				num = this.shop.amount;
			}
			else if (num > this.shop.amountMax)
			{
				num = this.shop.amountMax;
			}
		}
		// Deselects the field and writes back the clamped value before recomputing the total.
		this.buyInput.selected = false;
		this.buyInput.textMobile = num.ToString();
		this.buyTotalMoney = num * ((this.buyRmb > 0) ? this.buyRmb : this.buyMoney);
		this.propAmount.text = this.buyTotalMoney.ToString();
	}
	
	public void HeroRmbMoneySelectClick(GameObject obj)
	{
		// Any object other than the rmb option's parent selects MONEY. The total becomes the
		// one-unit price of the chosen currency.
		if (obj == this.rmb.cachedTransform.parent.gameObject)
		{
			this.rSelect.SetActive(true);
			this.mSelect.SetActive(false);
			this.buyMoneyType = GameValueDefine.GAME_COIN_TYPE.COIN_RMB;
			this.buyTotalMoney = this.buyRmb;
		}
		else
		{
			this.mSelect.SetActive(true);
			this.rSelect.SetActive(false);
			this.buyMoneyType = GameValueDefine.GAME_COIN_TYPE.MONEY;
			this.buyTotalMoney = this.buyMoney;
		}
	}
	
	public static void BuyHero(int shopId, StaticData.RoleAct hero)
	{
		// An already owned hero does not open the dialog. Otherwise the hero side is shown and the
		// hero's attribute data supplies the image and text.
		if (UserDataHelper.GetPrivateUserData().openAvator.ContainsKey(hero))
		{
			return;
		}
		ShopBuy.inst.heroSide.SetActive(true);
		ShopBuy.inst.equipSide.SetActive(false);
		ShopBuy.BuyHeroEquip(shopId, HeroAttrHelper.GetHeroAttr((int)hero));
	}
	
	public static void BuyEquip(int shopId)
	{
		ShopBuy.inst.heroSide.SetActive(false);
		ShopBuy.inst.equipSide.SetActive(true);
		ShopBuy.BuyHeroEquip(shopId, null);
	}
	
	private static void BuyHeroEquip(int shopId, HeroAttrDefault heroAtt)
	{
		ShopBuy.inst.shop = ShopItemHelper.GetGameShopItem(shopId);
		ShopBuy.inst.buyRmb = ShopBuy.inst.shop.GetMoney(GameValueDefine.GAME_COIN_TYPE.COIN_RMB);
		ShopBuy.inst.buyMoney = ShopBuy.inst.shop.GetMoney(GameValueDefine.GAME_COIN_TYPE.MONEY);
		// A price that is not positive shows a red SELL_NO_SUPPORT text and turns off that
		// option's collider, so it cannot be clicked.
		if (ShopBuy.inst.buyRmb > 0)
		{
			ShopBuy.inst.rmb.text = ShopBuy.inst.buyRmb.ToString() + "(" + GameTip.GetTip("NO_TIME") + ")";
			ShopBuy.inst.rmb.cachedTransform.parent.collider.enabled = true;
		}
		else
		{
			ShopBuy.inst.rmb.text = "[ff0000]" + GameTip.GetTip("SELL_NO_SUPPORT") + "[-]";
			ShopBuy.inst.rmb.cachedTransform.parent.collider.enabled = false;
		}
		if (ShopBuy.inst.buyMoney > 0)
		{
			// The MONEY option reads as price(daysDAY), with the first entry of limitTimeDays, for
			// example "500(7" plus the DAY tip plus ")".
			ShopBuy.inst.money.text = string.Concat(new object[]
			{
				ShopBuy.inst.buyMoney,
				"(",
				ShopBuy.inst.shop.limitTimeDays[0],
				GameTip.GetTip("DAY"),
				")"
			});
			ShopBuy.inst.money.cachedTransform.parent.collider.enabled = true;
		}
		else
		{
			ShopBuy.inst.money.text = "[ff0000]" + GameTip.GetTip("SELL_NO_SUPPORT") + "[-]";
			ShopBuy.inst.money.cachedTransform.parent.collider.enabled = false;
		}
		if (heroAtt != null)
		{
			// Hero images add "_head_red" to the hero's iconName; equip items use the prop's own
			// iconName and merged description.
			ShopBuy.inst.heroImg.mainTexture = (Resources.Load("GUI/Icon/" + heroAtt.iconName + "_head_red") as Texture2D);
			ShopBuy.inst.propName.text = heroAtt.name;
			ShopBuy.inst.propDesc.text = heroAtt.desc;
		}
		else
		{
			PropItem gamePropItem = PropItemHelper.GetGamePropItem(ShopBuy.inst.shop.propId);
			ShopBuy.inst.heroImg.mainTexture = (Resources.Load("GUI/Icon/" + gamePropItem.iconName) as Texture2D);
			ShopBuy.inst.propName.text = gamePropItem.propName;
			ShopBuy.inst.propDesc.text = gamePropItem.MergeDescAttribute(gamePropItem.propDesc);
		}
		ShopBuy.inst.buyInput.text = ShopBuy.inst.shop.amount.ToString();
		// Always opens with the COIN_RMB option selected, which sets buyMoneyType and
		// buyTotalMoney to its price.
		ShopBuy.inst.HeroRmbMoneySelectClick(ShopBuy.inst.rmb.cachedTransform.parent.gameObject);
		// Hero and equip purchases share heroNode; only BuyProp shows propNode.
		ShopBuy.inst.propNode.SetActive(false);
		ShopBuy.inst.heroNode.SetActive(true);
		ShopBuy.inst.SetStatus(true);
	}
	
	public static void BuyProp(int shopId)
	{
		ShopBuy.inst.shop = ShopItemHelper.GetGameShopItem(shopId);
		// Prop purchases show an icon for each positive price. The currency is fixed to COIN_RMB
		// when its price is positive, otherwise MONEY, and the starting total is one unit of it.
		ShopBuy.inst.buyRmb = ShopBuy.inst.shop.GetMoney(GameValueDefine.GAME_COIN_TYPE.COIN_RMB);
		ShopBuy.inst.buyMoney = ShopBuy.inst.shop.GetMoney(GameValueDefine.GAME_COIN_TYPE.MONEY);
		ShopBuy.inst.rmbIcon.SetActive(ShopBuy.inst.buyRmb > 0);
		ShopBuy.inst.moneyIcon.SetActive(ShopBuy.inst.buyMoney > 0);
		ShopBuy.inst.buyTotalMoney = ((ShopBuy.inst.buyRmb > 0) ? ShopBuy.inst.buyRmb : ShopBuy.inst.buyMoney);
		ShopBuy.inst.propAmount.text = ShopBuy.inst.buyTotalMoney.ToString();
		ShopBuy.inst.buyMoneyType = ((ShopBuy.inst.buyRmb > 0) ? GameValueDefine.GAME_COIN_TYPE.COIN_RMB : GameValueDefine.GAME_COIN_TYPE.MONEY);
		PropItem gamePropItem = PropItemHelper.GetGamePropItem(ShopBuy.inst.shop.propId);
		ShopBuy.inst.propImg.mainTexture = (Resources.Load("GUI/Icon/" + gamePropItem.iconName) as Texture2D);
		ShopBuy.inst.propName.text = gamePropItem.propName;
		ShopBuy.inst.propDesc.text = gamePropItem.MergeDescAttribute(gamePropItem.propDesc);
		ShopBuy.inst.buyInput.text = ShopBuy.inst.shop.amount.ToString();
		Collider collider = ShopBuy.inst.addCnt.collider;
		// The input field and the add and sub buttons accept input only when amountMax is above 1.
		bool flag = ShopBuy.inst.shop.amountMax > 1;
		ShopBuy.inst.buyInput.collider.enabled = flag;
		bool flag2 = flag;
		ShopBuy.inst.subCnt.collider.enabled = flag2;
		collider.enabled = flag2;
		UILabel component = ShopBuy.inst.addCnt.transform.FindChild("Label").GetComponent<UILabel>();
		UISprite component2 = ShopBuy.inst.addCnt.transform.FindChild("Sprite").GetComponent<UISprite>();
		UILabel addLabel = component;
		// Button label and sprite are white when the add collider is enabled and gray when it is
		// not.
		Color color = ShopBuy.inst.addCnt.collider.enabled ? Color.white : Color.gray;
		component2.color = color;
		addLabel.color = color;
		component = ShopBuy.inst.subCnt.transform.FindChild("Label").GetComponent<UILabel>();
		component2 = ShopBuy.inst.subCnt.transform.FindChild("Sprite").GetComponent<UISprite>();
		UILabel subLabel = component;
		color = (ShopBuy.inst.addCnt.collider.enabled ? Color.white : Color.gray);
		component2.color = color;
		subLabel.color = color;
		ShopBuy.inst.propNode.SetActive(true);
		ShopBuy.inst.heroNode.SetActive(false);
		ShopBuy.inst.SetStatus(true);
	}
}
