using UnityEngine;

/// <summary>
/// 飞行物音效: 发射, 跟随, 蓄力, 命中, 爆炸, 按 m_SoundNames 里的名字播放
/// </summary>
public class PieceSoundControl : SoundControl
{
    /// <summary>
    /// Each handler passes a fixed name to PlaySound, so renaming a literal changes which sound it
    /// asks for.
    /// </summary>
    public void OnPieceStart()
    {
        PlaySound("start");
    }

    public void OnPieceFollow()
    {
        PlaySound("follow");
    }

    public void OnPieceStoreUp()
    {
        PlaySound("store_up");
    }

    public void OnPieceHit()
    {
        PlaySound("hit");
    }

    public void OnPieceExplosion()
    {
        PlaySound("explosion");
    }

    public void OnPieceExplosionHit()
    {
        PlaySound("explosion_hit");
    }
}
