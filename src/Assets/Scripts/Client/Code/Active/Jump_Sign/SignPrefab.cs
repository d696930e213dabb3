/*
 * Fills one daily sign-in tile: it shows a signed mark and mask when that day's bit is set, plus
 * an icon with a count for money, RMB or a prop.
 */
using UnityEngine;

public class SignPrefab : MonoBehaviour
{
    public UILabel cnt;
    public UITexture img;
    public UISprite mask;
    public GameObject signIt;
    public void SetData(SignItem item, int idx, int signAllDay)
    {
        // Day idx reads bit idx+1, so bit 0 is never used; with signAllDay 6 (binary 110), tiles 0
        // and 1 are signed and tile 2 is not.
        bool isSign = ((signAllDay & (1 << (idx + 1))) != 0) ? true : false;
        signIt.SetActive(isSign);
        mask.enabled = isSign;
        // propId -1 shows the money icon and -2 the RMB icon, each with its count; any other id is
        // looked up as a prop.
        if (item.propId == -1)
        {
            img.mainTexture = Resources.Load("GUI/Icon/Prop/Icon_award_money") as Texture2D;
            cnt.text = item.cnt.ToString();
        }
        else if (item.propId == -2)
        {
            img.mainTexture = Resources.Load("GUI/Icon/Prop/Icon_award_RMB") as Texture2D;
            cnt.text = item.cnt.ToString();
        }
        else
        {
            var prop = PropItemHelper.GetGamePropItem(item.propId);
            img.mainTexture = Resources.Load("GUI/Icon/" + prop.iconName) as Texture2D;
            // For props a count of one hides the number.
            if (item.cnt > 1)
            {
                cnt.text = item.cnt.ToString();
            }
            else
            {
                cnt.enabled = false;
            }
        }
    }
}
