// Stand-in for iTween: MoveTo adds a tween to the GameObject that moves it linearly over time, then sends its oncomplete message.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// Real iTween has many curves and defaults to easeOutExpo; this stub always moves linearly and
    /// ignores any easetype key.
    /// </summary>
    public enum EaseType
    {
        linear
    }

    private Hashtable m_Args;
    private Vector3 m_From;
    private Vector3 m_To;
    private bool m_IsLocal;
    private float m_Delay;
    private float m_Duration;
    private float m_Elapsed;
    private bool m_Started;

    // Keys are case-insensitive, as iTween reads them ("EaseType" or "easetype").
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[((string)args[i]).ToLowerInvariant()] = args[i + 1];
        }
        return table;
    }

    // Keys used: position (or x/y/z), time or speed, delay, islocal, oncomplete, oncompletetarget, oncompleteparams.
    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.m_Args = args;
        tween.m_IsLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
        tween.m_Delay = GetFloat(args, "delay", 0f);
    }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            Destroy(tween);
        }
    }

    void Update()
    {
        m_Elapsed += Time.deltaTime;
        if (m_Elapsed < m_Delay)
        {
            return;
        }
        if (!m_Started)
        {
            Begin();
        }
        float t = m_Duration > 0f ? Mathf.Clamp01((m_Elapsed - m_Delay) / m_Duration) : 1f;
        SetPosition(Vector3.Lerp(m_From, m_To, t));
        if (t >= 1f)
        {
            Destroy(this);
            Complete();
        }
    }

    private void Begin()
    {
        m_Started = true;
        m_From = m_IsLocal ? transform.localPosition : transform.position;
        if (m_Args.ContainsKey("position"))
        {
            m_To = (Vector3)m_Args["position"];
        }
        else
        {
            m_To = new Vector3(GetFloat(m_Args, "x", m_From.x), GetFloat(m_Args, "y", m_From.y), GetFloat(m_Args, "z", m_From.z));
        }
        float speed = GetFloat(m_Args, "speed", 0f);
        m_Duration = speed > 0f ? Vector3.Distance(m_From, m_To) / speed : GetFloat(m_Args, "time", 1f);
    }

    private void SetPosition(Vector3 position)
    {
        if (m_IsLocal)
        {
            transform.localPosition = position;
        }
        else
        {
            transform.position = position;
        }
    }

    private void Complete()
    {
        if (!m_Args.ContainsKey("oncomplete"))
        {
            return;
        }
        GameObject receiver = m_Args.ContainsKey("oncompletetarget") ? (GameObject)m_Args["oncompletetarget"] : gameObject;
        if (m_Args.ContainsKey("oncompleteparams"))
        {
            receiver.SendMessage((string)m_Args["oncomplete"], m_Args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            receiver.SendMessage((string)m_Args["oncomplete"], SendMessageOptions.DontRequireReceiver);
        }
    }

    private static float GetFloat(Hashtable args, string key, float fallback)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
    }
}
