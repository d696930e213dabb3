/*
 * Registers itself in GuiObj under myKey and sits at the screen's left edge, 200 above the bottom.
 * NpcTack shows a first line, replaces it after 5 seconds and hides the object 5 seconds later.
 */
using UnityEngine;
using System.Collections;

public class warGUIspeak : warGUI {
	
	public UILabel talkFram;
	
	

	void Awake()
	{
		GuiObj.Add(myKey, gameObject);
		transform.localPosition = new Vector3(-Screen.width/2 , 200-Screen.height/2, -1);
	}
	public void NpcTack(){
		
		StartCoroutine( NpcTalk0() );
		talkFram.text = "古老的封印即将失效，连接死亡之地的通道即将被打开……\n如果不想看着提亚马特城堡和这个世界一起毁灭的话，就赶紧杀死这些肮脏的不死生物吧！";
	}
	
	IEnumerator NpcTalk0()
	{
		yield return new WaitForSeconds( 5 );
		talkFram.text = "记住，守护者杀死怪物时需要消耗生命能量的，当守护者的能量消耗殆尽的时候，就是你失败的时候！";
		yield return new WaitForSeconds( 5 );
		transform.gameObject.SetActive( false );
	}
}
