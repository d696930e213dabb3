/*
 * Holds a character's name label, HP and MP fill sprites, and portrait.
 */
using UnityEngine;

public class warGUICharacterInf : MonoBehaviour
{
    public UILabel myName;//自身名字

    public UIFilledSprite MPEnergy;//自己魔法值
    public UIFilledSprite HPEnergy;//自己的血条

    public UITexture CharacterIcon;//头像
}
