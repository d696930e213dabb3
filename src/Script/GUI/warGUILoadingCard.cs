/*
 * Drives one player card on the loading screen. Awake blanks and hides every part. SetValue shows
 * the card as connected, with a name and a hero icon. SerProgress sets the percentage, and
 * SetConneceState switches between the player parts and the unconnect marker. Most methods
 * null-check each widget, so a card may leave widgets unassigned.
 */
using UnityEngine;

public class warGUILoadingCard : MonoBehaviour {
    public UILabel userNick;
    public UITexture userIcon;
    public UILabel userProgress;
    public GameObject unconnect;

    public int rolePos;
	// Use this for initialization
	void Awake () {
        if (userNick)
        {
            userNick.text = "";
            userNick.gameObject.SetActive(false);
        }
        if (userIcon)
        {
            userIcon.gameObject.SetActive(false);
        }
        if (userProgress)
        {
            userProgress.text = "";
            userProgress.gameObject.SetActive(false);
        }
        if (unconnect)
        {
            unconnect.SetActive(false);
        }
	}

    public void SetValue(int vocation , string name)
    {
        // Runs first because SetConneceState empties the name label; the name is written
        // afterwards so it stays.
        SetConneceState(true);
        if (userNick)
        {
            userNick.text = name;
        }

        // The icon is loaded from Resources under GUI/Icon by the hero's icon name; an unknown
        // vocation leaves the icon as it was.
        HeroAttrDefault attr = HeroAttrHelper.GetHeroAttr(vocation);
        if (attr != null)
        {
            if (userIcon)
                userIcon.mainTexture = Resources.Load("GUI/Icon/" + attr.iconName) as Texture2D;
            else
                Debug.LogWarning("There is no hero card " + vocation);
        }
    }

    //这个是AI模式下使用到的刷新
    public void UpdateAIData(string name)
    {
        userNick.text = name;
        userProgress.text = "100%";
    }

    
    /// <summary>
    /// Only hides the unconnect marker; the player parts keep their current state.
    /// </summary>
    public void SetUnconnect()
    {
        if (unconnect)
        {
            unconnect.SetActive(false);
        }
    }

    /// <summary>
    /// Example: pro 45 shows "45%".
    /// </summary>
    public void SerProgress(int pro)
    {
        if (userProgress)
        {
            userProgress.text = pro + "%";
        }
    }

    /// <summary>
    /// With isCon true, nick, icon and progress are shown with emptied text and the marker is
    /// hidden; with false, the reverse.
    /// </summary>
    public void SetConneceState (bool isCon)
    {
        if (userNick)
        {
            userNick.text = "";
            userNick.gameObject.SetActive(isCon);
        }
        if (userIcon)
        {
            userIcon.gameObject.SetActive(isCon);
        }
        if (userProgress)
        {
            userProgress.text = "";
            userProgress.gameObject.SetActive(isCon);
        }
        if (unconnect)
        {
            unconnect.SetActive(!isCon);
        }
    }

	void Start () {
	
	}
	
	void Update () {
	
	}
}
