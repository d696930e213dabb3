/*
 * Holds a colour for private chat, published through the static Color accessor once Awake runs;
 * the last instance to wake wins.
 */
using UnityEngine;
using Debug = UnityEngine.Debug;

public class ChatColorDefine : MonoBehaviour {
	
	public Color privateTypeColor;
	
	static ChatColorDefine inst;
	
	public static ChatColorDefine Color {
		get {
			return inst;
		}
	}
	
	void Awake() {
		inst = this;
	}
}
