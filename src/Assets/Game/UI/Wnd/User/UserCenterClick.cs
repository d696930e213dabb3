/*
 * Clicking opens the platform profile view, but only when GlobalData.g_startPlatform is set.
 */
using UnityEngine;

public class UserCenterClick : MonoBehaviour {

	void Awake() {
        UIEventListener.Get(gameObject).onClick = OnUserCenterClick;
	}

    public void OnUserCenterClick(GameObject obj)
    {
        if (GlobalData.g_startPlatform)
        {
            PlatformPlugin.OpenProfileView();
        }
    }
}
