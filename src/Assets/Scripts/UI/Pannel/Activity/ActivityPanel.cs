/*
 * Shows the player's activity points out of 100 as a label, a slider, a moving fill marker and a
 * row of milestone effects, then lists the award entries with each one's claimed state.
 * UpdatePanelData does all of this and is reached both from SetPanelData and from the
 * FLUSH_ACTIVITY refresh. The award list is cloned from a prefab once, with SetData collecting
 * each clone, and later refreshes update those clones in place.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ActivityPanel : PanelContent
{
    /// <summary>
    /// Points are clamped to this cap, and dividing by it gives the slider fraction; because it is
    /// a float, the division stays fractional.
    /// </summary>
    public const float maxPoint = 100;
    // 互动活跃度面板
    public UIGrid grid;
    public ActivityAwardInfo awardInfoPrefab;
    public UISlider progress;
    public UISprite filledEffect;                           // 参考 UISlider的chunk
    public UISprite[] pointEffects;                         // 点亮的特效
    public UILabel pointLabel;

    private List<ActivityData> awardData;
    private int point;
    private float sliderFGScaleX;

    private float markPosX;

    private List<ActivityAwardInfo> awardContents = new List<ActivityAwardInfo>();

    public override void OnInit()
    {
        // Cached once: the marker's starting x and the foreground width scale, which
        // UpdatePanelData combines to place the marker.
        markPosX = filledEffect.transform.localPosition.x;
        sliderFGScaleX = progress.transform.FindChild("ForegroundScaleX").transform.localScale.x;
    }
    public override void OnBeforeCloseContent()
    {
    }
    public override void OnCloseContent()
    {
        this.gameObject.SetActive(false);
    }
    public override void SetPanelData(TabPanel tab, PanelContent beforePanelContent)
    {
        UpdatePanelData();
    }

    public void UpdatePanelData()
    {
        UserActivityData userActivity = UserDataHelper.GetPrivateUserData().userActivity;
        point = userActivity.GetActivityPoint();
        if (point > maxPoint)
        {
            point = 100;
        }
        pointLabel.text = point.ToString();
        float v = point / maxPoint;
        progress.sliderValue = v;
        float prctScale = v;
        // At exactly 0 or 100 the fill marker is hidden; otherwise it sits at markPosX +
        // sliderFGScaleX × fraction.
        if (point == maxPoint || point == 0)
        {
            filledEffect.enabled = false;
        }
        else
        {
            Vector3 vec3 = filledEffect.transform.localPosition;
            vec3.x = markPosX + sliderFGScaleX * progress.sliderValue;
            filledEffect.transform.localPosition = vec3;
            filledEffect.enabled = true;
        }

        foreach (UISprite s in pointEffects)
        {
            s.enabled = false;
        }

        // Effect i lights when (i+1)/(n+1) ≤ fraction: with 3 effects the thresholds are 0.25, 0.5
        // and 0.75, so 60 points (0.6) lights the first two.
        for (int i = 0; i < pointEffects.Length; i++)
        {
            if ((float)(i + 1) / (pointEffects.Length + 1) <= prctScale)
            {
                pointEffects[i].enabled = true;
            }
        }

        LoadActivityAwardInfo();
        this.gameObject.SetActive(true);
    }
    public override Enum GetTargetMark()
    {
        return null;
    }

    private void LoadActivityAwardInfo()
    {
        // Once clones exist, only their point total and claimed state are refreshed; an award
        // counts as claimed when getAward has its awardPoint as a key.
        if (awardContents.Count > 0)
        {
            foreach (ActivityAwardInfo a in awardContents)
            {
                UserActivityData userActivity = UserDataHelper.GetPrivateUserData().userActivity;
                if (userActivity.getAward.ContainsKey(a.activityAward.awardPoint))
                {
                    a.UpdateData(point, true);
                }
                else
                {
                    a.UpdateData(point, false);
                }
            }
            return;
        }
        else
        {
            awardData = ActivityDataHelper.GetActivityAwardList();
            // With an empty award list nothing is cloned, so the next call asks ActivityDataHelper
            // again.
            if (awardData.Count > 0)
            {
                ContentListHelper.CloneEnumerator<ActivityAwardInfo, List<ActivityData>, int>(SetData, awardData, this,
                                 awardInfoPrefab.gameObject, grid, awardData.Count, false);
            }
        }
    }

    public void SetData(ActivityAwardInfo clones, List<ActivityData> packets, int idx)
    {
        UserActivityData userActivity = UserDataHelper.GetPrivateUserData().userActivity;
        if (userActivity.getAward.ContainsKey(packets[idx].awardPoint))
        {
            clones.SetData(packets[idx], point, true);
        }
        else
        {
            clones.SetData(packets[idx], point, false);
        }
        awardContents.Add(clones);
    }

    [DelegateReg(DelegateRegAttribute.InitType.ON_ENABLE, GameEnum.FLUSH_DATA.FLUSH_ACTIVITY)]
    private void FlushActivity()
    {
        UpdatePanelData();
    }
}
