/*
 * Switches the looping PVE background music between a waiting clip and a combat clip, played at
 * the background-music volume from the settings.
 */
using UnityEngine;

/// <summary>
/// PVE背景音乐: m_SoundsClip[0] 等待下一波时, m_SoundsClip[1] 战斗时, 循环播放, 音量取设置里的背景音乐
/// </summary>
public class PveBackgroundAudioControl : SoundControl
{
    public const int WAIT_AUDIO = 0;
    public const int COMBAT_AUDIO = 1;

    public void WaitAudioPlay()
    {
        PlayBackground(WAIT_AUDIO);
    }

    public void CombatAudioPlay()
    {
        PlayBackground(COMBAT_AUDIO);
    }

    private void PlayBackground(int index)
    {
        AudioSource source = audio;
        if (source == null || index >= m_SoundsClip.Length)
        {
            return;
        }
        // Asking for the clip that is already playing does nothing, so repeated calls do not
        // restart the music.
        if (source.clip == m_SoundsClip[index] && source.isPlaying)
        {
            return;
        }
        source.loop = true;
        source.volume = SetUpHelper.Instance.BgMusicValue;
        PlaySound(m_SoundsClip[index]);
    }
}
