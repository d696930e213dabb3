/*
 * Fills one award cell from its award type: it sets the name text and loads the icon from
 * Resources. The count is shown only when above one. The square frame is always shown and the
 * round one hidden.
 */
using UnityEngine;

public class AwardInfo : MonoBehaviour
{
    public UITexture ture;
    public UILabel name;
    public UILabel num;
    public UISprite sideRound;
    public UISprite sideSquare;

    void Awake()
    {
        
    }

    public void SetAwardInfo(int id,int count,EffectEnum.ParticleSystemType type)
    {
        Texture2D t = null;
        switch (type)
        {
            case EffectEnum.ParticleSystemType.Award_Exp:
                name.text = GameTip.GetTip("EXP");
                t = Resources.Load("GUI/Icon/Prop/Icon_award_exp") as Texture2D;
                break;
            case EffectEnum.ParticleSystemType.Award_Gold:
                name.text = GameTip.GetTip("MONEY_MONEY");
                t = Resources.Load("GUI/Icon/Prop/Icon_award_money") as Texture2D;
                break;
            case EffectEnum.ParticleSystemType.Award_ZJB:
                name.text = GameTip.GetTip("MONEY_COIN_RMB");
                t = Resources.Load("GUI/Icon/Prop/Icon_award_RMB") as Texture2D;
                break;
            case EffectEnum.ParticleSystemType.Award_Prop:
                // For props, the id is looked up through PropItemHelper, and its icon name is
                // appended to GUI/Icon/.
                PropItem pi = PropItemHelper.GetGamePropItem(id);
                name.text = pi.propName;
                t = Resources.Load("GUI/Icon/" + pi.iconName) as Texture2D;
                break;
        }
        // Types with no case leave t null, which clears the texture, and keep the previous name
        // text.
        ture.mainTexture = t;
        if (count > 1)
        {
            num.text = count.ToString();
        }
        else
        {
            num.text = string.Empty;
        }
        if (sideSquare)
        {
            sideSquare.enabled = true;
        }
        if (sideRound)
        {
            sideRound.enabled = false;
        }
    }
}
