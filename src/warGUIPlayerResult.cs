/*
 * Shows a player's result honours. Awake hides the honour icons, ShowResultIcon activates the icon
 * for a playerHornor value and plays this object's animation and sound, and showMvp toggles the
 * crown. The static inst is set in Awake, so the last instance to wake is the one returned.
 */
using UnityEngine;

public class warGUIPlayerResult : MonoBehaviour
{
    public GameObject m_Mvp;
    public GameObject m_Killing;
    public GameObject m_Saveing;
    public GameObject m_Deforming;
    public GameObject m_Crown;

    public static warGUIPlayerResult inst;
    public static warGUIPlayerResult instance { get { return inst; } }

    void Awake()
    {
        inst = this;
        hidePanel(m_Mvp);
        hidePanel(m_Killing);
        hidePanel(m_Killing);
        hidePanel(m_Saveing);
        hidePanel(m_Deforming);
    }

    void hidePanel( GameObject obj )
    {
        if ( obj != null )
        {
            obj.SetActive(false);
        }
    }

    /// <summary>
    /// Only activates icons, so those shown earlier stay visible and several honours can appear
    /// together. PH_HELP maps to m_Deforming, and other unlisted values show nothing and play
    /// nothing.
    /// </summary>
    public void ShowResultIcon( PlayerInfo.playerHornor type )
    {
        GameObject l_Obj = null;
        switch ( type )
        {
            case PlayerInfo.playerHornor.PH_HELP:
                l_Obj = m_Deforming;
                break;
            case PlayerInfo.playerHornor.PH_KILL:
                l_Obj = m_Killing;
                break;
            case PlayerInfo.playerHornor.PH_MVP:
                l_Obj = m_Mvp;
                break;
            case PlayerInfo.playerHornor.PH_SAVE:
                l_Obj = m_Saveing;
                break;
            default:
                break;
        }
        if ( l_Obj != null )
        {
            l_Obj.SetActive(true);
            if ( this.gameObject )
            {
                this.gameObject.animation.Play();
                this.gameObject.audio.Play();
            }
        }
    }

    public void showMvp( bool key )
    {
        if ( key )
        {
            m_Crown.SetActive(true);
        }
        else
        {
            m_Crown.SetActive(false);
        }
    }
}
