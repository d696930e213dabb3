/*
 * Shows or hides every GameObject in m_Doors together; the doors start hidden and BuildTheDoor
 * makes them all visible.
 */
using UnityEngine;
using GameProtocol;
using LitJson;
using static StaticData;

public class ScenesNetObj_FBDoor : ScenesNetObj_Base
{
    public GameObject[] m_Doors;

    void Start()
    {
        SetTheDoorVisible(false);
    }

    public void BuildTheDoor()
    {
		SetTheDoorVisible(true);
    }

	public void SetTheDoorVisible(bool visible)
	{
		foreach(GameObject go in m_Doors)
		{
            go.SetActive(visible);
		}
	}
}
