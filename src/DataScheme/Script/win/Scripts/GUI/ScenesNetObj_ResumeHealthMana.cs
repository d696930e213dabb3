/*
 * Extends ScenesNetObj_Collider with the tunable fields m_ResumeHPPerSec, m_ResumeMPPerSec and
 * m_SvrCheckCollider, adding no logic of its own.
 */
using UnityEngine;
using LitJson;
using GameProtocol;
using static StaticData;

public class ScenesNetObj_ResumeHealthMana : ScenesNetObj_Collider
{
    public float m_ResumeHPPerSec = 0.01f;
    public float m_ResumeMPPerSec = 0.01f;

    public bool m_SvrCheckCollider = false;

    void Start()
    {
    }
}
