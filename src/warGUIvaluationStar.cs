/*
 * One rating star. Awake shows the empty background and hides the filled star. myStatus activates
 * the object, shows the filled star only when _switch is true, and plays the legacy animation.
 */
using UnityEngine;

public class warGUIvaluationStar : MonoBehaviour
{
    public UISprite m_star_bg;
    public UISprite m_star;

    void Awake()
    {
        m_star_bg.gameObject.SetActive(true);
        m_star.gameObject.SetActive(false);
    }

    public void myStatus( bool _switch )
    {
        this.gameObject.SetActive(true);
        if ( _switch )
        {
            m_star.gameObject.SetActive(true);
        }
        else
        {
            m_star.gameObject.SetActive(false);
        }
        this.gameObject.animation.Play();
    }
}
