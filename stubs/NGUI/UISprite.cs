// Stand-in for NGUI's UISprite (with the game's fillAmount): written from the game's calls.
using UnityEngine;

public class UISprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled }

    [SerializeField] string mSpriteName;
    [SerializeField] float mFillAmount = 1f;

    public virtual Type type { get { return Type.Simple; } }
    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
    // border padding of the sprite in its atlas (none is kept here)
    public Vector4 relativePadding { get { return Vector4.zero; } }
}
