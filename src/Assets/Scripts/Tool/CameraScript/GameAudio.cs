/*
 * Abstract audio component base holding clips and a sound category; AudioActive and SetVolume are
 * empty virtual hooks for subclasses to override.
 */
using UnityEngine;

public abstract class GameAudio : MonoBehaviour
{
	public AudioClip[] clip;
	public enum SOUND_TYPE
	{
		NONE,//音效不受ALL的控制
		ALL,
		LOBBY_BACKGROUP_SOUND,
		LOBBY_EFFECT_SOUND
	}
	
	/// <summary>
    /// 音效开关开启时会调用
	/// </summary>
	public virtual void AudioActive(bool enable)
	{
	}
	
	/// <summary>
    /// 设置音效音量时调用
	/// </summary>
	public virtual void SetVolume(float volume)
	{
	}
	
	public SOUND_TYPE soundType;
}
