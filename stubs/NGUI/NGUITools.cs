// Stand-in for NGUI's NGUITools: written from the game's calls.
using System.Text;
using UnityEngine;

public static class NGUITools
{
    /// <summary>
    /// This stub only holds the last value set; NGUI's clipboard reads and writes the system
    /// clipboard.
    /// </summary>
    public static string clipboard { get; set; }

    // detaches a GameObject first so its parent's child count drops at once, then destroys it
    public static void Destroy(Object obj)
    {
        if (obj == null) return;
        GameObject go = obj as GameObject;
        if (go != null) go.transform.parent = null;
        Object.Destroy(obj);
    }

    public static void SetActive(GameObject go, bool state)
    {
        if (go != null) go.SetActive(state);
    }

    public static void SetLayer(GameObject go, int layer)
    {
        go.layer = layer;
        foreach (Transform t in go.transform) SetLayer(t.gameObject, layer);
    }

    public static Camera FindCameraForLayer(int layer)
    {
        foreach (Camera cam in Camera.allCameras)
            if ((cam.cullingMask & (1 << layer)) != 0) return cam;
        return null;
    }

    // a box over the widget on the object, in its local units
    public static BoxCollider AddWidgetCollider(GameObject go)
    {
        if (go == null) return null;
        BoxCollider box = go.GetComponent<BoxCollider>();
        if (box == null) box = go.AddComponent<BoxCollider>();
        UIWidget w = go.GetComponent<UIWidget>();
        if (w != null)
        {
            Vector2 size = w.relativeSize, off = w.pivotOffset;
            box.size = new Vector3(size.x, size.y, 0f);
            box.center = new Vector3((off.x + 0.5f) * size.x, (off.y - 0.5f) * size.y, 0f);
        }
        return box;
    }

    public static AudioSource PlaySound(AudioClip clip)
    {
        AudioListener listener = Object.FindObjectOfType<AudioListener>();
        // With no AudioListener this stub plays nothing and returns null; NGUI adds a listener to
        // a camera and plays the clip.
        if (clip == null || listener == null) return null;
        AudioSource source = listener.GetComponent<AudioSource>();
        if (source == null) source = listener.gameObject.AddComponent<AudioSource>();
        source.PlayOneShot(clip);
        return source;
    }

    public static void PlaySoundMute(bool mute, GameAudio audio)
    {
        if (audio == null) return;
        foreach (AudioSource source in audio.GetComponentsInChildren<AudioSource>(true)) source.mute = mute;
    }

    // removes the colour codes [rrggbb] and [-]
    public static string StripSymbols(string text)
    {
        if (text == null) return null;
        StringBuilder sb = new StringBuilder(text.Length);
        for (int i = 0; i < text.Length; i++)
        {
            if (text[i] == '[')
            {
                if (i + 2 < text.Length && text[i + 1] == '-' && text[i + 2] == ']') { i += 2; continue; }
                if (i + 7 < text.Length && text[i + 7] == ']' && IsHex(text, i + 1, 6)) { i += 7; continue; }
            }
            sb.Append(text[i]);
        }
        return sb.ToString();
    }

    static bool IsHex(string s, int start, int count)
    {
        for (int i = start; i < start + count; i++)
            if (!System.Uri.IsHexDigit(s[i])) return false;
        return true;
    }
}
