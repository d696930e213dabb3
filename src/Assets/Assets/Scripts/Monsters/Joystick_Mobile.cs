/*
 * Latches one finger that begins inside the right half of the screen while no other button is
 * held. Each frame it writes that finger's drag into position, and it drops the latch when the
 * finger ends, cancels or leaves the touch list.
 */
using UnityEngine;

[AddComponentMenu("Joystick_Mobile/Joystick_Mobile")]
/// <summary>
/// 右半屏触摸板: 在右半屏按下的手指拖动时, position 为它这一帧的拖动量(像素), 用来转视角;
/// 按住其它按钮时不接新的手指
/// </summary>
public class Joystick_Mobile : MonoBehaviour
{
    /// <summary>
    /// output: this frame's drag of the latched finger
    /// </summary>
    public Vector2 position;

    int lastFingerId = -1;
    bool OtherButtonIsDown;

    public void SetOtherButton(bool b)
    {
        OtherButtonIsDown = b;
    }

    void Update()
    {
        // The zone starts at half the width, using integer division. On a 1280×720 screen it
        // covers x from 640 to 1280 and the full height.
        Rect touchZone = new Rect(Screen.width / 2, 0, Screen.width / 2, Screen.height);
        bool latched = false;
        position = Vector2.zero;

        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            // A new finger is taken only while none is latched (-1), and only on the frame it
            // touches down.
            if (lastFingerId == -1 && touch.phase == TouchPhase.Began && !OtherButtonIsDown && touchZone.Contains(touch.position))
            {
                lastFingerId = touch.fingerId;
            }
            if (touch.fingerId != lastFingerId)
            {
                continue;
            }

            // An ended or cancelled finger leaves latched false, so the latch is released after
            // the loop, and position stays zero for that frame.
            if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                break;
            }
            latched = true;
            position = touch.deltaPosition;
        }

        // This also releases the latch when the latched finger no longer appears among the
        // touches.
        if (!latched)
        {
            lastFingerId = -1;
        }
    }
}
