/*
 * Guide step that types a sequence of messages beside a texture. On enable it loads a guide asset
 * bundle and keeps its textures whose names end in _SAVE; StartTrigger hands firstShowMessage to
 * the label's TypewriterEffect, whose recvMessageObject is this object. Each TypewriterOver starts
 * ShowNextMsg, which waits 3 s and for the bundle, then fades the text to clear over 3 s;
 * TweenColorFinished restores the color and types the next otherTitles entry, swapping the texture
 * when its name differs. After the last entry the step completes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GuideTextureChange : GuideTrigger
{
    // This guide show texture and message.
    public UITexture showImg;

    public UILabel showMessage;

    /// <summary>
    /// The first show texture.
    /// </summary>
    public Texture2D firstShowTexture;

    /// <summary>
    /// The first show message.
    /// </summary>
    public string firstShowMessage;

    public float firstStartTime;
    public float firstEndTime;

    Material new_Material;

    public GuideTextTime[] otherTitles;

    /// <summary>
    /// The guide textures.
    /// </summary>
    private Dictionary<string, Texture2D> guideTextures = new Dictionary<string, Texture2D>();

    /// <summary>
    /// The current show idx.
    /// </summary>
    private int currentShowIdx = 0;
     
    private bool loadTextureSucc = false;

    private Color messageColor;

    void OnEnable()
	{
		// Captured before any fade so TweenColorFinished can restore the label color after each
		// fade to clear.
		messageColor = showMessage.color;

        WWW www = BundleLoad.GetAssetBundle("guide/guide_scene_movie_texture.unity3d", ServerConfig.Instance.version, false);
        StartCoroutine(OnWWWGetAsset(www));
	}

    public IEnumerator OnWWWGetAsset(WWW www)
    {
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            try
            {
                UnityEngine.Object[] texs = www.assetBundle.LoadAll();
                Texture2D[] textures2d = new Texture2D[texs.Length];
                for (int i = 0; i < texs.Length; i++)
                    textures2d[i] = texs[i] as Texture2D;

                foreach (Texture2D texture in textures2d)
                {
                    // Only _SAVE textures are kept, and the first texture with a given name wins;
                    // later duplicates are dropped.
                    if (texture.name.EndsWith("_SAVE") &&
                        !guideTextures.ContainsKey(texture.name))
                        guideTextures.Add(texture.name, texture);
                }
                // Unload(false) releases the bundle but keeps the loaded textures, which the
                // dictionary still references.
                www.assetBundle.Unload(false);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
            // Set whenever the download succeeded, even if extraction threw; after a download
            // error it stays false and ShowNextMsg keeps polling.
            loadTextureSucc = true;
        }
        else
            Debug.LogError("The guide_scene_movie_texture.unity3d was not find, " + www.error);
    }
	
	public override void StartTrigger(GuideModel model = null)
	{
		base.StartTrigger(model);

        TypewriterEffect tw = showMessage.transform.GetComponent<TypewriterEffect>();
        tw.recvMessageObject = gameObject;
        tw.writerTxt = firstShowMessage;
	}

    /// <summary>
    /// Unlike the base completion, this only disables colliders and reports to the guide model
    /// once; no end messages are sent and the object stays active.
    /// </summary>
    public override void OnGuideStepOk()
    {
        Collider[] temp = gameObject.GetComponentsInChildren<Collider>();
        foreach (Collider co in temp)
            co.enabled = false;
        if (collider)
            collider.enabled = false;

        if (m_Triggering)
            m_GuideModel.OnGuideStepOk(this);
        m_Triggering = false;
    }

    System.Collections.IEnumerator transparent(bool showSwicth)
    {
        if (showSwicth)
        {
            for (int i = 0; i < firstStartTime*60; i++)
            {
                // Alpha rises from 0 in firstStartTime*60 frame steps; e.g. 0.5 s gives 30 steps
                // of 1/30 each.
                float Num = i / (firstStartTime * 60);
                new_Material.SetColor("_Color", new Color(1, 1, 1, Num));
                yield return new WaitForSeconds(0);
            }
        }
        else
        {
            for (int i = (int)firstEndTime*60; i > 0; i--)
            {
                float Num = i / (firstEndTime * 60);
                new_Material.SetColor("_Color", new Color(1, 1, 1, Num));
                yield return new WaitForSeconds(0);
            }
            gameObject.SetActive(false);
        }
    }

    void TypewriterOver()
    {
        StartCoroutine(ShowNextMsg());
    }

    System.Collections.IEnumerator ShowNextMsg()
    {
        yield return new WaitForSeconds(3);
        // Polls every 0.3 s until OnWWWGetAsset has finished with a successful download.
        while (!loadTextureSucc)
            yield return new WaitForSeconds(0.3F);

        TweenColor.Begin(showMessage.gameObject, 3, Color.clear);
        UITweener tween = showMessage.gameObject.GetComponent<UITweener>();
        // The receiver is set only when missing, so repeated fades do not re-register the finished
        // callback.
        if (!tween.eventReceiver)
        {
            tween.eventReceiver = gameObject;
            tween.callWhenFinished = "TweenColorFinished";
        }
    }

    void TweenColorFinished()
    {
        showMessage.text = string.Empty;
        showMessage.color = messageColor;

        // currentShowIdx counts shown otherTitles; e.g. with 2 entries, the first two fades show
        // entries 0 and 1 and the third fade completes the step.
        if (currentShowIdx >= otherTitles.Length)
        {
            OnGuideStepOk();
            return;
        }

        GuideTextTime titleInfo = otherTitles[currentShowIdx++];
        // A title naming the first texture keeps the current image; any other name must be a key
        // of a loaded _SAVE texture.
        if (titleInfo.showTextureName != firstShowTexture.name)
            showImg.material.mainTexture = guideTextures[titleInfo.showTextureName];

        TypewriterEffect tw = showMessage.gameObject.AddComponent<TypewriterEffect>();
        tw.recvMessageObject = gameObject;
        tw.charsPerSecond = 10;
        tw.writerTxt = titleInfo.showMessage;
    }

    void OnDestroy()
    {
        // Dropping the dictionary's references lets UnloadUnusedAssets release the textures.
        guideTextures.Clear();
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
}
