/*
 * Displays one activity row: SetData fills the title, progress, points, stripe background and
 * finish mark from an ActivityData, and OpenFinishNode swaps between the event and finished
 * sub-nodes.
 */
using UnityEngine;

public class ActivityEvent : MonoBehaviour {
	
	public UILabel title;
	public UILabel finish;
	public UILabel point;
	public UISprite finishMark;
	public UISprite bg;
	
	public UnityEngine.GameObject gotoBtn;
	
	public UnityEngine.GameObject eventNode;
	public UnityEngine.GameObject finishNode;
	
	void Awake() {
	}
	
	void Start() {
		UnityEngine.Object.Destroy(this.GetComponent<UIPanel>());
	}
	
	public void SetData(ActivityData gameActivity, int idx, int userTaskCnt = 0, bool singleShowBG = false) {
		title.text = gameActivity.desc;
		finish.text = "(" + userTaskCnt + "/" + gameActivity.taskCnt + ")";
		point.text = "+" + gameActivity.point;
		// Alternates stripes by index: with idx 0, (0+1)%2 is 1, so the background shows only when
		// singleShowBG is true, and idx 1 shows it only when singleShowBG is false.
		bg.enabled = singleShowBG ? (idx+1) % 2 != 0 : (idx+1) % 2 == 0;;
		finishMark.enabled = (gameActivity.taskCnt == userTaskCnt);
	}
	
	public void OpenFinishNode(bool open) {
		eventNode.SetActive(!open);
		finishNode.SetActive(open);
	}
}
