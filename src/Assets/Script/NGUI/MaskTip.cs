/*
 * Handlers registered through DelegateReg for the OPEN_MASK_TIP and OPEN_MASK_COLLIDER events show
 * or hide the first and second child objects respectively.
 */
using UnityEngine;

public class MaskTip : UWindowNode {

	public override void OnAwake()
	{
	}

	public override void OnEnableIt()
	{
	}

	public override void OnDisableIt()
	{
	}
	[DelegateReg(DelegateRegAttribute.InitType.AWAKE, GameEnum.ACTIVE.OPEN_MASK_TIP)]
	void OpenMask(bool open)
	{
		transform.GetChild(0).gameObject.SetActive(open);
	}
	[DelegateReg(DelegateRegAttribute.InitType.AWAKE, GameEnum.ACTIVE.OPEN_MASK_COLLIDER)]
	void ColliderMask(bool open)
	{
		transform.GetChild(1).gameObject.SetActive(open);
	}
}
