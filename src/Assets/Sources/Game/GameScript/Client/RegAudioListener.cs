using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class RegAudioListener : MonoBehaviour
{
    public RegAudioListener()
    { }

    /// <summary>
    /// Set in Awake. Every static method reads inst, so calling one before this component's Awake
    /// throws a NullReferenceException.
    /// </summary>
    private static RegAudioListener inst;

    private List<GameAudio> allRegListener = new List<GameAudio>();

    private void Awake()
    {
        inst = this;
    }

    /// <summary>
    /// opened the audio of allRegListener according to the param
    /// </summary>
    /// <param name="enable">if true opened the audio else closed</param>
    public static void OpenAudio(bool enable,GameAudio.SOUND_TYPE soundType)
    {
        foreach (GameAudio clz in inst.allRegListener)
        {
            // ALL matches every registered audio whatever its own soundType; any other value
            // matches only audio of that exact type.
            if (clz.soundType == soundType || soundType == GameAudio.SOUND_TYPE.ALL)
            {
                clz.AudioActive(enable);
            }
        }
    }

    /// <summary>
    /// set the volume of allRegListener according to the param
    /// </summary>
    /// <param name="volume">float 0-1 </param>
    public static void SetVolume(float volume, GameAudio.SOUND_TYPE soundType)
    {
        foreach (GameAudio clz in inst.allRegListener)
        {
            if (clz.soundType == soundType || soundType == GameAudio.SOUND_TYPE.ALL)
            {
                clz.SetVolume(volume);
            }
        }
    }

    public static void RegAudio(GameAudio regClz)
    {
        // Duplicates are not checked. An audio added twice is visited twice, and UnRegAudio
        // removes only one entry.
        inst.allRegListener.Add(regClz);
    }

    public static void UnRegAudio(GameAudio regClz)
    {
        inst.allRegListener.Remove(regClz);
    }
    
    void OnApplicationFocus(bool isFocus)
    {
        foreach (GameAudio clz in inst.allRegListener)
        {
            // Losing focus mutes every registered audio and regaining focus unmutes it, whatever
            // its soundType.
            NGUITools.PlaySoundMute(!isFocus, clz);
        }
    }
}
