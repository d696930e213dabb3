/*
 * Registers itself as a static instance on Awake and can point the Produce button's message target
 * at the SpawnPlayerInGroup instance's object.
 */
using UnityEngine;

public class ProduceMonsterInit : MonoBehaviour
{
    private static ProduceMonsterInit inst;

	public UIButtonMessage Produce;

	void Awake ()
	{
        inst = this;
	}

	public void SetButtonTarget ()
	{
		if (Produce != null) {
			Produce.target = SpawnPlayerInGroup.Instance.gameObject;
		}
	}

	public static ProduceMonsterInit ProduceButton
	{
		get
		{
			return inst;
		}
	}
}
