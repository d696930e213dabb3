/*
 * Rebuilds the activity list each time the panel is enabled: unfinished activities first, then a
 * finished header and the finished ones. The finished points add up to the total that drives the
 * reward chests, the segmented progress bar and the threshold labels. The total is also stored
 * back on the user's activity data.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActivityListPanel : MonoBehaviour {

    public UILabel acvitityCnt;
    public UISlider slider10;
    public UISlider slider40;
    public UISlider slider60;
    public UISlider slider80;
    public UISlider slider100;
    public UISlider slider100All;

    public UIGrid grid;

    public UILabel[] labels;
    public ActivityAward awardObject;
    ActivityEvent activityEvent;

    private Color gray = new Color(114f / 255, 114f / 255, 114f / 255);
    private Color hight = new Color(1, 228f / 255, 158f / 255);

    void Awake()
    {
        activityEvent = PrefabSet.GetPrefab<ActivityEvent>();
    }

    void OnEnable()
    {
        OpenActivityList();
    }

    public void OpenActivityList()
    {
        for (int i = grid.transform.childCount - 1; i >= 0; i--)
        {
            Transform child = grid.transform.GetChild(i);
            // Unparented before Destroy, because Destroy runs at the end of the frame; without it,
            // the Reposition calls later in this frame would still lay out the old rows.
            child.parent = null;
            Destroy(child.gameObject);
        }
        float count = 0;
        int pointCnt = 0;
        int colIndex = 0;
        UserActivityData activity = UserDataHelper.GetPrivateUserData().userActivity;
        //未完成
        foreach (ActivityData info in ActivityDataHelper.GetAcvitityList())
        {
            // pointCnt adds up the points of every activity, finished or not, and is used for the
            // bar beyond 100.
            pointCnt += info.point;
            ActivityData user = activity.activityData.Find(r => r.activityId == info.activityId);
            if (user != null && user.hasFinished)
            {//已完成的不需要在这里
                continue;
            }
            ActivityEvent evtObj = CloneObj(false);
            // Unfinished rows get the player's task count, or 0 if the activity has no user
            // record.
            evtObj.SetData(info, colIndex++, user != null ? user.taskCnt : 0);
        }
        //已完成
        grid.Reposition();
        List<ActivityData> un = activity.activityData.FindAll((r) =>
        {
            return r.hasFinished;
        });
        if (un.Count > 0)
        {
            colIndex = 0;
            // This header node stays in the grid; the variable is then reused for each finished
            // row.
            ActivityEvent select = CloneObj(true);
            foreach (ActivityData info in un)
            {
                // Finished rows use the game's activity data for their points, while the task
                // count comes from the user record.
                ActivityData realData = ActivityDataHelper.GetGameAcvitity(info.activityId);
                count += realData.point;
                select = CloneObj(false);
                select.SetData(realData, colIndex++, info.taskCnt, true);
            }
        }
        grid.Reposition();

        awardObject.SetData(count, activity);
        activity.finishCnt = count;
        acvitityCnt.text = count.ToString();
        // Each segment fills only after the previous threshold is passed: with 50 points, slider10
        // gets 5, slider40 1.25, slider60 about 0.83, and slider80 and slider100 are not changed.
        slider10.sliderValue = count / 10f;
        if (count > 10)
        {
            slider40.sliderValue = count / 40f;
        }
        if (count > 40)
        {
            slider60.sliderValue = count / 60f;
        }
        if (count > 60)
        {
            slider80.sliderValue = count / 80f;
        }
        if (count > 80)
        {
            slider100.sliderValue = count / 100f;
        }
        if (count > 100)
        {
            // Fills by the share of points beyond 100: a total of 130 with pointCnt 200 gives 30 /
            // 100 = 0.3.
            slider100All.sliderValue = (count - 100) / (pointCnt - 100);
        }

        // Each threshold label is highlighted once the total reaches its value, matching the chest
        // thresholds.
        labels[0].color = count >= 10 ? hight : gray;
        labels[1].color = count >= 40 ? hight : gray;
        labels[2].color = count >= 60 ? hight : gray;
        labels[3].color = count >= 80 ? hight : gray;
        labels[4].color = count >= 100 ? hight : gray;
    }

    ActivityEvent CloneObj(bool isFinished)
    {
        ActivityEvent evt = Instantiate(activityEvent) as ActivityEvent;
        // Setting parent keeps world position and scale, so local position and scale are reset to
        // place the row in the grid.
        evt.transform.parent = grid.transform;
        evt.transform.localPosition = Vector3.zero;
        evt.transform.localScale = Vector3.one;
        evt.OpenFinishNode(isFinished);
        return evt;
    }
}
