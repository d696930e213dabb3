/*
 * When isOpen is set at Awake, forces a full garbage collection every 15 seconds, skipping any
 * tick where the user data cached at Awake reports isFight.
 */
using UnityEngine;
using System.Collections;

internal class GC :MonoBehaviour  {

    public bool isOpen = false;
    private LobbyUserInfo uinfo;

    private void Awake()
    {
        if (isOpen)
        {
            uinfo = UserDataHelper.GetPrivateUserData();
            StartCoroutine(AutoGc());
        }
    }

    IEnumerator AutoGc()
    {
        while (true)
        {
            yield return new WaitForSeconds(15);
            if(!uinfo.isFight)
                System.GC.Collect();
        }
    }
}
