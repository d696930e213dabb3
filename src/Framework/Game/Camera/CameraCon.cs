/*
 * Third-person follow camera. When FreeCamera is false, LateUpdate applies mouse-wheel zoom and
 * fades scenery that lies between this camera and AlphaTestTarget. It then eases the
 * m_MainCameraPos pivot behind CameraTarget and moves this transform toward the pivot plus a shake
 * offset. The vibration, earthquake and motion-blur methods set that offset, positionDamping and
 * currentfieldOfView, and Invoke timers later reset them. Start copies the fog and ambient fields
 * into the global RenderSettings.
 */
#region using
using System;
using System.Collections.Generic;
using UnityEngine;
#endregion using

public class CameraCon : MonoBehaviour
{
    public Transform m_MainCameraPos;
    public bool FreeCamera = false;
    float distance = 5.0f;
    public Transform CameraTarget;
    public Transform AlphaTestTarget;
    private float distanceToGround;
    /// <summary>
    /// Smoothed copy of distance; it is the length the pivot sits behind the target.
    /// </summary>
    float didtancebuffer = 5.0f;
    public float NowDis = 5.0f;
    public float maxDis = 8.0f;
    public float minDis = 3.0f;
    /// <summary>
    /// Added to the pivot position every LateUpdate after LookAt, so it raises the pivot without
    /// tilting it that frame.
    /// </summary>
    public Vector3 m_Yup = Vector3.zero;
    public float minimumY = -45.0f;
    public float maximumY = 45.0f;
    public float rotationDamping = 1.0f;
    /// <summary>
    /// Used as the pivot Lerp factor times deltaTime; Vector3.Lerp clamps t to 1, so at 10000 any
    /// frame longer than 0.0001 s snaps the pivot onto its goal.
    /// </summary>
    public float positionDamping = 10000;
    public float fieldOfViewDamping = 1.0f;
    public float wheelSpeed = 1.0f;
    public float alphaValue = 0.6f;
    /// <summary>
    /// Holds the objects faded on the previous frame; alphaObjsTmp collects this frame's set, and
    /// the two lists are swapped each frame.
    /// </summary>
    List<ObjAttribute> lastAlphaObjs = new List<ObjAttribute>();
    List<ObjAttribute> alphaObjsTmp = new List<ObjAttribute>();
    public float defaultfieldOfView = 70.0f;
    public float changefieldOfView = 50.0f;
    public float currentfieldOfView = 70.0f;
    /// <summary>
    /// Shake offsets; the position offset is in camera-local axes and the rotation is composed
    /// after the pivot rotation.
    /// </summary>
    Vector3 currentCameraPos = Vector3.zero;
    Quaternion currentCameraRot = Quaternion.identity;
    /// <summary>
    /// Rate at which the camera eases toward the pivot plus shake; the vibration and earthquake
    /// methods overwrite it.
    /// </summary>
    float Vibrationvelocity = 1.0f;
    private float MotionBlurTime;
    private float MotionBlurIntervaltime;
    private float EarthquakeMagnitude;
    public Color m_fogColor;

    public float m_fogStartDistance;

    public PlayerInPut m_inst;

    /// <summary>
    /// Toggles FreeCamera; while it is true, LateUpdate leaves the camera and the fades untouched.
    /// </summary>
    public void SetPlayerSkateDown()
    {
        if (!this.FreeCamera)
        {
            this.FreeCamera = true;
        }
        else
        {
            this.FreeCamera = false;
        }
    }


    void Start()
    {
        RenderSettings.fog = m_fog;
        RenderSettings.fogColor = m_fogColor;
        RenderSettings.fogMode = m_fogMode;
        RenderSettings.fogDensity = m_fogDensity;
        RenderSettings.fogStartDistance = m_fogStartDistance;
        RenderSettings.fogEndDistance = m_fogEndDistance;
        RenderSettings.ambientLight = m_ambientLight;
        currentfieldOfView = defaultfieldOfView;
        camera.nearClipPlane = 1f;

        // Assumes CameraTarget has a parent that carries PlayerInPut.
        if (CameraTarget && m_inst == null)
        {
            m_inst = CameraTarget.transform.parent.GetComponent<PlayerInPut>();
        }

    }

    void Update()
    {
    }
    /// <summary>
    /// The field of view written here is eased back toward currentfieldOfView by LateUpdate; the
    /// new NowDis is clamped on the next LateUpdate.
    /// </summary>
    public void Setcamera(float CamerDis_Now, float CamerDis_Min, float CamerDis_Max, float CamerfieldOfView)
    {

        NowDis = CamerDis_Now;
        minDis = CamerDis_Min;
        maxDis = CamerDis_Max;
        Camera.main.fieldOfView = CamerfieldOfView;
    }

