/*
 * Shows one activity reward row with icon, name, amount and description, plus a claim button or a
 * claimed flag. The reward kind is chosen in a fixed order: premium currency first, then gold,
 * then experience, then the first prop in a comma-separated list. SetData fills the whole row, and
 * UpdateData refreshes only the button and flag for a new point total.
 */
using UnityEngine;

public class ActivityAwardInfo : PropShow
{
    public UILabel name;
    public UILabel cnt;
    public UILabel desc;
    public GameObject getBtn;
    public UISprite getedFlag;

    /// <summary>
    /// Points needed for this reward, taken from the award data; the claim sends this value.
    /// </summary>
    private int awardPoint;
    public ActivityData activityAward;

    /// <summary>
    /// Only clicks on the claim button send a request.
    /// </summary>
    public override void OnThisClick(GameObject obj)
    {
        if (obj.Equals(getBtn))
        {//领取
            JALMENO.RPC.PersonAction.SendGetAcvitityAward(awardPoint);
        }
    }

    public void SetData(ActivityData award, int point, bool getted = false)
    {
        activityAward = award;
        awardPoint = award.awardPoint;
        icon.mainTexture = GetAwardIcon(award);
        name.text = GetAwardName(award);
        cnt.text = GetAwardCount(award);
        desc.text = GetAwardDesc(award);
        getBtn.SetActive(false);
        getedFlag.enabled = false;
        if (getted)
        {
            getedFlag.enabled = true;
        }
        else
        {
            // The claim button shows only when the player's points reach the threshold and the
            // reward is not yet claimed.
            if (point >= awardPoint)
            {
                getBtn.SetActive(true);
                // Removing before adding keeps exactly one subscription when SetData or UpdateData
                // runs again on the same row.
                UIEventListener.Get(getBtn).onClick -= OnThisClick;
                UIEventListener.Get(getBtn).onClick += OnThisClick;
            }
        }
    }

    public void UpdateData(int point, bool getted = false)
    {
        getBtn.SetActive(false);
        getedFlag.enabled = false;
        if (getted)
        {
            getedFlag.enabled = true;
        }
        else
        {
            if (point >= awardPoint)
            {
                getBtn.SetActive(true);
                UIEventListener.Get(getBtn).onClick -= OnThisClick;
                UIEventListener.Get(getBtn).onClick += OnThisClick;
            }
        }
    }

    Texture2D GetAwardIcon(ActivityData award)
    {
        if (award.topAwardMoney > 0)
        {
            return Resources.Load("GUI/Icon/Prop/Icon_award_RMB") as Texture2D;
        }
        else if (award.topAwardGold > 0)
        {
            return Resources.Load("GUI/Icon/Prop/Icon_award_money") as Texture2D;
        }
        else if (award.topAwardExp > 0)
        {
            return Resources.Load("GUI/Icon/Prop/Icon_award_exp") as Texture2D;
        }
        else if (award.topAwardPropIds != null && award.topAwardPropIds.Length > 0)
        {
            // Only the first id is used: "101,205" picks prop 101.
            PropItem prop = PropItemHelper.GetGamePropItem(int.Parse(award.topAwardPropIds.Split(',')[0]));
            return Resources.Load("GUI/Icon/" + prop.iconName) as Texture2D;
        }
        // Returns null when the award has no currency, experience or prop.
        return null;
    }

    string GetAwardName(ActivityData award)
    {
        if (award.topAwardMoney > 0)
        {
            return GameTip.GetTip("MONEY_COIN_RMB");
        }
        else if (award.topAwardGold > 0)
        {
            return GameTip.GetTip("MONEY_MONEY");
        }
        else if (award.topAwardExp > 0)
        {
            return GameTip.GetTip("EXP");
        }
        else if (award.topAwardPropIds != null && award.topAwardPropIds.Length > 0)
        {
            PropItem prop = PropItemHelper.GetGamePropItem(int.Parse(award.topAwardPropIds.Split(',')[0]));
            return prop.propName;
        }
        return string.Empty;
    }

    string GetAwardCount(ActivityData award)
    {
        if (award.topAwardMoney > 0)
        {
            return award.topAwardMoney.ToString();
        }
        else if (award.topAwardGold > 0)
        {
            return award.topAwardGold.ToString();
        }
        else if (award.topAwardExp > 0)
        {
            return award.topAwardExp.ToString();
        }
        else if (award.topAwardPropIds != null && award.topAwardPropIds.Length > 0)
        {
            // The amount is the first entry of the count list, matching the first prop id.
            return award.topAwardPropCnt.Split(',')[0];
        }
        return string.Empty;
    }

    string GetAwardDesc(ActivityData award)
    {
        // Any "a%" in the description becomes the award's point threshold.
        return award.awardDesc.Replace("a%", award.awardPoint.ToString());
    }
}
