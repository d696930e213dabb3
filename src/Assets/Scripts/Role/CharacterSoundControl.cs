/*
 * Gives each character sound event a parameterless method that plays the inherited sound by a
 * fixed name, so callers need not know the names.
 */
using UnityEngine;

/// <summary>
/// 角色音效: 受击, 脚步, 变身, 复活, 按 m_SoundNames 里的名字播放
/// </summary>
public class CharacterSoundControl : SoundControl
{
    public void OnHit()
    {
        PlaySound("hit");
    }

    public void OnWalk()
    {
        PlaySound("walk");
    }

    public void OnWalkLeft()
    {
        PlaySound("walk_left");
    }

    public void OnWalkRight()
    {
        PlaySound("walk_right");
    }

    public void OnChangeToAnimal()
    {
        PlaySound("change_to_animal");
    }

    public void OnResurrection()
    {
        PlaySound("resurrection");
    }
}
