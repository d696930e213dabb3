// Stand-in for NGUI's UITexture: written from the game's calls.
using UnityEngine;

public class UITexture : UIWidget
{
    [SerializeField] Texture mTexture;
    [SerializeField] Material mMaterial;

    public Material material { get { return mMaterial; } set { mMaterial = value; } }
    public Shader shader
    {
        get { return mMaterial == null ? null : mMaterial.shader; }
        set
        {
            // a copy of its own, so textures sharing the material keep theirs
            Material m = mMaterial != null ? new Material(mMaterial) : new Material(value);
            m.shader = value;
            mMaterial = m;
        }
    }
    public Texture mainTexture
    {
        get { return mTexture != null ? mTexture : (mMaterial == null ? null : mMaterial.mainTexture); }
        set { mTexture = value; }
    }

    public override void MakePixelPerfect()
    {
        Texture t = mainTexture;
        if (t != null) cachedTransform.localScale = new Vector3(t.width, t.height, 1f);
        base.MakePixelPerfect();
    }
}
