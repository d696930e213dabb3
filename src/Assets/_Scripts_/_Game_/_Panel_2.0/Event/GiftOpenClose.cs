/*
 * Slides the gift window between two marker positions with a tween when the button is clicked, and
 * flips the open state on each click.
 */
using UnityEngine;

public class GiftOpenClose : MonoBehaviour
{
    public GameObject btn;
    public GameObject GiftWnd;


    public Transform closeTrans;
    public Transform openTrans;
    public TweenPosition tween;
    bool isOpen = false;
    Vector3 closePos;
    Vector3 openPos;

    /// <summary>
    /// Set on click and cleared in TranslateFinished; clicks in between are ignored.
    /// </summary>
    bool tweening = false;

    void Awake()
    {
        UIEventListener.Get(btn.gameObject).onClick = OnClickBtn;
        closePos = closeTrans.transform.localPosition;
        openPos = openTrans.transform.localPosition;
    }
    void OnClickBtn(GameObject go)
    {
        if (tweening)
            return;
        tweening = true;
        tween.Reset();
        if (isOpen)
        {
            tween.@from = openPos;
            tween.to = closePos;
        }
        else
        {
            tween.to = openPos;
            tween.@from = closePos;
        }
        isOpen = !isOpen;
        tween.Play(true); // 动画
    }


    /// <summary>
    /// Turns the button half a turn around Z, allows clicks again and zeroes the tween endpoints.
    /// </summary>
    public void TranslateFinished() 
    {
        btn.transform.Rotate(new Vector3(0, 0, 1), 180);
        tweening = false;
        tween.@from = new Vector3(0, 0, 0);
        tween.to = new Vector3(0, 0, 0);
    }
}
