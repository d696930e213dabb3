/*
 * Lays out one chat line as a type tag, sender name, mark and body. The first SetChat overload
 * fills the head labels, places each one just after the previous label's printed width and returns
 * that total width. That width suits the pos argument of the positioned overload, which shifts the
 * body right by pos.x. SetHiddenHead hides the head labels for lines shown without them.
 */
using UnityEngine;

public class ChatContent : MonoBehaviour {
	
	public UILabel chatType;
	public UILabel chatName;
	public UILabel chatMark;
	public UILabel chatContent;
	
	private ChatInfo.ChatType type;
	private string chatNickName;
	
	void Awake() {
		
	}
	
	void Start() {
		UnityEngine.Object.Destroy(this.GetComponent<UIPanel>());
	}
	
	public void SetHiddenHead() {
		chatType.gameObject.SetActive(false);
		chatName.gameObject.SetActive(false);
		chatMark.gameObject.SetActive(false);
	}
	
	public Vector2 SetChat(string nickName, ChatInfo.ChatType type, bool isMySend, bool showBG) {
		// 设置类别（[悄悄话]、》用户名：、）
		this.type = type;
		// Each type gets its own NGUI colour-tag prefix; an unlisted type leaves chatType's text
		// unchanged.
		switch(type) {
			case ChatInfo.ChatType.ALL:
				chatType.text = "[FFCC00][" + GameTip.GetTip("STR_WORD") + "][-] ";
				break;
			case ChatInfo.ChatType.PRIVATE:
				chatType.text = "[66FF00][" + GameTip.GetTip("STR_FRIEND") + "][-] ";
				break;
			case ChatInfo.ChatType.SYSTEM:
				chatType.text = "[FF3333][" + GameTip.GetTip("STR_SYSTEM") + "][-] ";
				break;
			case ChatInfo.ChatType.UNION:
				chatType.text = "[FF33FF][" + GameTip.GetTip("STR_TEAM") + "][-] ";
				break;
		}
		if(type != ChatInfo.ChatType.SYSTEM) {
			chatNickName = nickName;
			chatName.text = type == ChatInfo.ChatType.PRIVATE ?
				(isMySend ? GameTip.GetTip("CHAT_PRIVATE_SEND") + nickName : nickName + GameTip.GetTip("CHAT_PRIVATE_RECV")) 
				: nickName;
			// Other players' names get a collider so the select listener fires; on one's own
			// messages any existing collider is turned off.
			if(!isMySend) {
				NGUITools.AddWidgetCollider(chatName.gameObject);
				UIEventListener.Get(chatName.gameObject).onSelect = OnChatNameClick;
			} else if(chatName.collider) {
				chatName.collider.enabled = false;
			}
		} else {
			// System lines show no mark, and chatName keeps whatever text it already had.
			chatMark.gameObject.SetActive(false);
		}
		// Widths are scaled by each label's x scale and added to localPosition, so every call
		// shifts the labels further; for example, a tag 60 units wide moves the name 60 units
		// right.
		Vector2 scale = chatType.font.CalculatePrintedSize(chatType.text, chatType.supportEncoding, chatType.symbolStyle) 
			* chatType.cachedTransform.localScale.x; 
		Vector3 p = chatName.cachedTransform.localPosition;
		p.x += scale.x;
		chatName.cachedTransform.localPosition = p;
		scale += chatName.font.CalculatePrintedSize(chatName.text, chatName.supportEncoding, chatName.symbolStyle) 
			* chatName.cachedTransform.localScale.x;
		p = chatMark.cachedTransform.localPosition;
		p.x += scale.x;
		chatMark.cachedTransform.localPosition = p;
		// The mark's width counts only while the mark is visible.
		if(chatMark.gameObject.activeSelf) {		
			scale += chatMark.font.CalculatePrintedSize(chatMark.text, chatMark.supportEncoding, chatMark.symbolStyle) 
				* chatMark.cachedTransform.localScale.x;
		}
		return scale;
	}
	
	public void SetChat(Vector2 pos, string content, bool showBG, ChatInfo chat) {
		// System messages are wrapped in a red NGUI colour tag.
		if(chat != null && chat.type == ChatInfo.ChatType.SYSTEM) {
			content = "[ff3333]" + content + "[-]";
		}
		chatContent.text = content;
		Vector3 p = chatContent.cachedTransform.localPosition;
		p.x += pos.x;
		chatContent.cachedTransform.localPosition = p;
	}
	
	public void SetChat(string content, bool showBG, ChatInfo chat) {
		if(chat != null && chat.type == ChatInfo.ChatType.SYSTEM) {
			content = "[ff3333]" + content + "[-]";
		}
		chatContent.text = content;
	}
	
	private void OnChatNameClick(GameObject obj, bool isSelect) {
		
	}
}
