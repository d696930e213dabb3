/*
 * Freezes game time, and Resume restores the scale saved by the last Pause, which is shared across
 * all instances.
 */
using UnityEngine;

public class PauseGame : MonoBehaviour
{
    static float oldTimeScale = 1;
    public void Pause()
    {
        oldTimeScale = Time.timeScale;
        Time.timeScale = 0f;
    }

    public void Resume()
    {
        Time.timeScale = oldTimeScale;
    }
}
