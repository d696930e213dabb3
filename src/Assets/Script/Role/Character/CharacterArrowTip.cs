/*
 * Shows or hides this object and, while shown, turns it every frame to face a target on the
 * horizontal plane, either a followed Transform or a fixed point. The two-argument ShowArrow
 * overloads clear the other kind of target, and Update prefers the Transform when both are set.
 * Awake starts the object hidden.
 */
using UnityEngine;

public class CharacterArrowTip : MonoBehaviour 
{
    private Transform m_TTrans = null;
    /// <summary>
    /// Vector3.zero means "no point target", so a target exactly at the origin is not tracked.
    /// </summary>
    private Vector3 m_Tpos = new Vector3(0,0,0);
	void Awake () 
	{
		gameObject.SetActive(false);
	}

	public void ShowArrow(bool show)
	{
		// Showing keeps any earlier target, while hiding clears both.
		gameObject.SetActive(show);
        if (!show)
        {
            m_Tpos = Vector3.zero;
            m_TTrans = null;
        }
	}
    public void ShowArrow(bool show,Vector3 tpos)
    {
        gameObject.SetActive(show);
        if (show)
        {
            m_Tpos = tpos;
        }
        else
        {
            m_Tpos = Vector3.zero;
        }
        m_TTrans = null;
    }
    public void ShowArrow(bool show, Transform tTrans)
    {
        gameObject.SetActive(show);
        if (show)
        {
            m_TTrans = tTrans;
        }
        else
        {
            m_TTrans = null;
        }
        m_Tpos = Vector3.zero;
    }

	void Update() 
    {
        if (m_TTrans != null )
        {
            // The target's height is replaced with this object's own, so the arrow only turns
            // around the vertical axis.
            Vector3 pos = new Vector3(m_TTrans.position.x, transform.position.y, m_TTrans.position.z);
            gameObject.transform.LookAt(pos);
        }
        else if (m_Tpos != Vector3.zero)
        {
            Vector3 pos = new Vector3(m_Tpos.x, transform.position.y, m_Tpos.z);
            gameObject.transform.LookAt(pos);
        }
	}
}
