/*
 * Fills one cumulative sign-in reward tile from an AwardItemInfo. The tile stays coloured while
 * the required sign count is above the user's count, and is greyed with a mask once that count is
 * reached. The icon and number come from the first prop entry, and an RMB or money amount, when
 * set, then replaces both.
 */
using UnityEngine;

public class SignOtherAwardPrefab : MonoBehaviour
{
    public UILabel cnt;
    public UILabel desc;
    public UILabel awardNum;
    public UITexture img;
    public UITexture mask;
    public void SetData(IGameEventParam item, int awardSignNum, UserEventData user, int signCnt)
    {
        AwardItemInfo temp = item as AwardItemInfo;
        if (awardSignNum > signCnt)
        {
            // The count goes in front of whatever text the label already holds, which stays as a
            // suffix; the NGUI colour tag marks a tile not yet reached.
            cnt.text = "[F59393]" + awardSignNum.ToString() + cnt.text + "[-]";
        }
        else
        {
            cnt.text = awardSignNum.ToString() + cnt.text;
            cnt.color = desc.color = Color.gray;
            mask.enabled = true;
        }
        if (temp.pId != null)
        {
            // Only the first prop id and its first count are shown.
            PropItem prop = PropItemHelper.GetGamePropItem(temp.pId[0]);
            if (prop.itemClass == GameValueDefine.PROP_CLASS_TYPE.ROLE_CARD)
            {
                //如果是英雄权限则是半身像
                 img.mainTexture = Resources.Load("GUI/Icon/" + prop.iconName + "_head_red") as Texture2D;
            }
            else
            {
                img.mainTexture = Resources.Load("GUI/Icon/" + prop.iconName) as Texture2D;
            }
            
            // A count of one hides the number.
            if (temp.pCnt[0] > 1)
            {   
                awardNum.text = temp.pCnt[0].ToString();
            }
            else
            {
                awardNum.enabled = false;
            } 
        }
        if (temp.rmb > 0)
        {
            img.mainTexture = Resources.Load("GUI/Icon/Prop/Icon_award_RMB") as Texture2D;
            awardNum.text = temp.rmb.ToString();
        }
        // Checked last, so a money amount overrides both an RMB amount and the prop icon.
        if (temp.mny > 0)
        {
            img.mainTexture = Resources.Load("GUI/Icon/Prop/Icon_award_money") as Texture2D;
            awardNum.text = temp.mny.ToString();
        }
    }
}
