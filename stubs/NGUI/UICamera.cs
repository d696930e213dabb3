// Stand-in for NGUI's UICamera: written from the game's calls.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    // the camera that sees the UI (the first UICamera's)
    public static Camera currentCamera;

    /// <summary>
    /// Unlike NGUI, never switches to the event's camera.
    /// </summary>
    void Awake()
    {
        if (currentCamera == null) currentCamera = GetComponent<Camera>();
    }

    void OnDestroy()
    {
        if (currentCamera == GetComponent<Camera>()) currentCamera = null;
    }

    public static bool Raycast(Vector3 inPos, out RaycastHit hit)
    {
        hit = new RaycastHit();
        if (currentCamera == null) return false;
        Ray ray = currentCamera.ScreenPointToRay(inPos);
        return Physics.Raycast(ray, out hit, currentCamera.farClipPlane - currentCamera.nearClipPlane, currentCamera.cullingMask);
    }
}
