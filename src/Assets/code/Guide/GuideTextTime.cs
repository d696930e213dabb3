/*
 * Data-only component holding a texture name, a message, and start and end times.
 */
using UnityEngine;

public class GuideTextTime : MonoBehaviour
{
    public string showTextureName;
    public string showMessage;
    public float startTime;
    public float endTime;
}