    public bool m_fog = true;
    public FogMode m_fogMode = FogMode.Linear;
    public float m_fogDensity = 0.1f;
    public float m_fogEndDistance = 100f;
    public Color m_ambientLight = new Color(75f, 100f, 107f, 255f);

    void LateUpdate()
    {
        if (FreeCamera == false)
        {
            // Scrolling forward gives a positive axis and shortens the distance: NowDis 5, axis
            // 0.1, wheelSpeed 1 gives 4.9, clamped to [minDis, maxDis].
            NowDis = NowDis - Input.GetAxis("Mouse ScrollWheel") * wheelSpeed;
            NowDis = Mathf.Clamp(NowDis, minDis, maxDis);
            distance = NowDis;

            if (CameraTarget != null && CameraTarget.transform)
            {
                Vector3 v = -CameraTarget.transform.TransformDirection(Vector3.forward);

                RaycastHit[] hits =null;
                if (AlphaTestTarget != null)
                {

                    // Casts only against the Sceneobject and SceneobjectTerrain layers, with the
                    // ray ending exactly at AlphaTestTarget.
                    hits = Physics.RaycastAll(transform.position  , (AlphaTestTarget.position - transform.position).normalized, Vector3.Distance(AlphaTestTarget.position, transform.position), (1 << LayerMask.NameToLayer("Sceneobject")) + (1 << LayerMask.NameToLayer("SceneobjectTerrain")));

                    if (hits != null && hits.Length > 0)
                    {
                        alphaObjsTmp.Clear();
                        foreach (RaycastHit hit in hits)
                        {
                            ObjAttribute ocon = hit.collider.gameObject.GetComponent<ObjAttribute>();

                            if (ocon != null && ocon._EnableAlphaCheck)
                            {
                                // An object still blocking the view is removed from last frame's
                                // list so it is not restored below; only newly hit objects get
                                // faded.
                                if (lastAlphaObjs != null && lastAlphaObjs.Contains(ocon))
                                {
                                    lastAlphaObjs.Remove(ocon);
                                }
                                else
                                {
                                    ocon.ShowAlpha(alphaValue);
                                }

                                alphaObjsTmp.Add(ocon);
                            }
                        }
                    }

                    // Anything left was faded last frame but no longer blocks the view, so it
                    // returns to full opacity.
                    if (lastAlphaObjs != null && lastAlphaObjs.Count > 0)
                    {
                        foreach (ObjAttribute ocon in lastAlphaObjs)
                        {
                            ocon.ShowAlpha(1f);
                        }
                        lastAlphaObjs.Clear();
                    }

                    // The swap reuses both lists, so the next frame sees this frame's faded set
                    // without allocating.
                    List<ObjAttribute> tmp = lastAlphaObjs;
                    lastAlphaObjs = alphaObjsTmp;
                    alphaObjsTmp = tmp;
                }
            }
            // A factor of 5000 × deltaTime reaches 1 for any frame over 0.2 ms, so the buffer
            // effectively equals distance.
            didtancebuffer = Mathf.Lerp(didtancebuffer, distance, 5000 * Time.deltaTime);

            if (!CameraTarget)
                return;
            float tmpX = this.CameraTarget.eulerAngles.x;
            float tmpY = this.CameraTarget.eulerAngles.y;

            float calcX = m_MainCameraPos.transform.eulerAngles.x;
            float calcY = m_MainCameraPos.transform.eulerAngles.y;

            // LerpAngle eases across the 0/360 wrap along the shorter way; roll is dropped.
            calcX = Mathf.LerpAngle(calcX, tmpX, rotationDamping * Time.deltaTime);
            calcY = Mathf.LerpAngle(calcY, tmpY, rotationDamping * Time.deltaTime);
            Quaternion rotation = Quaternion.Euler(calcX, calcY, 0);

            Vector3 position2 = this.CameraTarget.position;
            // The goal lies behind the target along the eased forward: target at origin, identity
            // rotation and buffer 5 give (0, 0, -5).
            position2 -= rotation * Vector3.forward * this.didtancebuffer;
            this.m_MainCameraPos.transform.position = Vector3.Lerp(this.m_MainCameraPos.transform.position, position2, this.positionDamping * Time.deltaTime);

            if (this.transform.position != this.m_MainCameraPos.transform.position + this.transform.TransformDirection(this.currentCameraPos))
            {
                this.transform.position = Vector3.Lerp(this.transform.position, this.m_MainCameraPos.transform.position + this.transform.TransformDirection(this.currentCameraPos), Time.deltaTime * this.Vibrationvelocity);
            }

            if (this.transform.rotation != this.currentCameraRot)
            {
                // Eases toward the pivot rotation with the shake rotation applied on top.
                this.transform.rotation = Quaternion.Lerp(this.transform.rotation, this.m_MainCameraPos.transform.rotation * this.currentCameraRot, Time.deltaTime * this.Vibrationvelocity);
            }

            // LookAt overrides the eased pivot rotation, and the next frame's LerpAngle starts
            // from these angles.
            m_MainCameraPos.transform.LookAt(CameraTarget);
            m_MainCameraPos.transform.position += m_Yup;
            if (Camera.mainCamera.fieldOfView != currentfieldOfView)
            {
                Camera.mainCamera.fieldOfView = Mathf.Lerp(Camera.mainCamera.fieldOfView, currentfieldOfView, fieldOfViewDamping * Time.deltaTime);
            }
        }
        else
        {
        }

    }
    public void CameraFovdefault()
    {

        currentfieldOfView = defaultfieldOfView;
    }
    public void CameraFov(bool defaultfov)
    {
        if (defaultfov == false)
        {
            currentfieldOfView = defaultfieldOfView;
        }
        else
        {
            currentfieldOfView = changefieldOfView;
        }

    }

