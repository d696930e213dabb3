/*
 * Links UI effects that belong to the same split rich text. Effects are registered under a
 * RichText UUID on a component of the parent, and PlayNow replays a press or hover state on every
 * effect stored under the given key.
 */
using UnityEngine;
using System.Collections.Generic;

//效果同按钮效果 
public class RichTextEvent : UIEffectAssociate
{
    /// <summary>
    /// Each UUID maps to the effects registered with it, kept in registration order.
    /// </summary>
    Dictionary<string, List<UIEffectCommon>> sameEventTxt = new Dictionary<string, List<UIEffectCommon>>();

    void Awake()
    {
    }

    public void SetSameNodeEvent(string uuid, UIEffectCommon effect)
    {
        List<UIEffectCommon> same = null;
        if (!sameEventTxt.TryGetValue(uuid, out same))
        {
            same = new List<UIEffectCommon>();
            sameEventTxt.Add(uuid, same);
        }
        same.Add(effect);
        effect.key = uuid;
        effect.openAssociate = true; //打开内部关联
    }

    public override void PlayNow(string key, object arg, PLAY_TYPE type)
    {
        List<UIEffectCommon> same = null;
        if (sameEventTxt.TryGetValue(key, out same))
        {
            foreach (var effect in same)
            {
                switch (type)
                {
                    // arg must be a boxed bool; any other play type does nothing.
                    case PLAY_TYPE.PRESS:
                        effect.PlayEffect((bool)arg, type);
                        break;
                    case PLAY_TYPE.HOVER:
                        effect.PlayEffect((bool)arg, type);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// 挂载节点必须处于激活状态
    /// </summary>
    public static void Init(Transform parent,RichText rt,UIEffectCommon currentEffectCommon)
    {  
        // Without an effect there is nothing to link. A RichTextEvent already on the parent is
        // reused, so all pieces under that parent share one map.
        if (currentEffectCommon)
        {
            RichTextEvent richEvent = parent.GetComponent<RichTextEvent>();
            if (!richEvent)
            {
                richEvent = parent.gameObject.AddComponent<RichTextEvent>();
            }
            richEvent.SetSameNodeEvent(rt.UUID, currentEffectCommon);
        }
    }
}
