/*
 * Shows one item in an equipment comparison and lets the player ask the EquipComparPanel to swap
 * it in. SetData fills the icon, name and description from the item's PropItem, or clears them for
 * a null item, and sets the change button's visibility.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class ComparPropInfo : Packet {
	
	public UISprite[] stars;
	public GameObject ChangeBtn;
	private Texture mainTexture;
	private string mainName;
	
	private EquipComparPanel comparPanel;
	
	/// <summary>
	/// Remembers the icon texture and name text present before any data is set.
	/// </summary>
	void Start() {
		if(icon.mainTexture) {
			mainTexture = icon.mainTexture;	
		}
		if(name) {
			mainName = name.text;
		}
		if(ChangeBtn) {
			UIEventListener.Get(ChangeBtn).onClick+=OnChangeBtnClick;
		}
	}
	
	private void OnChangeBtnClick(GameObject go) {
		if(comparPanel) {
			comparPanel.ChangeEquip(this);
		}
	}
	
	public void SetData(AbsPacketItem packet, EquipComparPanel comparPanel, bool isShowChangeBtn = true) {
		this.comparPanel = comparPanel;
		if(packet != null) {
			transform.name = packet.itemUUID.ToString();
			this.packet = packet;
			PropItem p = PropItemHelper.GetGamePropItem(packet.propId);
			icon.mainTexture = Resources.Load("GUI/Icon/" + p.iconName) as Texture2D;
			icon.enabled = true;
			if(name) {
				name.text = p.propName;
			}
			if(desc) {
				string desc = p.MergeDescAttribute(p.propDesc);
				// The pattern matches ASCII commas, full-width commas and the pipe, so "A,B，C"
				// becomes three lines.
				Regex r = new Regex("[,|，]");
            	desc = r.Replace(desc, "\n");
				this.desc.text = desc;
			}
		} else {
			icon.mainTexture = null;
			icon.enabled = false;
			if(name) {
				name.text = string.Empty;
			}
			if(desc) {
				desc.text = string.Empty;
			}
		}
		if(!isShowChangeBtn) {
			if(ChangeBtn) ChangeBtn.SetActive(false);
		} else {
			if(ChangeBtn) ChangeBtn.SetActive(true);
		}
	}
}
