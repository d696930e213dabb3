/*
 * Plays sounds by name through the object's AudioSource. A name is matched first through the
 * paired name and clip arrays, then against clip asset names. A one-shot positional variant
 * bypasses the source.
 */
using UnityEngine;

/// <summary>
/// 音效控制: m_SoundNames[i] 对应 m_SoundsClip[i], 用物体上的 AudioSource 播放
/// </summary>
public class SoundControl : MonoBehaviour
{
    public string[] m_SoundNames = new string[0];
    public AudioClip[] m_SoundsClip = new AudioClip[0];

    public AudioClip FindClip(string soundName)
    {
        // Only indices present in both arrays are paired, so extra entries in the longer array
        // never match here.
        for (int i = 0; i < m_SoundNames.Length && i < m_SoundsClip.Length; i++)
        {
            if (m_SoundNames[i] == soundName)
            {
                return m_SoundsClip[i];
            }
        }
        // Fallback lookup: the first clip whose asset name equals soundName.
        foreach (AudioClip clip in m_SoundsClip)
        {
            if (clip && clip.name == soundName)
            {
                return clip;
            }
        }
        return null;
    }

    public void PlaySound(string soundName)
    {
        PlaySound(FindClip(soundName));
    }

    public void PlaySound(AudioClip clip)
    {
        AudioSource source = audio;
        // An unknown name gives a null clip, and nothing plays. The same happens when the object
        // has no AudioSource.
        if (clip == null || source == null)
        {
            return;
        }
        // This replaces whatever clip the source held, stopping the sound it was playing.
        source.clip = clip;
        source.Play();
    }

    public void PlaySoundAtPoint(AudioClip clip)
    {
        if (clip != null)
        {
            // Plays at the object's current position without using or interrupting its
            // AudioSource.
            AudioSource.PlayClipAtPoint(clip, transform.position);
        }
    }
}
