/*
 * Gives a widget a press and hover effect driven by NGUI's OnPress and OnHover messages. When
 * openAssociate is set, it hands the event and its key to a UIEffectAssociate found on this object
 * or a parent instead.
 */
using UnityEngine;

public enum PLAY_TYPE
{
    PRESS,
    HOVER,
}

/// <summary>
/// 控件的按钮效果: 按下时缩小, 悬停时变色; openAssociate 时交给父节点上的 UIEffectAssociate 按 key 一起播放
/// </summary>
public class UIEffectCommon : MonoBehaviour
{
    public string key;
    public bool openAssociate;
    public Vector3 pressedScale = new Vector3(0.9f, 0.9f, 1.0f);
    public Color hoverColor = Color.yellow;

    private bool m_Saved;
    private Vector3 m_Scale;
    private Color m_Color;

    void OnPress(bool isPressed)
    {
        Play(isPressed, PLAY_TYPE.PRESS);
    }

    void OnHover(bool isOver)
    {
        Play(isOver, PLAY_TYPE.HOVER);
    }

    private void Play(bool on, PLAY_TYPE type)
    {
        UIEffectAssociate associate = openAssociate ? GetComponentInParent<UIEffectAssociate>() : null;
        if (associate)
        {
            associate.PlayNow(key, on, type);
        }
        else
        {
            PlayEffect(on, type);
        }
    }

    public void PlayEffect(bool on, PLAY_TYPE type)
    {
        UIWidget widget = GetComponent<UIWidget>();
        // The scale and colour before the first effect are saved once, so releasing or leaving
        // always restores them; later changes made elsewhere are not seen.
        if (!m_Saved)
        {
            m_Saved = true;
            m_Scale = transform.localScale;
            m_Color = widget ? widget.color : Color.white;
        }

        switch (type)
        {
            case PLAY_TYPE.PRESS:
                // Example: scale (2, 2, 1) with pressedScale (0.9, 0.9, 1) becomes (1.8, 1.8, 1)
                // while held.
                transform.localScale = on ? Vector3.Scale(m_Scale, pressedScale) : m_Scale;
                break;
            case PLAY_TYPE.HOVER:
                if (widget)
                {
                    widget.color = on ? hoverColor : m_Color;
                }
                break;
        }
    }
}
