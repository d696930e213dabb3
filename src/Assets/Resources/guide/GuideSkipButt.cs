/*
 * Skip button for a GuideSceneMoveAttack: hidden at Start, shown through SkipButton(true), and on
 * click it sets the cursor lock state and asks the root to end the guide.
 */
using UnityEngine;

public class GuideSkipButt : MonoBehaviour {
	
	public GuideSceneMoveAttack myRoot;
    public bool lockCursor = true;

	void Start () {
		UIEventListener.Get(gameObject).onClick += skipButt;
		SkipButton(false);
	}
	
	public void SkipButton(bool onOff)
	{
		Debug.Log ("+++++++++++++++++++++++++++++++显示隐藏跳过按钮" + onOff);
		try {
			gameObject.SetActive(onOff);
			collider.enabled = onOff;
		} catch {
			Debug.Log("+++++++++++++++++++++++++++SkipButton is Error");
		}
	}
	
	void skipButt(GameObject  obj)
	{
        EscPanel.CursorState = lockCursor;
		myRoot.OnClickSkipButton();
	}
}
