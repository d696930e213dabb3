/*
 * Shows one of three result sprites (win, lose or draw) when a match ends. Awake registers the
 * object in GuiObj under myKey when that key is set, and hides all three sprites, so StartAccount
 * only has to switch one on.
 */
using UnityEngine;

public class HintresultIcon : warGUI {

    public UISprite Icon_Win;
    public UISprite Icon_Lose;
    public UISprite Icon_Draw;

    void Awake() {
        if (null != myKey) {
            GuiObj.Add(myKey, this.gameObject);
        }
        Icon_Draw.gameObject.SetActive(false);
        Icon_Lose.gameObject.SetActive(false);
        Icon_Win.gameObject.SetActive(false);
    }

    void Start() {

    }

    public void StartAccount(int result) {
        // The int is cast straight to GameOverState, and only GOS_Draw, GOS_Lose and GOS_Win pick
        // a sprite.
        GameOverState state = (GameOverState)result;
        UISprite Icon = null;
        switch (state) {
            case GameOverState.GOS_Draw:
                Icon = Icon_Draw;
                break;
            case GameOverState.GOS_Lose:
                Icon = Icon_Lose;
                break;
            case GameOverState.GOS_Win:
                Icon = Icon_Win;
                break;
            default:
                break;
        }
        // Any other value leaves Icon null; the exception that follows is caught and logged
        // instead of reaching the caller.
        try {
            Icon.gameObject.SetActive(true);
        } catch (System.Exception) {
            Debug.Log("==========StartAccount================try");
        }
    }

}
