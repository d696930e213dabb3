/*
 * Shows a popup tip for a shop prop or a skill. SetEquip fills in the name, description, prices
 * and owned count, then shows the popup. SetSkillTip reuses the same labels for a skill and hides
 * the bottom node. A click on the popup itself, or on its try or buy button, closes it:
 * closeIsDestroy picks between hiding and destroying. The try button sends the prop id to the
 * EquipGroupWnd given to SetEquip, and the buy button passes the cached shop item to
 * InvokeCommonPanelHelper.
 */
using System;
using UnityEngine;

public class EquipPopupTip : MonoBehaviour
{
	public UITexture propIcon;

	public UILabel propName;

	public UILabel propCnt;

	public UILabel propDesc;

	public UILabel jb;

	public UILabel zjb;

	public GameObject tryBtn;

	public GameObject buyBtn;

	public GameObject btmNode;

	internal bool closeIsDestroy;

	private EquipGroupWnd equipWnd;
	
	private ShopItem shopItem;
	
	private Vector3 oldJBVec;
	
	private void Awake()
	{
		// Stores the starting position of the jb price group, so SetEquip can put it back after
		// moving it into the zjb slot.
		this.oldJBVec = this.jb.cachedTransform.parent.localPosition;
		UIEventListener.Get(base.gameObject).onClick += new UIEventListener.VoidDelegate(this.OnCloseTip);
	}
	
	private void OnDestroy()
	{
		this.equipWnd = null;
		NGUITools.Destroy(base.gameObject);
		Resources.UnloadUnusedAssets();
	}
	
	public void OnCloseTip(GameObject obj)
	{
		if (this.closeIsDestroy)
		{
			this.OnDestroy();
		}
		else
		{
			base.gameObject.SetActive(false);
		}
	}
	
	public void OnTryClick(GameObject obj)
	{
		this.equipWnd.TryEquip(this.shopItem.propId.ToString());
		this.OnCloseTip(null);
	}
	
	public void OnBuyClick(GameObject obj)
	{
		InvokeCommonPanelHelper.Invoke(base.transform.parent, this.shopItem);
		this.OnCloseTip(null);
	}
	
	public void SetEquip(EquipGroupWnd equipGroup, bool isBuy, string propId, StaticData.RoleAct hero, Texture icon)
	{
		// The try button gets a handler and is shown only when an EquipGroupWnd is given; the buy
		// button gets one only when isBuy is true.
		if (null != equipGroup)
		{
			UIEventListener.Get(this.tryBtn).onClick = new UIEventListener.VoidDelegate(this.OnTryClick);
		}
		if (isBuy)
		{
			UIEventListener.Get(this.buyBtn).onClick = new UIEventListener.VoidDelegate(this.OnBuyClick);
		}
		this.tryBtn.SetActive(null != equipGroup);
		this.buyBtn.SetActive(isBuy);
		this.equipWnd = equipGroup;
		// propId must parse as an int. That id selects a sellable shop item, and the item's own
		// propId then selects the prop data.
		this.shopItem = ShopItemHelper.GetGameShopItemCanSell(int.Parse(propId));
		PropItem gamePropItem = PropItemHelper.GetGamePropItem(this.shopItem.propId);
		this.propName.text = gamePropItem.propName;
		this.propDesc.text = gamePropItem.MergeDescAttribute(gamePropItem.propDesc);
		this.jb.text = this.shopItem.GetMoney(GameValueDefine.GAME_COIN_TYPE.MONEY).ToString();
		// Equip props take the zjb price from GetEquipPrice(0); every other prop shows its
		// COIN_RMB price.
		if (gamePropItem.itemGroupType == GameValueDefine.PROP_GROUP_TYPE.EQUIP)
		{
			this.zjb.text = this.shopItem.GetEquipPrice(0).ToString();
		}
		else
		{
			this.zjb.text = this.shopItem.GetMoney(GameValueDefine.GAME_COIN_TYPE.COIN_RMB).ToString();
		}
		this.jb.cachedTransform.parent.gameObject.SetActive(true);
		this.zjb.cachedTransform.parent.gameObject.SetActive(true);
		// A MONEY price of 0 hides the jb group. Otherwise, a COIN_RMB price of 0 hides zjb and
		// moves jb into zjb's place. When both prices are nonzero, jb goes back to its stored
		// spot.
		if (this.shopItem.GetMoney(GameValueDefine.GAME_COIN_TYPE.MONEY) == 0)
		{
			this.jb.cachedTransform.parent.gameObject.SetActive(false);
		}
		else if (this.shopItem.GetMoney(GameValueDefine.GAME_COIN_TYPE.COIN_RMB) == 0)
		{
			this.zjb.cachedTransform.parent.gameObject.SetActive(false);
			this.jb.cachedTransform.parent.localPosition = this.zjb.cachedTransform.parent.localPosition;
		}
		else
		{
			this.jb.cachedTransform.parent.localPosition = this.oldJBVec;
		}
		// Owned count is the packet count plus one if the hero wears the item. For example, 2 in
		// the packet and worn gives 3, which replaces %s in the tip.
		this.propCnt.text = GameTip.GetTip("PROP_CNT").Replace("%s", (PacketItemHelper.GetItemAllCnt(gamePropItem.propId) + (AvatorItemHelper.hasAvatorEquip(hero, gamePropItem.propId) ? 1 : 0)).ToString());
		this.propIcon.mainTexture = icon;
		base.gameObject.SetActive(true);
	}
	
	public void SetSkillTip(SkillItem item, Texture texture)
	{
		this.btmNode.SetActive(false);
		this.propCnt.enabled = false;
		this.propIcon.mainTexture = texture;
		this.propName.text = item.name;
		this.propDesc.text = item.GetSkillDesc(0);
	}
}
