/*
 * Reads touches every frame and turns the one finger latched to this component into a 2D output in
 * position, either as a joystick over a fixed rect or as a touch pad covering half the screen.
 * NGUI knob and circle sprites move and scale to show the press. Start builds defaultRect from
 * m_RectSide and, in joystick mode, derives the centre, the half-size offset and the clamp bounds
 * that Update relies on. Update latches a touch that lands in the zone, drives position and the
 * sprites from it, and calls ResetJoystick when the finger lifts or no touches remain.
 */
using UnityEngine;

[AddComponentMenu("Joystick_Mobile/MoveJoystick_Mobile")]
/// <summary>
/// Joystick_Mobile Type
/// </summary>
public class MoveJoystick_Mobile : MonoBehaviour {
    /// <summary>
    /// Pixel size of the rect, used only by the two joystick sides.
    /// </summary>
    public int m_RectWidth;
    public int m_RectHeight;

    /// <summary>
    /// The joystick sides use a fixed m_RectWidth × m_RectHeight rect placed by m_RelativeOffset.
    /// The touch-pad sides cover the whole left or right half of the screen.
    /// </summary>
    public enum Side {
        Joystick_left,
        Joystick_right,
        TouchPad_Left,
        TouchPad_Right
    }

    public Side m_RectSide = Side.Joystick_right;

    //Use the distance this object is relative from the opposite side for position
    public Vector2 m_RelativeOffset = Vector2.zero;

    public UISprite m_JoystickSprite;
    public UISprite m_CircleSprite;

    Rect m_Rect;

    /// <summary>
    /// Half of the NGUI virtual layout, which is 800×480 in full. Used to convert between real
    /// screen pixels and UI local coordinates.
    /// </summary>
    private float H_ScreenHeight = 240f;//半个屏幕的高，NGUI设置的
    private float H_ScreenWidth = 400f;//半个屏幕的宽，NGUI设置的



    /// <summary>
    /// component attached to a pannel,
    /// we want the joystick to listen to the full touch area,
    /// not just in the area defined by Rect
    /// </summary>
    public bool touchPad;

    /// <summary>
    /// the joystick delta position from start position
    /// </summary>
    public bool IsDeltaPosition;

    /// <summary>
    /// the touchzone
    /// </summary>
    public Rect touchZone;



    /// <summary>
    /// output position, normalized (-1..1 radius)
    /// </summary>
    public bool normalize;

    /// <summary>
    /// output normalized and constrained position
    /// </summary>
    public Vector2 position;

    /// <summary>
    /// tapCount (1 if just tap, 2 if double tap, 3 if triple tap;tap speeds.
    /// </summary>
    public int tapCount;
    /// <summary>
    /// Range that the moved rect origin is clamped to in joystick mode.
    /// </summary>
    class Boundary {
        public Vector2 min = Vector2.zero;
        public Vector2 max = Vector2.zero;
    }

    //可以花瓣的位置范围
    public Vector2 deadZone = Vector2.zero;

    //摇杆移动
    public float joysticMoveRadio = 35;
    /// <summary>
    /// Largest distance, in screen pixels, that the knob may sit from the reference point on each
    /// axis in delta mode. Because joysticMoveY defaults to 0, the knob stays at the reference
    /// height unless it is set.
    /// </summary>
    public float joysticMoveX = 35;
    public float joysticMoveY;

    /// <summary>
    /// After a latch, another latch within this many seconds counts as a repeated tap.
    /// </summary>
    static float tapTimeDelta = 0.3f;   //how much time there is left for a tap to occur
    float firstDeltaTime = 0.5f; //how much time there is left for a tap to occur

    /// <summary>
    /// Counts down in Update. Once it is no longer positive, tapCount drops back to 0.
    /// </summary>
    float tapTimeWindow; //how much time there is left for a tap to occur

    public bool IsfingerDown;
    public bool IsfingerUp;
    Vector2 fingerDownPos;
    float fingerDownTime;
    /// <summary>
    /// -1 means no finger is latched. ResetJoystick only acts when the value is not -1.
    /// </summary>
    int lastFingerId = -1; //finger last used for this joystick
    Vector2 JoystickCenter; //joystick center

