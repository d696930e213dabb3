/*
 * Hint-listening guide step that adds nothing to GuideHintListen's start behavior.
 */
using UnityEngine;

public class GuideUseTrap : GuideHintListen
{	
	public override void StartTrigger(GuideModel model = null)
	{
		base.StartTrigger(model);
	}
}
