/*
 * The VIP tab header. On the first click after opening, it shows the user's VIP level, points, and
 * a progress bar measured against the order thresholds of the first VIP record. Closing resets the
 * flag so the next opening recomputes, and GetCurrentTabData passes on the selected sub-tab's
 * group.
 */
using GameProtocol;
using UnityEngine;

public class VipTab : TabPanel
{
    public UILabel vipLvl;

    public UILabel vipScore;

    public UISlider slider;

    public UILabel notVipTitle;

    public UILabel disableVipTitle;

    public UILabel vipTitle;

    public UILabel vipTime;

    private bool init;

    public override void OnAwakeTab()
    {
        WindowHelper.SendNotifyEvent(PersonResource.RES_STATUS.STATUS, null, true);
    }

    public override void OnCloseTab()
    {
        init = false;
    }

    public override object GetCurrentTabData()
    {
        return beforeSubTab.GetData();
    }

    public override void OnTabClick()
    {
        if (!init)
        {
            init = true;
            LobbyUserInfo info = UserDataHelper.GetPrivateUserData();
            int[] iOrder = VipDataHelper.GetAllVipData()[0].order;
            int totalScore = 0;
            if (info.vipLvlValue > 0)
            {
                // With points, the target is order[level], or order[level-1] when the level equals
                // the array length. For example, with order {100,300,600}, level 1 and 150 points,
                // the target is 300 and the slider is 0.5; level 3 uses 600.
                totalScore = info.vipLvl == iOrder.Length ? iOrder[info.vipLvl - 1] : iOrder[info.vipLvl];
            }
            else
            {
                // With zero points, the first threshold is the target.
                totalScore = iOrder[0];
            }
            vipLvl.text = info.vipLvl.ToString();
            vipScore.text = info.vipLvlValue.ToString();
            slider.sliderValue = (float)info.vipLvlValue / totalScore;
        }
    }

    private void ShowVipTimeTitle(int vipLv, int days)
    {
        // Shows exactly one title: not-VIP for level ≤ 0, the day count when days > 0, and
        // otherwise the lapsed-VIP title.
        if (vipLv <= 0)
        {
            notVipTitle.gameObject.SetActive(true);
            disableVipTitle.gameObject.SetActive(false);
            vipTitle.gameObject.SetActive(false);
            vipTime.gameObject.SetActive(false);
        }
        else
        {
            notVipTitle.gameObject.SetActive(false);
            if (days > 0)
            {
                disableVipTitle.gameObject.SetActive(false);
                vipTitle.gameObject.SetActive(true);
                vipTime.gameObject.SetActive(true);
                vipTime.text = days.ToString();
            }
            else 
            {
                disableVipTitle.gameObject.SetActive(true);
                vipTitle.gameObject.SetActive(false);
                vipTime.gameObject.SetActive(false);
            }
        }
    }
}