    /// <summary>
    /// Half the rect size. It is subtracted from touch positions so that a clamped touch can serve
    /// directly as a rect origin centred on the finger.
    /// </summary>
    Vector2 JoystickTouchOffset; //touch offset
    Boundary m_Boundary = new Boundary();
    Rect defaultRect;  //default position / size of the whole joystick rect

    bool start;

    bool OtherButtonIsDown;

    /// <summary>
    /// While this is true, touch-pad mode latches no new finger. A finger that is already latched
    /// keeps driving the output.
    /// </summary>
    public void SetOtherButton(bool b) {
        OtherButtonIsDown = b;
    }

    #region MonoBehaviour Functions

    // Use this for initialization
    //将虚拟摇杆的位置设置在屏幕的左上角
    public Vector2 InitPos = new Vector2(-218, -53);


    /// <summary>
    /// Must run before Update does anything, because Update returns early until start is set.
    /// </summary>
    public void Start() {
        switch (m_RectSide) {
            case Side.Joystick_left:
                defaultRect.x = m_RelativeOffset.x;
                defaultRect.y = m_RelativeOffset.y;
                defaultRect.width = m_RectWidth;
                defaultRect.height = m_RectHeight;
                break;

            case Side.Joystick_right:
                // Measured in from the right edge. For example, a 1280-wide screen, width 200 and
                // offset 20 give x = 1060.
                defaultRect.x = Screen.width - m_RectWidth - m_RelativeOffset.x;
                defaultRect.y = m_RelativeOffset.y;
                defaultRect.width = m_RectWidth;
                defaultRect.height = m_RectHeight;
                break;

            case Side.TouchPad_Left:
                defaultRect.x = 0;
                defaultRect.y = 0;
                defaultRect.width = Screen.width / 2;
                defaultRect.height = Screen.height;
                break;

            case Side.TouchPad_Right:
                // For example, a 1280-wide screen gives a zone from x = 640 with width 640.
                defaultRect.x = Screen.width / 2;
                defaultRect.y = 0;
                defaultRect.width = Screen.width / 2;
                defaultRect.height = Screen.height;
                break;
        }

        // Touch-pad mode only needs the zone. Joystick mode derives offset, centre and bounds from
        // the rect. For example, a rect (20, 20, 200, 200) gives offset (100, 100), centre (120,
        // 120) and an x range of -80 to 120.
        if (touchPad) {
            touchZone = defaultRect;
        } else {
            Rect r = defaultRect;
            m_Rect = r;

            JoystickTouchOffset.x = r.width * 0.5f;
            JoystickTouchOffset.y = r.height * 0.5f;

            JoystickCenter.x = r.x + JoystickTouchOffset.x;
            JoystickCenter.y = r.y + JoystickTouchOffset.y;

            m_Boundary.min.x = r.x - JoystickTouchOffset.x;
            m_Boundary.max.x = r.x + JoystickTouchOffset.x;

            m_Boundary.min.y = r.y - JoystickTouchOffset.y;
            m_Boundary.max.y = r.y + JoystickTouchOffset.y;
        }

        // When no sprite is assigned, falls back to the sprites exposed statically by
        // JoystickSprite and CircleSprite.
        if (!m_JoystickSprite && JoystickSprite.m_JoystickSpirte)
            m_JoystickSprite = JoystickSprite.m_JoystickSpirte.GetComponent<UISprite>();
        if (!m_CircleSprite && CircleSprite.m_CircleSprite)
            m_CircleSprite = CircleSprite.m_CircleSprite.GetComponent<UISprite>();

        start = true;
        if (m_CircleSprite)
            m_CircleSprite.enabled = true;
        if (m_JoystickSprite)
            m_JoystickSprite.enabled = true;

        // Scales InitPos from the 800×480 layout to the real screen. For example, -218 on a
        // 1600-wide screen becomes -436.
        InitPos.x = InitPos.x * ((float)Screen.width / (H_ScreenWidth * 2));
        InitPos.y = InitPos.y * ((float)Screen.height / (H_ScreenHeight * 2));

        // The unpressed scales are stored so ResetJoystick can undo the enlarged press scale.
        oldScale = m_CircleSprite.transform.localScale;
        oldScale1 = m_JoystickSprite.transform.localScale;

        // A non -1 value lets ResetJoystick's guard pass, so the joystick starts in its released
        // state.
        lastFingerId = 1;
        ResetJoystick();
    }

