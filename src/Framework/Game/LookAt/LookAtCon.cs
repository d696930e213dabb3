/*
 * Mouse look: each Update while getUserInput is set, Mouse X yaws this transform and records its
 * direction for GetLorR. Mouse Y builds a clamped pitch that is written to the object set through
 * GetLookAtX.
 */
using UnityEngine;

public class LookAtCon : MonoBehaviour
{

    public float mouseX;
    public float mouseY;






    private float rotationY = 0F;

    int RorL;//1=右，-1=左

    public GameObject m_HitPosition;
    public GameObject m_ShootPosition;
    public GameObject m_TargetPosition;
    GameObject LookAtX;

    public float sensitivityX = 1.0f;
    public float sensitivityY = 1.0f;

    public float minimumY = 15.0f;
    public float maximumY = 45.0f;

    public void GetLookAtX(GameObject Cx)
    {
        LookAtX = Cx;
    }

    public bool getUserInput = true;

    void Start()
    {
        // Make the rigid body not change rotation
        if (GetComponent<Rigidbody>())
            GetComponent<Rigidbody>().freezeRotation = true;
    }

    void Update()
    {
        if (getUserInput)
        {
            mouseX = Input.GetAxis("Mouse X");
            mouseY = Input.GetAxis("Mouse Y");
            transform.Rotate(0, mouseX * sensitivityX, 0);


            if (mouseX > 0)
            {
                RorL = 1;
            }
            else if (mouseX < 0)
            {
                RorL = -1;
            }
            else
            {
                // 0 when the mouse has no horizontal movement this frame.
                RorL = 0;
            }
            rotationY += mouseY * sensitivityY;
            // Accumulated pitch stays within [minimumY, maximumY], 15 to 45 degrees by default.
            rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
            // GetLookAtX must have been called first; the pitch is negated so that moving the
            // mouse up tilts the object upward.
            LookAtX.transform.localEulerAngles = new Vector3(-rotationY, 0, 0);
        }


    }


    void OnMouseDown()
    {


    }

    public int GetLorR()
    {
        return RorL;
    }








}