    public void CameraFov(float cfov)
    {
        currentfieldOfView = cfov;
    }

    /// <summary>
    /// A damping of 10 gives about 0.16 per frame at 60 fps, so the pivot lags; 1000 makes the
    /// factor reach 1 on most frames.
    /// </summary>
    public void CameraMotionBlur(bool cmb)
    {
        if (cmb)
            positionDamping = 10;
        else
            positionDamping = 1000;
    }

    /// <summary>
    /// The ticks fire every time/10 seconds, so time 1 ticks every 0.1 s about ten times; the
    /// cancels restart any sequence already running.
    /// </summary>
    public void CameraMotionBlur(float time, float pd, float bluramount, float fov)
    {
        MotionBlurTime = time;
        MotionBlurIntervaltime = time / 10.0f;
        currentfieldOfView = fov;
        positionDamping = pd;
        CancelInvoke("MotionBlurOff");
        CancelInvoke("CameraMotionBlurAuto");
        InvokeRepeating("CameraMotionBlurAuto", MotionBlurIntervaltime, MotionBlurIntervaltime);
    }

    void CameraMotionBlurAuto()
    {
        MotionBlurTime -= MotionBlurIntervaltime;
        if (MotionBlurTime < 0)
        {
            InvokeRepeating("MotionBlurOff", 0.0f, 0.1f);
            CancelInvoke("CameraMotionBlurAuto");
        }
    }

    /// <summary>
    /// Keeps repeating every 0.1 s until the next timed CameraMotionBlur call cancels it, raising
    /// positionDamping by 100 each run.
    /// </summary>
    void MotionBlurOff()
    {
        currentfieldOfView = defaultfieldOfView;
        positionDamping += 100;
    }

    /// <summary>
    /// Repeated calls before the reset add up; speed 0.5 gives an ease rate of 2 and a reset after
    /// 0.5 s.
    /// </summary>
    public void CameraVibrationPos(Vector3 Direction, float Range, float speed)
    {
        currentCameraPos += Direction * Range;
        Vibrationvelocity = 1.0f / speed;
        Invoke("CameraPosZero", speed);
    }

    void CameraPosZero()
    {
        currentCameraPos = Vector3.zero;
    }

    public void CameraVibrationRot(Vector3 Direction, float Range, float speed)
    {
        currentCameraRot *= Quaternion.AngleAxis(Range, Direction);
        Vibrationvelocity = 1.0f / speed;
        Invoke("CameraRotZero", speed);
    }

    void CameraRotZero()
    {
        currentCameraRot = Quaternion.identity;
    }

    public void CameraEarthquake(float Magnitude)
    {
        CancelInvoke("Earthquake");
        EarthquakeMagnitude = Magnitude;
        EarthquakePos = Vector3.up;
        EarthquakeRot = Vector3.zero;
        Earthquake();
    }

    Vector3 EarthquakePos = Vector3.zero;
    Vector3 EarthquakeRot = Vector3.zero;
    /// <summary>
    /// Each step flips the magnitude and divides it by 1.4: 1, -0.714, 0.510, -0.364, 0.260,
    /// -0.186, 0.133, then -0.095 falls under 0.1 and the offsets reset 0.1 s later. The ease rate
    /// shrinks with the magnitude.
    /// </summary>
    void Earthquake()
    {
        currentCameraPos = EarthquakePos * EarthquakeMagnitude;
        currentCameraRot = Quaternion.AngleAxis(EarthquakeMagnitude, EarthquakeRot);
        Vibrationvelocity = Mathf.Abs(EarthquakeMagnitude) * 10f;
        EarthquakeMagnitude = -EarthquakeMagnitude / 1.4f;
        if (Mathf.Abs(EarthquakeMagnitude) > 0.1f)
        { Invoke("Earthquake", 0.05f); }
        else { Invoke("CameraPosZero", 0.1f); Invoke("CameraRotZero", 0.1f); }
    }
}
