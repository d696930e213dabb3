// Stand-in for NGUI's UIPanel: written from the game's calls.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    [SerializeField] float mAlpha = 1f;

    public bool showInPanelTool = true;
    public Transform cachedTransform { get { return transform; } }
    public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
}
