/*
 * Registers each guide display object in a static name-to-GameObject table on Awake, and blinks
 * red-circle sprites on request. PlayGuideRedCircleAnimation is the entry point: for a component
 * marked isRedCircle that also has a UISprite, it starts or stops a repeating
 * PlayRedCircleAnimation call on that object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuideDisplayControl : MonoBehaviour
{
    /// <summary>
    /// Keys drop any "(Clone)" suffix, so a clone shares its source's key. Dictionary.Add throws on
    /// a duplicate key, which Awake catches and logs, so the first object registered under a name
    /// keeps it.
    /// </summary>
    public static IDictionary<string, GameObject> names = new Dictionary<string, GameObject>();
    public bool isRedCircle;

    UISprite sprite;
    int animationCnt = 0;

    void Awake()
    {
        try
        {
            names.Add(transform.name.Replace("(Clone)", string.Empty), gameObject);
        }
        catch
        {
            Debug.Log("==================== " + gameObject.name);
        }
    }

    public static void PlayGuideRedCircleAnimation(GameObject obj, bool play)
    {
        // obj must carry a GuideDisplayControl; otherwise tmpControl is null and the next line
        // throws.
        GuideDisplayControl tmpControl = obj.GetComponent<GuideDisplayControl>();

        if (tmpControl.isRedCircle)
        {
            tmpControl.sprite = obj.GetComponent<UISprite>();

            if (tmpControl.sprite)
            {
                if (play)
                {
                    tmpControl.InvokeRepeating("PlayRedCircleAnimation", 0.1f, 0.3f);
                }
                else
                {
                    tmpControl.CancelInvoke("PlayRedCircleAnimation");
                    tmpControl.sprite.enabled = false;
                    tmpControl.animationCnt = 0;
                }
            }
        }
    }

    void PlayRedCircleAnimation()
    {
        // Alternates on each 0.3 s tick: count 0 shows the sprite and becomes 1, and count 1 hides
        // it and wraps back to 0, giving a 0.6 s blink cycle.
        sprite.enabled = (animationCnt == 0 ? true : false);

        if (++animationCnt > 1)
        {
            animationCnt = 0;
        }
    }
}
