/*
 * Manages five activity reward chests at 10, 40, 60, 80 and 100 points. SetData marks each chest
 * as not reached, claimable (halo shown) or claimed (tick shown and tinted colorGetIt) from the
 * finished total and the claimed set. Clicking a chest opens a popup whose claim button is lit
 * only for a claimable chest. Claiming updates the chest on the spot, sends the request and closes
 * the popup after 0.3 s.
 */
using UnityEngine;

public class ActivityAward : MonoBehaviour {

    #region 对象控件
    public UISprite awardBox1;
    public UISprite awardHalo1;
    public UISprite awardGetIt1;
    public UISprite awardBox2;
    public UISprite awardHalo2;
    public UISprite awardGetIt2;
    public UISprite awardBox3;
    public UISprite awardHalo3;
    public UISprite awardGetIt3;
    public UISprite awardBox4;
    public UISprite awardHalo4;
    public UISprite awardGetIt4;
    public UISprite awardBox5;
    public UISprite awardHalo5;
    public UISprite awardGetIt5;
    public GameObject[] awardBox;
    public Color colorGetIt;
    public GameObject awardPopupTip;
    public UILabel popupTitle;
    public UILabel popupDesc;
    public UISprite awardGetBtn;
    public Color colorGetBtnHight;
    #endregion

    private UISprite selectBox;
    private UISprite selectHalo;
    /// <summary>
    /// The point value of the last clicked chest, sent with the claim; it starts at the first
    /// threshold.
    /// </summary>
    private int clickPoint = 10;

    void Awake()
    {
        awardPopupTip.SetActive(false);
        foreach (GameObject currentBox in awardBox)
        {
            UIEventListener.Get(currentBox).onClick += OnPopupTipClick;
        }

        // The claim handler is on the sprite's parent, and the popup closes when clicked anywhere.
        UIEventListener.Get(awardGetBtn.cachedTransform.parent.gameObject).onClick += OnGetAwardBtnClick;
        UIEventListener.Get(awardPopupTip).onClick += OnCloseTip;
    }

    void OnPopupTipClick(GameObject obj)
    {
        awardPopupTip.SetActive(true);
        // The clicked chest object's name must be its point value in digits, because it is parsed
        // with int.Parse and used both to look up the award and to claim it.
        clickPoint = int.Parse(obj.name);
        ActivityData curentData = ActivityDataHelper.GetAcvitityAward(clickPoint);
        popupTitle.text = obj.name;

        popupDesc.text = curentData.awardDesc;
        bool halo = false;
        bool active = false;
        // Matches the clicked object to one of the first four chests by name; any other name falls
        // through to chest 5.
        if (obj.name == awardBox1.cachedTransform.parent.name)
        {
            halo = awardHalo1.enabled;
            active = colorGetIt != awardBox1.color;
            selectBox = awardBox1;
            selectHalo = awardHalo1;
        }
        else if (obj.name == awardBox2.cachedTransform.parent.name)
        {
            halo = awardHalo2.enabled;
            active = colorGetIt != awardBox2.color;
            selectBox = awardBox2;
            selectHalo = awardHalo2;
        }
        else if (obj.name == awardBox3.cachedTransform.parent.name)
        {
            halo = awardHalo3.enabled;
            active = colorGetIt != awardBox3.color;
            selectBox = awardBox3;
            selectHalo = awardHalo3;
        }
        else if (obj.name == awardBox4.cachedTransform.parent.name)
        {
            halo = awardHalo4.enabled;
            active = colorGetIt != awardBox4.color;
            selectBox = awardBox4;
            selectHalo = awardHalo4;
        }
        else
        {
            halo = awardHalo5.enabled;
            active = colorGetIt != awardBox5.color;
            selectBox = awardBox5;
            selectHalo = awardHalo5;
        }

        if (halo)
        {
            // A claimable chest lights the button by removing the "_hs" sprite suffix and enabling
            // its collider; otherwise the suffix is added once and clicks are blocked.
            awardGetBtn.spriteName = awardGetBtn.spriteName.Replace("_hs", string.Empty);
            awardGetBtn.color = colorGetBtnHight;
            awardGetBtn.cachedTransform.parent.collider.enabled = true;
        }
        else
        {
            awardGetBtn.spriteName = awardGetBtn.spriteName.EndsWith("_hs") ? awardGetBtn.spriteName : awardGetBtn.spriteName + "_hs";
            awardGetBtn.color = Color.white;
            awardGetBtn.cachedTransform.parent.collider.enabled = false;
        }
        // The button is hidden for a chest already tinted as claimed.
        awardGetBtn.cachedTransform.parent.gameObject.SetActive(active);
    }

    void OnGetAwardBtnClick(GameObject obj)
    {
        // The chest's look changes before the server replies, and the popup closes after 0.3 s
        // through Close.
        obj.SetActive(false);
        selectHalo.enabled = false;
        selectBox.color = colorGetIt;
        JALMENO.RPC.PersonAction.SendGetAcvitityAward(clickPoint);
        Invoke("Close", 0.3f);
    }

    void Close()
    {
        OnCloseTip(null);
    }

    void OnCloseTip(GameObject obj)
    {
        awardPopupTip.SetActive(false);
    }


    public void SetData(float finishCnt, UserActivityData activity)
    {
        // Example: finishCnt 45 reaches the 10 and 40 chests and leaves the other three unreached.
        SetAwardBoxStatus(activity, finishCnt, 10, awardBox1, awardHalo1, awardGetIt1);
        SetAwardBoxStatus(activity, finishCnt, 40, awardBox2, awardHalo2, awardGetIt2);
        SetAwardBoxStatus(activity, finishCnt, 60, awardBox3, awardHalo3, awardGetIt3);
        SetAwardBoxStatus(activity, finishCnt, 80, awardBox4, awardHalo4, awardGetIt4);
        SetAwardBoxStatus(activity, finishCnt, 100, awardBox5, awardHalo5, awardGetIt5);
    }

    void SetAwardBoxStatus(UserActivityData activity, float finish, int point, UISprite box, UISprite halo, UISprite getIt)
    {
        // For a reached chest, the halo shows until the point is in getAward, and the tick then
        // replaces it. The sprite name's "false" part becomes "true", and the reverse for
        // unreached chests.
        if (finish >= point)
        {
            halo.enabled = !activity.getAward.ContainsKey(point);
            getIt.enabled = !halo.enabled;
            box.color = getIt.enabled ? colorGetIt : Color.white;
            box.spriteName = box.spriteName.Replace("false", "true");
        }
        else
        {
            box.spriteName = box.spriteName.Replace("true", "false");
        }
    }
}
