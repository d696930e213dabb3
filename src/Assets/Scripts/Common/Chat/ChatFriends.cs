/*
 * Shows a friend row whose name can be clicked to select it. A static cache holds the single
 * selected row: a click clears the old highlight, highlights this row and broadcasts its name.
 * SetData restores the highlight for a rebound row with the same name, and Clear drops the
 * selection.
 */
using UnityEngine;
using Enum = System.Enum;

public class ChatFriends : MonoBehaviour {
	
	public UILabel toname;
	public UILabel lvl;
	public UISprite bg;
	public UISprite fg;
	
	public static ChatFriends cache;
	
	void Awake() {
		UIEventListener.Get(toname.gameObject).onClick+=OnNameClick;
	}
	
	void Start() {
		UnityEngine.Object.Destroy(this.GetComponent<UIPanel>());
	}
	
	private void OnNameClick(GameObject obj) {
		if(null != cache) {
			cache.fg.enabled = false;			
		}
		fg.enabled = true;
		cache = this;
		WindowHelper.SendNotifyEvent((Enum)GameEnum.FLUSH_DATA.FLUSH_CHAT_NAME, null, toname.text);
	}
	
	public void SetData(LobbyUserInfo uinfo, bool showBG) {
		toname.text = uinfo.nickName;
		lvl.text = uinfo.roleLevel.ToString();
		bg.enabled = showBG;
		if(null != cache) {
			fg.enabled = cache.toname.text == uinfo.nickName;
		}
	}
	
	public static void Clear() {
		if(null != cache) {
			cache.fg.enabled = false;
			cache = null;
		}
	}
}
