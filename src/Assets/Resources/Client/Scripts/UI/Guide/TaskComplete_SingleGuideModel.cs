/*
 * Starts its guide when its guideId bit is clear and any of taskIds is a completed user task. Init
 * checks every 0.1 seconds until TaskInfoHelper is ready.
 */
using UnityEngine;
using Lobby;

public class TaskComplete_SingleGuideModel : SingleGuideModel {
    public int[] taskIds;
    int count;
    public override void OnStart()
    {
        var uInfo = UserDataHelper.GetPrivateUserData();
        if ((uInfo.guideId & (int)guideId) == (int)guideId)
        {
            return;
        }
        Invoke("Init", 0.1f);
    }

    void Init()
    {
        if (TaskInfoHelper.IsInited())
        {
            if (taskIds != null)
            {
                foreach (var item in taskIds)
                {
                    if (TaskInfoHelper.IsCompleteUserTask(item))
                    {
                        StartGuide();
                        break;
                    }
                }
            }
            else
            {
                Debug.LogError("taksIds is null!"+gameObject.name);
            }
        }
        else
        {
            count++;
            // The 51st failed check gives up, after about five seconds. count persists across
            // OnStart calls, so retries are shared.
            if (count > 50)
            {
                return;
            }
            Invoke("Init", 0.1f);
        }
    }
}
