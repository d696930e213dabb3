/*
 * Holds a group ID, a scene-object state and the ScenesObjControl passed to the constructor.
 */
using UnityEngine;
using static StaticData;
using GameProtocol;
using LitJson;

public class ScenesObjGroup
{
    public int m_GroupID;
    public ScenesEffectObjState m_State;
    private ScenesObjControl m_Control;

    public ScenesObjGroup(ScenesObjControl control, int group)
    {
        m_Control = control;
        m_GroupID = group;
    }
}
