/*
 * Sets the scene ambient light and points this camera at the shared render texture from
 * Model3DShareLink, so the SHARE instance must already have woken.
 */
using UnityEngine;

public class CharacterRenderTextrue : MonoBehaviour
{
    public Color m_ambientLight = new Color(75f, 100f, 107f, 255f);
    void Start()
    {
        RenderSettings.ambientLight = m_ambientLight;
        this.camera.targetTexture = Model3DShareLink.takeMaterial() ;
        this.camera.targetTexture.name = "3D_model";
        this.camera.enabled = false;
        this.camera.enabled = true;
    }
}
