/*
 * Tip popup for an avatar item. SetData fills the name, description and icon, adds a rounded
 * remaining time for time-limited items, and then shows itself; a click hides it.
 */
using UnityEngine;

public class AvatorPopupTip : MonoBehaviour
{
	public UITexture propIcon;
	public UILabel propName, propDesc, timeLabel;

	private void Awake()
	{
		UIEventListener.Get(gameObject).onClick = OnCloseTip;
	}

	private void OnDestroy()
	{
		NGUITools.Destroy(gameObject);
		Resources.UnloadUnusedAssets();
	}

	public void OnCloseTip(GameObject obj)
	{
		this.gameObject.SetActive(false);
	}

	public void SetData(AvatarEquipItem avatorItem, Avator avaotr, Texture icon)
	{
		PropItem propItem = PropItemHelper.GetGamePropItem(avatorItem.propId);

		this.propName.text = propItem.propName;
		this.propDesc.text = propItem.MergeDescAttribute(propItem.propDesc);
		this.propIcon.mainTexture = icon;

		if (avatorItem.timeLimit > 0)
		{
			// timeLimit is divided by 1000 and the current time in seconds is subtracted; the
			// result is used as the number of seconds left.
			float leftTime = avatorItem.timeLimit / 1000 - StringUtil.CurrentTime(StringUtil.DateDefine.Second);
			if (leftTime >= (3600 * 24))
			{
				// Days are int(left / 86400 + 0.9): 100000 seconds gives 2.06 and shows 2, while
				// 90000 gives 1.94 and shows 1.
				this.timeLabel.text = (int)(((leftTime / (1 * 3600 * 24))) + 0.9)  + GameTip.GetTip("DAY") + "]";
			}
			else if (leftTime <= 3600)
			{
				// Within an hour the time is shown in red in fixed steps of 5, 10 or 30 minutes,
				// or else 1 hour. A negative remainder also lands in the 5-minute step.
				if (leftTime <= 5 * 60)
				{
					this.timeLabel.text = "[FF0000]" + (5) + GameTip.GetTip("MIN") + "[-]]";
				}
				else if (leftTime <= 10 * 60)
				{
					this.timeLabel.text = "[FF0000]" + (10)  + GameTip.GetTip("MIN") + "[-]]";
				}
				else if (leftTime <= 30 * 60)
				{
					this.timeLabel.text = "[FF0000]" + (30)  + GameTip.GetTip("MIN") + "[-]]";
				}
				else
				{
					this.timeLabel.text = "[FF0000]" + (1) + GameTip.GetTip("HOUR") + "[-]]";
				}
			}
			else
			{
                // The same rounding in hours: 5000 seconds gives 1.39 + 0.9 and shows 2.
                this.timeLabel.text = (int)((leftTime / (1 * 3600)) + 0.9) + GameTip.GetTip("HOUR") + "]";
			}
		}
		this.timeLabel.cachedTransform.parent.gameObject.SetActive(avatorItem.timeLimit > 0);
	
		this.gameObject.SetActive(true);
	}
}
