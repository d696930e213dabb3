/*
 * Handles the role-card choice at match start. CreateRoleCard lights one card per offered role,
 * records the card-to-role pairs in _myRace and starts a ten-second timer; when it expires with no
 * card chosen and autoStart set, it picks a random card. The first selection reports the race
 * through SelectRace and closeEvent and remembers the card in _tempobj. Any later selection goes
 * through closeMe, which changes vocation and hides the panel. Either way, the selection then
 * opens the GUI for the current mode and calls FinishStart.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class warGUIraceSelect : warGUIFloat
{
    public warGUIIcon[] _roleCard;
    /// <summary>
    /// Keys are card GameObjects, and values are the StaticData.RoleAct offered on that card.
    /// </summary>
    public Hashtable _myRace = new Hashtable();
    public TempskillInf roleSkilInf;
    //从表读取图片名
    private string[] cardName = new string[] { "", "Trade_Man", "Trade_Boy", "Trade_Girl", "Trade_Cat", "Trade_Shooter" };

    private static warGUIraceSelect inst = null;

    /// <summary>
    /// The card picked first; once set, later selections take the closeMe path and the random pick
    /// is skipped.
    /// </summary>
    public GameObject _tempobj;
    public int vocation;
    public event closeEvents closeEvent;

    public bool autoStart = true;

    public static warGUIraceSelect Instance
    {
        get { return inst; }
    }

    void Awake()
    {
        inst = this;

        // Every card starts unlit, showing its normal texture.
        for (int i = 0; i < _roleCard.Length; i++)
        {
            newlightStateShow(false, _roleCard[i]);
        }
    }

    public override void ShowPanel()
    {
        stopRole();
    }

    public void newlightStateShow(bool _switch, warGUIIcon cell)
    {
        // true shows the lit texture and hides the normal one; false does the reverse.
        if (_switch)
        {
            cell.TextureElement.gameObject.SetActive(true);
            cell.TextureNormal.gameObject.SetActive(false);
        }
        else
        {
            cell.TextureElement.gameObject.SetActive(false);
            cell.TextureNormal.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 根据不同种族角色设置图片
    /// </summary>
    public void TextureShow(StaticData.RoleAct role, warGUIIcon cell)
    {
        // Every listed role loads the same texture; a role outside the list leaves the card's
        // texture unchanged.
        switch (role)
        {
            case StaticData.RoleAct.RoleAct_Man:
				cell.TextureElement.mainTexture = (Resources.Load("GUI/Icon/Hero/back") as Texture2D);
                break;
            case StaticData.RoleAct.RoleAct_Boy:
				cell.TextureElement.mainTexture = (Resources.Load("GUI/Icon/Hero/back") as Texture2D);
                break;
            case StaticData.RoleAct.RoleAct_Girl:
				cell.TextureElement.mainTexture = (Resources.Load("GUI/Icon/Hero/back") as Texture2D);
                break;
            case StaticData.RoleAct.RoleAct_Cat:
				cell.TextureElement.mainTexture = (Resources.Load("GUI/Icon/Hero/back") as Texture2D);
                break;
            case StaticData.RoleAct.RoleAct_Shooter:
				cell.TextureElement.mainTexture = (Resources.Load("GUI/Icon/Hero/back") as Texture2D);
                break;
        }
    }

    public void CreateRoleCard(List<StaticData.RoleAct> roleList)
    {
        // Card i gets role i, so roleList must not be longer than _roleCard. Handlers are assigned
        // with =, and a card that is already paired keeps its first role on a repeat call.
        for (int i = 0; i < roleList.Count; i++)
        {
            newlightStateShow(true, _roleCard[i]);
            TextureShow(roleList[i], _roleCard[i]);
            GameObject tempi = _roleCard[i].gameObject;
            UIEventListener.Get(tempi).onClick = SelectRoleCard;
            UIEventListener.Get(tempi).onPress = PressSelectRoleCard;
            if (!_myRace.Contains(tempi))
            {
                _myRace.Add(tempi, roleList[i]);
            }
        }
        // Each call starts its own ten-second timer.
        StartCoroutine(randomRole());
    }

    void PressSelectRoleCard(GameObject go, bool isPress)
    {
        if (isPress)
        {
            // While a card is held down, both joysticks get SetOtherButton(true), and release sets
            // it back to false.
            if (warGUIInPut.Instance != null && warGUIInPut.Instance.m_JoystickLeft != null)
            {
                warGUIInPut.Instance.m_JoystickLeft.SetOtherButton(true);
                warGUIInPut.Instance.m_JoystickRight.SetOtherButton(true);
            }
        }
        else
        {
            if (warGUIInPut.Instance != null && warGUIInPut.Instance.m_JoystickLeft != null)
            {
                warGUIInPut.Instance.m_JoystickLeft.SetOtherButton(false);
                warGUIInPut.Instance.m_JoystickRight.SetOtherButton(false);
            }
        }
    }

    //选定ROLE
    public void SelectRoleCard(GameObject obj)
    {
        if (_myRace.Contains(obj))
        {
            // The role is also stored in vocation; the boxed role enum unboxes to its int value.
            int tempNum = vocation = (int)_myRace[obj];
            if (!_tempobj)
            {
                SpawnPlayerInGroup.Instance.SelectRace(tempNum);
                if (closeEvent != null)
                    closeEvent(tempNum);
                _tempobj = obj;
            }
            else
                closeMe(obj);
			
			warGUIStarting.Instance.showPublicGui(true);
			// The follow-up GUI depends on the mode: an IsFB game first, then non-PVP split by
			// whether the local player is in the trap-setting state, otherwise PVP by game mode.
			if(SpawnPlayerInGroup.Instance.IsFB())
			{
				warGUIStarting.Instance.ShowWarPVECopy();
			}
			else if(Netbase.Singleton.m_IsPvPMode != GameValueDefine.PVP_PVE.PVP)
			{
				//PVE
				if(!SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_PlayerStateSettingTrap)
				{
					warGUIStarting.Instance.showPveNorTrap();
				}
				else
				{
					warGUIStarting.Instance.showPveNorTower();
				}
			}
			else
			{
				GameValueDefine.PVP_MODE mode = SpawnPlayerInGroup.Instance.GetGameMode();
				warGUIStarting.Instance.ShowPVPNormal(mode);
			}
				
            if (warGUIStarting.Instance)
                warGUIStarting.Instance.FinishStart();
            else
            {
                Debug.LogWarning("NO GUI_Root or warGUIStarting component!11111");
            }
        }
    }

    IEnumerator randomRole()
    {
        yield return new WaitForSeconds(10);
        if (!_tempobj)
        {
            // Random.Range with ints excludes the upper bound, so with three roles it returns 0, 1
            // or 2, which are the cards CreateRoleCard paired. The index is drawn even when
            // autoStart is false but used only when it is true.
            int tempNum = UnityEngine.Random.Range(0, _myRace.Count);
            if (autoStart)
                SelectRoleCard(_roleCard[tempNum].gameObject);
        }
    }

    void closeMe(GameObject obj)
    {
        warGUIIcon tempIcon = obj.GetComponent<warGUIIcon>();
        // Vocation changes only for one of this panel's cards, and the panel is hidden in every
        // case.
        if (((IList)_roleCard).Contains(tempIcon))
        {
            SpawnPlayerInGroup.Instance.ChangeVocation((int)_myRace[obj]);
        }
        PanelVisible(false);
    }


    public void HoverRoleCard(GameObject obj, bool state)
    {
    }
}
