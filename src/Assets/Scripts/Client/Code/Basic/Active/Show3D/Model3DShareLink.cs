/*
 * Shares one 384 by 384 render texture with a 24-bit depth buffer. The SHARE instance creates it
 * in Awake, and TAKE instances put it on their UITexture in Start. This relies on the SHARE
 * instance waking before any reader starts.
 */
using UnityEngine;

public class Model3DShareLink : MonoBehaviour {
    public enum  SHARE_TYPE
    { 
        SHARE,
        TAKE
    }
    public SHARE_TYPE share;
    RenderTexture characterPic;
    static Model3DShareLink shareInst;
	void Awake () {
        if (share == SHARE_TYPE.SHARE)
        {
            shareInst = this;
            characterPic = new RenderTexture(384, 384, 24);
        }
	}

    void Start()
    {
        if (share == SHARE_TYPE.TAKE)
            GetComponent<UITexture>().mainTexture = takeMaterial();
    }

    public static RenderTexture takeMaterial()
    {
        return shareInst.characterPic;
    }
}
