/*
 * Lobby card that shows the player's selected hero icon. On click, it sets SelectHero's static
 * state to the player's own selected avatar at position 1 and then opens the hero selection panel.
 */
using UnityEngine;
using JALMENO.RPC;
using static GameValueDefine;

public class SelectHeroCard : UWindowNode
{
    public GameObject heroCard;

    public GameObject selectHeroPanel;

    public UITexture heroTexture;


    private void OnSelectHeroClick(GameObject go)
    {
        SelectHero.selectHero = UserDataHelper.GetPrivateUserData().selectAvatar;
        SelectHero.pos = 1;
        SelectHero.isSelf = true;

        selectHeroPanel.SetActive(true);
    }
    public override void OnAwake()
    {
        UIEventListener.Get(heroCard).onClick = OnSelectHeroClick;

        HeroAttrDefault heroAttr = HeroAttrHelper.GetHeroAttr((int)UserDataHelper.GetPrivateUserData().selectAvatar);
        heroTexture.mainTexture = Resources.Load("GUI/Icon/" + heroAttr.iconName) as Texture2D;
    }

    public override void OnEnableIt()
    {

    }

    public override void OnDisableIt()
    {

    }

    /// <summary>
    /// On a room player-status event with a hero id string, the icon switches to that hero; an
    /// empty string leaves it unchanged.
    /// </summary>
    [DelegateRegAttribute(DelegateRegAttribute.InitType.AWAKE,LobbyEnum.LOBBY_ROOM.PLAYER_STATUS)]
    private void PlayerStatus(bool resetAll, string roomerUID, long userUID, int readyStatus, string selectHero)
    {
        if (!string.IsNullOrEmpty(selectHero))
        {
            HeroAttrDefault heroAttr = HeroAttrHelper.GetHeroAttr(int.Parse(selectHero));
            heroTexture.mainTexture = Resources.Load("GUI/Icon/" + heroAttr.iconName) as Texture2D;
        }
    }
}
