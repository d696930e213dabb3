/*
 * Loading-screen effect that swaps a sprite through a list of sprite names as files load, and
 * keeps jiggling it. SetAllFileCount must come first, since it records the resting height, finds
 * the UIFilledSprite and shows the first name; each SetCurrentLoadFileCount shows the next name
 * and restarts the repeating jiggle, and SetOver cancels it and puts the height back.
 */
using UnityEngine;

public class ImgAminEffect : UICutscenesEffect
{
    public string[] imgItem;//封面资源名称

    private int effectIdx = 0;

    private UISprite sprite;

    private float oldPostionY;//图片纵向位置

    private Vector3 pos = Vector3.zero;

    #region 继承自UICutsceneEffect
    public override void SetLoadingBarProcess(int process)
    {
    }
    public override void SetCurrentLoadFileCount(int fileProcess)
    {
        CancelInvoke("StopMoveEffect");
        // Wraps to the start after the last name, e.g. with three names the indexes run 0, 1, 2,
        // 0.
        if (effectIdx == imgItem.Length)
        {
            effectIdx = 0;
        }
        sprite.spriteName = imgItem[effectIdx++];
        InvokeRepeating("StopMoveEffect", 0.5f, 0.3f);
    }
    public override void SetAllFileCount(int count)
    {
        oldPostionY = transform.localPosition.y;
        sprite = gameObject.GetComponent<UIFilledSprite>();
        sprite.spriteName = imgItem[effectIdx++];
        gameObject.SetActive(true);
        enabled = true;
    }
    public override void SetOver()
    {
        CancelInvoke("StopMoveEffect");
        effectIdx = 0;
        pos.x = transform.localPosition.x;
        pos.y = oldPostionY;
        pos.z = transform.localPosition.z;
        transform.localPosition = pos;
        gameObject.SetActive(false);
    }
    #endregion

    private void StopMoveEffect()
    {
        // Integer Range(1, 30) yields 1 to 29, so values 1 to 19 (19 of 29) toggle the height
        // between rest and rest+40, and the others toggle the tilt.
        float randomv = UnityEngine.Random.Range(1, 30);
        if ((randomv / 10.0f) < 2.0)
        {
            if (transform.localPosition.y > oldPostionY)
            {
                pos.x = transform.localPosition.x;
                pos.y = oldPostionY;
                pos.z = transform.localPosition.z;
                transform.localPosition = pos;
            }
            else
            {
                pos.x = transform.localPosition.x;
                pos.y = oldPostionY + 40;
                pos.z = transform.localPosition.z;
                transform.localPosition = pos;
            }
        }
        else
        {
            // The quaternion's z is negative while tilted -10 degrees, so each call flips the tilt
            // to the other side.
            if (transform.localRotation.z < 0)
            {

                transform.localRotation = Quaternion.Euler(new Vector3(0,0,10));
            }
            else
            {

                transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -10));
            }
        }
    }
}
