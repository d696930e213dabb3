/*
 * Shows up to allCard.Length teammate cards, each with a head icon and an HP bar. AddPlayer binds
 * a role's GameObject to the first free card from the unSelect pool and subscribes to that role's
 * HP and destroy events, and playerIdList holds the GameObject-to-card mapping. HP bars are
 * updated both by the event handler and by a poll every half second. A destroyed role's card is
 * hidden and returned to the pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class warGUITeammateInf : warGUI
{

    /// <summary>
    /// Cards set in the inspector. Awake copies every entry into unSelect, so the array's length
    /// caps how many teammates can be shown at once.
    /// </summary>
    public warGUIRoleInfor[] allCard;
    /// <summary>
    /// Keys are the role GameObjects passed to AddPlayer, and values are the warGUIRoleInfor cards
    /// bound to them.
    /// </summary>
    private Hashtable playerIdList = new Hashtable();
    /// <summary>
    /// Free cards in order. AddPlayer always takes index 0 and OnRoleDestroy appends, so a freed
    /// card is reused only after the older free ones.
    /// </summary>
    private ArrayList unSelect = new ArrayList();
    private float _TargetValue;

    private static warGUITeammateInf inst;

    private string headimgstr = "_head";

    float _betweenTime = 0.5f;
    float _CurValue = 1;

    public static warGUITeammateInf Instance
    {
        get
        {
            return inst;
        }
    }

    void Awake()
    {
        if (null != myKey)
        {
        }

        for (int i = 0; i < allCard.Length; i++)
        {
            unSelect.Add(allCard[i]);
        }

        // Polls RefresWorks at once and then every 0.5 seconds, so bars stay current between HP
        // events. Invoke finds the method by this name string.
        InvokeRepeating("RefresWorks",0f,0.5f);
    }

    public void AddPlayer(GameObject obj)
    {
        // With no free card left the call does nothing, so teammates beyond the pool size get no
        // card.
        if (unSelect.Count > 0)
        {
            // A role already tracked is ignored, so it cannot take a second card or subscribe its
            // handlers twice.
            if (playerIdList.ContainsKey(obj))
            {
                return;
            }
            
            playerIdList[obj] = unSelect[0];
            string temp_;
            HeroAttrDefault temp_hero = HeroAttrHelper.GetHeroAttr(obj.GetComponent<RoleAttributeBase>().m_Vocation);
            // The icon path is the hero's iconName plus "_head" under Resources/GUI/Icon. If no
            // texture loads there, the head icon ends up with no texture.
            temp_ = temp_hero.iconName + headimgstr;

            (unSelect[0] as warGUIRoleInfor).gameObject.SetActive(true);
            (unSelect[0] as warGUIRoleInfor)._HeadIcon.mainTexture = Resources.Load("GUI/Icon/" + temp_) as Texture2D;

            // OnRoleDestroy removes both subscriptions again.
            obj.GetComponent<RoleAttributeBase>().OnRoleUpdateHP += NewRefresWorks;
            obj.GetComponent<RoleAttributeBase>().OnRoleDestroyed += OnRoleDestroy;

            // The card leaves the pool only after the lines above, which all read it through
            // unSelect[0].
            unSelect.RemoveAt(0);
        }
        else
        {

        }
    }

    /// <summary>
    /// Ts the efresh works.
    /// </summary>
    void TweenerRefresWorks()
    {
        // Computes each live role's HP ratio into _TargetValue and _CurValue. After the loop, both
        // fields hold the ratio of the last entry visited.
        if (playerIdList.Count > 0)
        {
            foreach (DictionaryEntry entry in playerIdList)
            {
                if (entry.Key as GameObject == null)
                {
                    unSelect.Add(entry.Value);
                }
                else
                {
                    RoleAttributeBase temp = (entry.Key as GameObject).GetComponent<RoleAttributeBase>();
                    if (temp)
                    {
                        UISlider uslider = (entry.Value as warGUIRoleInfor)._HpProgressbar;

                        _TargetValue = ((float)temp.HPCur / (float)temp.m_HPMax);
                        _CurValue = _TargetValue;
                        
                    }//--End if temp

                }//End of If entry.Key
            }
        }//End of if playerIDList
    }

    /// <summary>
    /// refres works.
    /// </summary>
    void RefresWorks()
    {
        if (playerIdList.Count > 0)
        {
            foreach (DictionaryEntry entry in playerIdList)
            {
                // A GameObject destroyed by Unity compares equal to null here, and its card is put
                // back in the pool.
                if (entry.Key as GameObject == null)
                {
                    unSelect.Add(entry.Value);
                }
                else
                {
                    RoleAttributeBase temp = (entry.Key as GameObject).GetComponent<RoleAttributeBase>();
                    // Writes HPCur / m_HPMax to the bar. The float casts make 150 of 600 come out
                    // as 0.25.
                    if (temp)
                    {
                        (entry.Value as warGUIRoleInfor)._HpProgressbar.sliderValue = 
                            ((float)temp.HPCur / (float)temp.m_HPMax);

                    }//--End if temp

                }//End of If entry.Key
            }
        }//End of if playerIDList
    }//END of Fun

    void OnRoleDestroy(RoleAttributeBase role) 
    {
		role.OnRoleUpdateHP -= NewRefresWorks;
		role.OnRoleDestroyed -= OnRoleDestroy;
		// Hashtable returns null for a missing key. For a role that was never added, no card is
		// found and only its handlers are removed.
		warGUIRoleInfor card = playerIdList[role.gameObject] as warGUIRoleInfor;
		if (card)
		{
			card.gameObject.SetActive(false);
			unSelect.Add(card);
		}
		playerIdList.Remove(role.gameObject);
	}
	
    /// <summary>
    /// Event-driven path that sets the bar straight from the event's values. For example, cur 45
    /// and max 180 give 0.25.
    /// </summary>
    void NewRefresWorks(GameObject obj, float cur, float max) {
        (playerIdList[obj] as warGUIRoleInfor)._HpProgressbar.sliderValue = cur / max;
    }
}//End of class
