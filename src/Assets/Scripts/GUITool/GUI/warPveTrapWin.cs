/*
 * Runs a trap picker. changIcon fills the monster and trap icons from the given IDs. Hovering an
 * icon loads its details and a 3D preview, and clicking a trap icon toggles it into the row of
 * selected slots (teapSelect). Picks are kept in trapSelectTabel in pick order and are mirrored
 * position by position into teapSelect. trapTable, trapID and ogreID map icon GameObjects back to
 * IDs, which HidePanel gathers before it turns the preview camera off, shows a one-time hint and
 * raises submitTrap.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class warPveTrapWin : warGUIFloat
{
    private static warPveTrapWin inst = null;

    public static warPveTrapWin Instance
    {
        get { return inst; }
    }
    /// <summary>
    /// 选中Trap长度
    /// </summary>
    public delegate void selectLength(int len);
    /// <summary>
    /// 选中Trap长度
    /// </summary>
    public event selectLength SelectLengthNum;
    /// <summary>
    /// HidePanel raises this with true once the selection has been collected, before the early
    /// return for an empty selection.
    /// </summary>
    public event submitTrap submitTrap;
    /// <summary>
    /// 怪物的头像数组
    /// </summary>
    public warGUIIcon[] ghostList;
    /// <summary>
    /// Trap头像
    /// </summary>
    public warGUIIcon[] trapList;
    /// <summary>
    /// 选中后的头像
    /// </summary>
    public warGUIIcon[] teapSelect;
    /// <summary>
    /// 提交按钮
    /// </summary>
    public GameObject closeBunt;
    /// <summary>
    /// 陷阱详细信息
    /// </summary>
    public warGUITrapInf m_warGUITrapInf;
    /// <summary>
    /// 怪物详细信息
    /// </summary>
    public warGUIOrgeInf m_warGUIOrgeInf;
    /// <summary>
    /// 选中师的标记
    /// </summary>
    public ArrayList trapSelectTabel = new ArrayList();
    /// <summary>
    /// Maps each trap icon GameObject to the trap ID that changIcon gave it. HidePanel reads the
    /// IDs of the selected traps through it.
    /// </summary>
    private Hashtable trapTable = new Hashtable();
    /// <summary>
    /// ogreID and trapID hold IDs in the order changIcon adds them, so entry i matches ghostList[i]
    /// or trapList[i]. trapOrOrgeID relies on that pairing.
    /// </summary>
    private ArrayList ogreID = new ArrayList();
    private ArrayList trapID = new ArrayList();
    /// <summary>
    /// Stays true until the first HidePanel call that passes the m_InitOk check. That call shows
    /// the trap hint and enables shortcut changes once.
    /// </summary>
    private bool firstVkey = true;
    /// <summary>
    /// Set by either changIcon overload, even when its input is null. Until then HidePanel does
    /// nothing.
    /// </summary>
    public bool m_InitOk;

    void Awake()
    {
        inst = this;
        m_InitOk = false;
        warGUI.GuiObj.Add(myKey, gameObject);
        UIEventListener.Get(closeBunt).onClick += submitSelect;
        for (int n = 0; n < teapSelect.LongLength; n++)
        {
            // Slots start empty, with sprite "Null" and no text. deleteSelect restores this state
            // for slots past the end of the selection.
            teapSelect[n].iconElement.spriteName = "Null";
            teapSelect[n].NumElement.text = string.Empty;
            UIEventListener.Get(teapSelect[n].gameObject).onClick += trapSelectClick;
        }

        for (int n = 0; n < trapList.Length; n++)
        {
            // Trap icons stay hidden until changIcon activates one per given trap.
            trapList[n].gameObject.SetActive(false);
        }
    }

    public override void ShowPanel()
    {
        // Turns the preview camera on, frees the cursor and stops the role while the picker is
        // open. HidePanel switches the camera back off.
        warGUIorgeTrapCamera.Instance.CameraOnOff(true);
        EscPanel.LockCursor(false);
        stopRole();
    }

    /// <summary>
    /// 怪物和陷阱的id传给面板
    /// </summary>
    public void changIcon(StaticData.MonsterPrefabID[] ghost, List<TrapItem> traps)
    {
        m_InitOk = true;
        // m_InitOk is set before this check, so a null list still lets HidePanel run.
        if (ghost == null || traps == null)
            return;

        for (int i = 0; i < ghostList.LongLength; i++)
        {
            // Icons beyond the number of IDs are hidden. For example, 5 icons and 3 IDs fill slots
            // 0 to 2 and hide slots 3 and 4.
            if (i < ghost.Length)
            {
                ghostList[i].iconElement.spriteName = IconInfoHelper.GetIconList(0, (int)ghost[i]).iconName;
                UIEventListener.Get(ghostList[i].gameObject).onHover += ogreIconHover;
                ogreID.Add(ghost[i]);
            }
            else
            {
                ghostList[i].gameObject.SetActive(false);
            }
        }


        for (int i = 0; i < trapList.LongLength; i++)
        {
            if (i < traps.Count)
            {
                trapList[i].gameObject.SetActive(true);
                TrapItem k = TrapItemHelper.GetTrapInfoByXml(traps[i].trapId);
                if (k != null)
                {
                    // Shows the trap's crystalValue as the cost text. When the ID is missing from
                    // the XML data, the icon keeps its old sprite and text.
                    trapList[i].NumElement.text = "" + k.crystalValue;
                    trapList[i].iconElement.spriteName = k.trapIconName;
                }
                else
                {
                    Debug.LogError("There was no TrapItem in the TrapItemHelper id is " + traps[i].trapId);
                }

                // The trapId is stored whether or not its XML entry was found, so the icon stays
                // selectable and its ID can still be collected.
                trapTable[trapList[i].gameObject] = traps[i].trapId;
                UIEventListener.Get(trapList[i].gameObject).onClick += trapListClick;
                UIEventListener.Get(trapList[i].gameObject).onHover += trapIconHover;
                trapID.Add(traps[i].trapId);
            }
            else
            {
                trapList[i].gameObject.SetActive(false);
            }
        }

        // Previews the first trap right away so the detail panel is filled when the picker opens.
        if (trapList.Length > 0 && trapList[0].gameObject)
            trapIconHover(trapList[0].gameObject, true);
    }

    /// <summary>
    /// 怪物和陷阱的id传给面板
    /// </summary>
    public void changIcon(StaticData.MonsterPrefabID[] ghost, StaticData.RoleTraps[] trap)
    {
        // Works like the overload above, but stores RoleTraps enum values where the other overload
        // stores TrapItem.trapId.
        m_InitOk = true;
        if (ghost == null || trap == null)
            return;

        for (int i = 0; i < ghostList.LongLength; i++)
        {
            if (i < ghost.Length)
            {
                ghostList[i].iconElement.spriteName = IconInfoHelper.GetIconList(0, (int)ghost[i]).iconName;
                UIEventListener.Get(ghostList[i].gameObject).onHover += ogreIconHover;
                ogreID.Add(ghost[i]);
            }
            else
            {
                ghostList[i].gameObject.SetActive(false);
            }
        }


        for (int i = 0; i < trapList.LongLength; i++)
        {
            if (i < trap.Length)
            {
                trapList[i].gameObject.SetActive(true);
                TrapItem k = TrapItemHelper.GetTrapInfoByXml((int)trap[i]);
                if (k != null)
                {
                    trapList[i].NumElement.text = "" + k.crystalValue;
                    trapList[i].iconElement.spriteName = k.trapIconName;
                }
                else
                {
                    Debug.LogError("There was no TrapItem in the TrapItemHelper id is " + (int)trap[i]);
                	
                }
				
                trapTable[trapList[i].gameObject] = trap[i];
                UIEventListener.Get(trapList[i].gameObject).onClick += trapListClick;
                UIEventListener.Get(trapList[i].gameObject).onHover += trapIconHover;
                trapID.Add(trap[i]);
            }
            else
            {
                trapList[i].gameObject.SetActive(false);
            }
        }

        if (trapList.Length > 0 && trapList[0].gameObject)
            trapIconHover(trapList[0].gameObject, true);
    }

    private void trapListClick(GameObject obj)
    {
        // A second click on a selected trap deselects it. haveObj is read before deleteSelect, so
        // the add branch below is skipped in that case.
        bool haveObj = trapSelectTabel.Contains(obj);
        if (haveObj)
        {
            deleteSelect(obj);
        }
        // Adds a trap only while a slot is free. Once every teapSelect slot is full, clicks on
        // unselected traps are ignored.
        if (!haveObj && trapSelectTabel.Count < teapSelect.Length)
        {
            trapSelectTabel.Add(obj);
            if (SelectLengthNum != null)
                SelectLengthNum(trapSelectTabel.Count);
            // The new pick goes in the slot after the last one. With two earlier picks the count
            // is now 3, so slot index 2 is filled.
            int gelNum = trapSelectTabel.Count - 1;
            obj.GetComponent<warGUIIcon>().iconElement.color = Color.red;
            // Enabling the slot's collider lets trapSelectClick receive clicks on it. deleteSelect
            // disables it again when the slot empties.
            teapSelect[gelNum].GetComponent<BoxCollider>().enabled = true;
            teapSelect[gelNum].iconElement.spriteName = obj.GetComponent<warGUIIcon>().iconElement.spriteName;
            teapSelect[gelNum].NumElement.text = obj.GetComponent<warGUIIcon>().NumElement.text;
        }
    }

    public override void PanelVisible(bool showControl)
    {
        // Hide requests are ignored while m_selfSwitch is false, and show requests always reach
        // the base class.
        if (!m_selfSwitch && !showControl)
            return;

        base.PanelVisible(showControl);
    }
    /// <summary>
    /// 提交按钮
    /// </summary>
    private void submitSelect(GameObject obj)
    {
        PanelVisible(false);
    }

    public override void HidePanel()
    {
        // Until changIcon has run, hiding skips the collection, the camera switch and the
        // submitTrap event.
        if (!m_InitOk)
            return;
        ArrayList sendTrap = new ArrayList();
        for (int i = 0; i < trapSelectTabel.Count; i++)
        {
            // Null entries are skipped. Each selected icon's ID is read back through trapTable.
            if (trapSelectTabel[i] != null)
            {
                sendTrap.Add(trapTable[trapSelectTabel[i]]);
            }
        }
        warGUIorgeTrapCamera.Instance.CameraOnOff(false);
        PlayerInfo localinfo = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
       
        // Only the first hide that gets this far shows the trap hint and, when a local player
        // exists, sets its CanChangeShortCut and VTime.
        if (firstVkey)
        {
            warGUIcentre.Instance.WarGUIUserHint(GUIhintType.Q_hintTrap);
            if (localinfo != null)
            {
                localinfo.CanChangeShortCut = true;
                localinfo.VTime = 1;
            }
            firstVkey = false;
        }
        
        if (submitTrap != null)
            submitTrap(true);

        if (sendTrap.Count == 0)
            return;

        StaticData.RoleTraps[] trapUsed = new StaticData.RoleTraps[sendTrap.Count];
        sendTrap.CopyTo(trapUsed);
    }

    /// <summary>
    /// 点击选中TRAP事件（取消）
    /// </summary>
    private void trapSelectClick(GameObject obj)
    {
        // Finds which of the first six slots was clicked. Slots mirror trapSelectTabel by
        // position, so slot i deselects the i-th pick.
        for (int i = 0; i < 6; i++)
        {
            if (obj == teapSelect[i].gameObject)
            {
                deleteSelect(trapSelectTabel[i] as GameObject);
                break;
            }
        }
    }

    /// <summary>
    /// 在选中列表中删除
    /// </summary>
    private void deleteSelect(GameObject obj)
    {
        // Puts back the white tint in place of the red set on selection, then removes the pick and
        // reports the new count.
        obj.GetComponent<warGUIIcon>().iconElement.color = Color.white;
        trapSelectTabel.Remove(obj);
        if (SelectLengthNum != null)
            SelectLengthNum(trapSelectTabel.Count);
        // Redraws every slot from the list so the picks close up. With A, B and C selected,
        // removing B shows A and C in slots 0 and 1, and empties slot 2 and disables its collider.
        for (int i = 0; i < teapSelect.Length; i++)
        {
            if (i < trapSelectTabel.Count)
            {
                teapSelect[i].iconElement.spriteName = (trapSelectTabel[i] as GameObject).GetComponent<warGUIIcon>().iconElement.spriteName;
                teapSelect[i].NumElement.text = (trapSelectTabel[i] as GameObject).GetComponent<warGUIIcon>().NumElement.text;
            }
            else
            {
                teapSelect[i].GetComponent<BoxCollider>().enabled = false;
                teapSelect[i].iconElement.spriteName = "Null";
                teapSelect[i].NumElement.text = string.Empty;
            }
        }

    }

    /// <summary>
    /// 鼠标移到TRAP头像上显示相关信息
    /// </summary>
    private void trapIconHover(GameObject obj, bool isOver)
    {
        if (isOver)
        {
            // Any exception while loading the preview or the details is logged as a warning, and
            // the hover is dropped.
            try
            {
                m_warGUITrapInf.gameObject.SetActive(true);
                m_warGUIOrgeInf.gameObject.SetActive(false);
                // trapOrOrgeID returns 0 when obj is not found in trapList, and that 0 is cast to
                // RoleTraps.
                StaticData.RoleTraps type = (StaticData.RoleTraps)this.trapOrOrgeID(true, obj);
                // The 3D preview is swapped only when warGUIcentre has a meGameObj. The info panel
                // is updated either way.
                if (warGUIcentre.Instance.meGameObj)
                {
                    TrapAttributeComponent gameObject = TrapSkillControl.GetTrapObjPrefab((StaticData.RoleTraps)this.trapOrOrgeID(true, obj));
                    if (gameObject)
                    {
                        warGUIorgeTrapCamera.Instance.changPrefab(true, gameObject.gameObject);
                    }
                }
                m_warGUITrapInf.updateInf(type);
            }
            catch
            {
                Debug.LogWarning("trapIconHover Error!");
            }
        }
        else
        {
        }
    }

    /// <summary>
    /// 鼠标移到怪物头像上显示相关信息
    /// </summary>
    private void ogreIconHover(GameObject obj, bool isOver)
    {
        if (isOver)
        {
            m_warGUITrapInf.gameObject.SetActive(false);
            m_warGUIOrgeInf.gameObject.SetActive(true);
            // Looks up the monster prefab by the enum's name string in the first MonsterSpawn
            // instance, then reads its display name for the info panel.
            GameObject _rolePre = MonsterSpawn.Instances[0].GetMonsterPrefabWithName(((StaticData.MonsterPrefabID)this.trapOrOrgeID(false, obj)).ToString());
            string name = _rolePre.GetComponent<MonsterAttribute>().m_MonsterName;
            warGUIorgeTrapCamera.Instance.changPrefab(false, _rolePre);
            m_warGUIOrgeInf.updateInf((StaticData.MonsterPrefabID)this.trapOrOrgeID(false, obj), name);
        }
        else
        {
        }
    }


    /// <summary>
    /// Maps an icon back to its ID by index. type true searches trapList against trapID, and false
    /// searches ghostList against ogreID. Returns 0 when no icon matches.
    /// </summary>
    private int trapOrOrgeID(bool type, GameObject obj)
    {
        int key = 0;
        if (type)
        {
            for (int i = 0; i < trapID.Count; i++)
            {
                if (trapList[i].gameObject == obj)
                {
                    key = (int)trapID[i];
                    break;
                }
            }
        }
        else
        {
            for (int i = 0; i < ogreID.Count; i++)
            {
                if (ghostList[i].gameObject == obj)
                {
                    key = (int)ogreID[i];
                    break;
                }
            }
        }
        return key;
    }
}
