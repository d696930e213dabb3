/*
 * Base for per-group scene-object logic: it pairs a group ID with its ScenesNetObjBase owner, and
 * subclasses override GroupDestroyed.
 */
using UnityEngine;

public class ScenesObjGroupBase
{
    public int m_GroupID;
    protected ScenesNetObjBase m_Control;
    public ScenesObjGroupBase(ScenesNetObjBase control, int group)
    {
        m_Control = control;
        m_GroupID = group;
    }

    public ScenesObjGroupBase()
    {
    }

    public virtual void GroupDestroyed()
    {
    }
    //Set Values
    public void SetGroupAndControl(ScenesNetObjBase control, int group)
    {
        m_Control = control;
        m_GroupID = group;
    }
}
