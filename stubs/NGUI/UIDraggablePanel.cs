// Stand-in for NGUI's UIDraggablePanel: written from the game's calls. Moves its contents; can go back to the start.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
    [SerializeField] Vector3 mStart;
    [SerializeField] bool mHasStart;

    void Awake()
    {
        if (!mHasStart) { mStart = transform.localPosition; mHasStart = true; }
    }

    // where the contents sit unscrolled, in the parent's space: the view's centre
    internal Vector3 startPosition { get { Awake(); return mStart; } }

    public void MoveRelative(Vector3 relative)
    {
        Awake();
        transform.localPosition += relative;
    }

    /// <summary>
    /// NGUI resets from content bounds instead.
    /// </summary>
    public void ResetPosition()
    {
        Awake();
        transform.localPosition = mStart;
    }
}
