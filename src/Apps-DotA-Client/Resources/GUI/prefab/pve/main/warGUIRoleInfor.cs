/*
 * Holds the HP and MP sliders and the head texture of one role card.
 */
using UnityEngine;

public class warGUIRoleInfor : MonoBehaviour
{
    public UISlider _HpProgressbar;
    public UISlider _MpProgressbar;
    public UITexture _HeadIcon;
}
