// Stand-in for NGUI's UIWidget: written from the game's calls.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    [SerializeField] Color mColor = Color.white;
    [SerializeField] Pivot mPivot = Pivot.Center;

    public Transform cachedTransform { get { return transform; } }
    public Color color { get { return mColor; } set { mColor = value; } }
    public float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }
    public Pivot pivot { get { return mPivot; } set { mPivot = value; } }

    // size in local units (the transform's scale gives pixels)
    public virtual Vector2 relativeSize { get { return Vector2.one; } }

    // left edge = x * width, top edge = y * height, from the pivot
    public Vector2 pivotOffset
    {
        get
        {
            int p = (int)mPivot;
            return new Vector2(-0.5f * (p % 3), 0.5f * (p / 3));
        }
    }

    public virtual void MakePixelPerfect()
    {
        Vector3 p = cachedTransform.localPosition;
        cachedTransform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
    }
}
