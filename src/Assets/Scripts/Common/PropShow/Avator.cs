/*
 * An equipment icon slot that keeps one selection across all slots through a static cache: a click
 * deselects the previous slot, selects this one and, if SetData supplied a popup, passes it the
 * item and icon.
 */
using UnityEngine;
using JALMENO.RPC;

public class Avator : PropShow {
	
	private AvatorPopupTip popup;
	private AvatarEquipItem avatorEquip;
	
	private static Avator cache;
	
	public override void OnThisClick(GameObject obj) {
		if(null != cache) {
			cache.select.SetActive(false);
		}
		select.SetActive(true);
		cache = this;
		if(popup) {
			popup.SetData(avatorEquip, this, icon.mainTexture);
 		}
	}
	
	public void SetData(AvatarEquipItem equip, AvatorPopupTip popup) {
		// The object is renamed to the item UUID, and the icon is loaded from GUI/Icon by the
		// prop's icon name.
		transform.name = equip.itemUUID.ToString();
		this.popup = popup;
		this.avatorEquip = equip;
		PropItem p = PropItemHelper.GetGamePropItem(equip.propId);
		icon.mainTexture = Resources.Load("GUI/Icon/" + p.iconName) as Texture2D;
		icon.enabled = true;
	}
	
	public void reset() {
		popup = null;
		avatorEquip = null;
		icon.enabled = false;
		select.SetActive(false);
	}
}
