/*
 * Match result icon registered in warGUI.GuiObj under myKey. The three icons start hidden, and
 * StartAccount shows the one for the integer result cast to GameOverState, then plays the
 * GUI_Anim_ScalIcon animation.
 */
using UnityEngine;

public class warGUIresultIcon : warGUI
{
    public GameObject Icon_Win;
    public GameObject Icon_Lose;
    public GameObject Icon_Draw;

    void Awake()
    {
        if ( myKey != null )
        {
            warGUI.GuiObj.Add(myKey, this.gameObject);
        }
    }

    void Start()
    {
        Icon_Draw.SetActive(false);
        Icon_Lose.SetActive(false);
        Icon_Win.SetActive(false);
    }

    public void StartAccount( int result )
    {
        GameOverState l_State = (GameOverState)result;
        GameObject l_Icon = null;
        switch ( l_State )
        {
            case GameOverState.GOS_Draw:
                l_Icon = Icon_Draw;
                break;
            case GameOverState.GOS_Lose:
                l_Icon = Icon_Lose;
                break;
            case GameOverState.GOS_Win:
                l_Icon = Icon_Win;
                break;
            default:
                break;
        }
        // A value other than Draw, Lose or Win leaves l_Icon null; the exception is caught and
        // logged, and the animation is not played.
        try
        {
            l_Icon.SetActive(true);
            this.gameObject.animation.Play("GUI_Anim_ScalIcon");
        }
        catch
        {
            Debug.Log("+++++++++++++++++++++++++ resulticon err");
        }
    }
}
