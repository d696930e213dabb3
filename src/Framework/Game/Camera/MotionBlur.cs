/*
 * Motion blur image effect built on ImageEffectBase; its Start and OnDisable overrides replace the
 * base shader check and material cleanup with empty bodies.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent (typeof(Camera))]
[AddComponentMenu("Image Effects/Motion Blur (Color Accumulation)")]
public class MotionBlur : ImageEffectBase {
	public float blurAmount = 0.8f;
	public bool extraBlur = false;
	private RenderTexture accumTexture;
	
	protected override void Start()
	{
	}
	
	protected override void OnDisable() {
	}

    void OnRenderImage (RenderTexture source, RenderTexture destination) {
	}
}
