/*
 * Presents traps newly unlocked on the current PVE map. startAccount turns the trap preview camera
 * on and reads the map's activeTraps list. For each trap id the local player lacks, it shows that
 * trap's info and preview prefab and schedules the award hint. The static Instance holds the last
 * instance to wake.
 */
using UnityEngine;
using System.Collections;

public class HintAwardIcon : MonoBehaviour {

    public warGUITrapInf m_warGUITrapInf = null;

    private static HintAwardIcon Inst = null;
    public static HintAwardIcon Instance { get { return Inst; } }

    void Awake()
    {
        Inst = this;
    }

    public void startAccount()
    {
        // The camera is switched on before any check, so it stays on even when there is no local
        // player or no new trap.
        warGUIorgeTrapCamera.Instance.CameraOnOff(true);
        MapInfo l_MapInfo = MapInfoHelper.GetMapInfo(GameValueDefine.PVP_PVE.PVE, Netbase.Singleton.m_MapID);
        PlayerInfo l_Local = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
        if (l_Local == null) return;
        if (l_MapInfo !=null && l_MapInfo.activeTraps.Length > 0)
        {
            // activeTraps is an underscore-separated id list, e.g. "3_7"; a non-numeric part makes
            // int.Parse throw.
            string[] l_TrrpList = l_MapInfo.activeTraps.Split('_');
            if (l_TrrpList.Length > 0)
            {
                foreach ( string newTrap in l_TrrpList)
                {
                    if ( ! l_Local.IsHaveTrap( int.Parse( newTrap) ) )
                    {
                        // With several new traps, each call overwrites the same info panel and
                        // preview, so the last one stays visible, and each starts its own delayed
                        // hint.
                        updateInf(int.Parse(newTrap));
                        StartCoroutine(hidePanel(3.0f, true));
                    }
                }
            }
        }
    }

    void updateInf(int newID)
    {
        StaticData.RoleTraps l_TrapId = (StaticData.RoleTraps)newID;
        m_warGUITrapInf.updateInf(l_TrapId);
        if (warGUIcentre.Instance.meGameObj)
        {
            TrapAttributeComponent l_TrapPrefab = TrapSkillControl.GetTrapObjPrefab(l_TrapId);
            if (l_TrapPrefab)
            {
                warGUIorgeTrapCamera.Instance.changPrefab(false, l_TrapPrefab.gameObject);
            }
        }
    }

    IEnumerator hidePanel(float newTime,bool onOff)
    {
         yield return new WaitForSeconds(newTime);
         warGUIorgeTrapCamera.Instance.CameraOnOff(onOff);
         // After the delay, the award hint is shown and HintManage's timer hides it 5 seconds
         // later.
         HintManage.Instance.AddHintGv(HintManage.warGuiHint.AwardTrapHint, true, 5);
    }

}