    Vector3 oldScale;
    Vector3 oldScale1;
    /// <summary>
    /// Releases the latch only if one exists. It raises IsfingerUp for this frame, restores the
    /// rect, zeroes the output and restores the sprite scales. A second call does nothing until a
    /// new latch.
    /// </summary>
    void ResetJoystick() {
        if (lastFingerId != -1) {
            IsfingerUp = true;
            lastFingerId = -1;

            m_Rect = defaultRect;
            position = Vector2.zero;
            m_CircleSprite.transform.localScale = oldScale;
            m_JoystickSprite.transform.localScale = oldScale1;
        }
    }

    /// <summary>
    /// Resets only when the given id is the finger currently latched.
    /// </summary>
    void LatchedFinger(int fingerId) {
        if (lastFingerId == fingerId) {
            ResetJoystick();
        }
    }

    void Update() {
        // Cleared every frame so each flag marks only the frame in which the latch or release
        // happened.
        IsfingerDown = false;
        IsfingerUp = false;

        if (!start)
            return;
        if (!UICamera.currentCamera)
            return;

        int fingerCount = Input.touchCount;

        //double tap stuff
        if (tapTimeWindow > 0)
            tapTimeWindow -= Time.deltaTime;
        else
            tapCount = 0;

        // With no touches at all, the joystick is released and both sprites snap back to their
        // local origin.
        if (fingerCount == 0) {
            ResetJoystick();
            if (m_CircleSprite && m_CircleSprite.enabled)
                m_CircleSprite.transform.localPosition = Vector3.zero;
            if (m_JoystickSprite && m_JoystickSprite.enabled)
                m_JoystickSprite.transform.localPosition = Vector3.zero;
        } else {
            for (int i = 0; i < fingerCount; i++) {
                Touch touch = Input.GetTouch(i);

                // In joystick mode, clamping this value gives the new rect origin, with the rect
                // centred on the finger.
                Vector2 guiTouchPos = touch.position - JoystickTouchOffset;

                bool shouldLatchFinger = false;

                if (touchPad) {
                    // Touch-pad mode latches only inside the zone and only while no other button
                    // is held.
                    if (touchZone.Contains(touch.position) && !OtherButtonIsDown) {
                        shouldLatchFinger = true;
                    }
                } else if (m_Rect.Contains(touch.position)) {
                    shouldLatchFinger = true;
                }

                //latch the finger if this is a new touch
                if (shouldLatchFinger && lastFingerId != touch.fingerId) {
                    // A touch in the zone whose id differs from the latched one takes over the
                    // latch.
                    IsfingerDown = true;
                    if (touchPad) {
                        fingerDownPos = InitPos;
                        fingerDownTime = Time.time;
                    }
                    lastFingerId = touch.fingerId;

                    // A latch inside the open window adds to the count. Otherwise the count starts
                    // at 1 and a new 0.3 s window opens.
                    if (tapTimeWindow > 0)
                        tapCount++;
                    else {
                        tapCount = 1;
                        tapTimeWindow = tapTimeDelta;
                    }
                }


                if (lastFingerId == touch.fingerId) {
                    // Override the tap count with what the iPhone SDK reports if it is greater.
                    // This is a workaround, since the iPhone SDK does not currently track taps
                    // for multiple touches.
                    if (touch.tapCount > tapCount) {
                        tapCount = touch.tapCount;
                    }

                    // The reference point is this object projected to the screen through the UI
                    // camera, recomputed every frame. Output is therefore measured from the
                    // on-screen widget, not from where the finger first landed.
                    fingerDownPos = UICamera.currentCamera.WorldToScreenPoint(this.transform.position);

                    if (touchPad) {
                        // Delta mode outputs the raw pixel movement since the last frame, not a
                        // normalised value.
                        if (IsDeltaPosition) {
                            position.x = touch.deltaPosition.x;
                            position.y = touch.deltaPosition.y;
                        } else {
                            // Displacement is divided by half the zone and clamped to -1..1. For
                            // example, a 640-wide zone and a finger 160 px to the right give 0.5.
                            position.x = Mathf.Clamp((touch.position.x - fingerDownPos.x) / (touchZone.width / 2), -1, 1);
                            position.y = Mathf.Clamp((touch.position.y - fingerDownPos.y) / (touchZone.height / 2), -1, 1);
                        }

                        if (IsDeltaPosition) {
                            if (m_JoystickSprite && m_JoystickSprite.enabled) {
                                float deltaPosX = touch.position.x - fingerDownPos.x;
                                // The knob follows the finger but is capped at joysticMoveX on
                                // either side. With a cap of 35, a delta of 50 gives reference +
                                // 35, while a delta of 20 puts it at the finger.
                                float finalPosX = deltaPosX == 0 ? fingerDownPos.x : Mathf.Abs(deltaPosX) > joysticMoveX ? fingerDownPos.x + (deltaPosX / Mathf.Abs(deltaPosX)) * joysticMoveX : touch.position.x;

                                float deltaPosY = touch.position.y - fingerDownPos.y;
                                float finalPosY = deltaPosY == 0 ? fingerDownPos.y : Mathf.Abs(deltaPosY) > joysticMoveY ? fingerDownPos.y + (deltaPosY / Mathf.Abs(deltaPosY)) * joysticMoveY : touch.position.y;

                                // Converts screen pixels to NGUI local coordinates centred on the
                                // screen. For example, on a 1280-wide screen x = 640 maps to 640 ×
                                // 800 / 1280 − 400 = 0.
                                m_JoystickSprite.transform.localPosition = new Vector3(finalPosX * (H_ScreenWidth * 2f / Screen.width) - H_ScreenWidth, finalPosY * (H_ScreenHeight * 2f / Screen.height) - H_ScreenHeight, 0);
                            }
                        } else {
                            if (m_JoystickSprite && m_JoystickSprite.enabled) {

                                // Both sprites grow while pressed. ResetJoystick restores the
                                // stored scales.
                                m_CircleSprite.transform.localScale = new Vector3(oldScale.x + 20, oldScale.y + 20, 1);
                                m_JoystickSprite.transform.localScale = new Vector3(oldScale1.x + 10, oldScale1.y + 10, 1);
                                // The knob sits at a fixed radius in the output's direction. A
                                // zero output normalises to zero, which keeps the knob centred.
                                m_JoystickSprite.transform.localPosition = position.normalized * joysticMoveRadio;
                            }
                        }
                    } else {
                        // In joystick mode the rect follows the finger, but its origin stays
                        // within m_Boundary.
                        float x = Mathf.Clamp(guiTouchPos.x, m_Boundary.min.x, m_Boundary.max.x);
                        float y = Mathf.Clamp(guiTouchPos.y, m_Boundary.min.y, m_Boundary.max.y);
                        m_Rect = new Rect(x, y, m_Rect.width, m_Rect.height);
                    }

                    //check for finger up
                    if (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended) {
                        // An ended or cancelled touch releases the latch in the same frame.
                        ResetJoystick();
                    }
                }
            }
        }

        //原版的pos计算
        if (!touchPad) {
            // Equals the rect's shift from its start divided by the half size, so it lies in
            // -1..1. For example, start x 20, offset 100 and a touch at 170 give an origin of 70
            // and an output of 0.5.
            position.x = (m_Rect.x + JoystickTouchOffset.x - JoystickCenter.x) / JoystickTouchOffset.x;
            position.y = (m_Rect.y + JoystickTouchOffset.y - JoystickCenter.y) / JoystickTouchOffset.y;
        }
    }
    #endregion

}
