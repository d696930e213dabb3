/*
 * Spawns one player configured entirely from inspector values such as map, equipment, skills, camp
 * and lobby counters. Start schedules Spawn after spawnTime seconds, or calls it at once when
 * spawnTime is 0, and sets the PvP or PvE mode on Netbase. Spawn pushes camp and role data into
 * the scene's SpawnPlayerInGroup, places the role at a StartPosition or at this object, applies
 * curHP, and gives robot players guide AI settings. Remove takes the player out again, and Exit
 * tears the scene down and returns to the lobby.
 */
using UnityEngine;

public class Local_SpawnPlayerInit : MonoBehaviour
{
    public bool isPvP = false;

    public float spawnTime = 5.0f;
    /// <summary>
    /// 地图id
    /// </summary>
    public int mapId = 2;
    public string roleEquips = string.Empty;
    public string magicStuff = string.Empty;
    public string trapListStr = string.Empty;
    public string skillList = "1:,2:,3:";
    //1表示pve；2表示pvp
    public int pvpOrPve = 1;
    //玩法方式，1表示胜利方式，2表示杀戮方式，3防御战，4护送战
    public int gameMode = 0;
    public int winMode = 1;
    public int winCondition = 20;

    public int roleId = 1;
    public int objId = 1;

    public int camp = 1;
    public string nick = "guider";
    public int vocation = 1;
    public int automatom = 1;

    public int lev = 1;
    public int curHP = 200;
    public float waitDeadTime = 6.0f;
   

    public SpawnPlayerInGroup m_SpawnPlayerInGroup;
    public StartPosition startPosition;

    #region 需要返回大厅属性
    public float leftTime = 0.0f;
    public int skate = 0;
    public int killCount = 0;
    public int helpCount = 0;
    public int saveCount = 0;
    public int deadCount = 0;
    public int morphCount = 0;
    public int killMonstCount = 0;

    public int exp = 0;
    public int vipLevel = 0;
    #endregion

    void Start()
    {
        // A negative spawnTime means Start never calls Spawn, so spawning is left to outside
        // callers.
        if (spawnTime > 0)
        {
            Invoke("Spawn", spawnTime);
        }
        else if (spawnTime == 0)
        {
            Spawn();
        }
        if (Netbase.Singleton)
        {
            Netbase.Singleton.m_IsPvPMode = isPvP ? GameValueDefine.PVP_PVE.PVP : GameValueDefine.PVP_PVE.PVE;
        }
    }

    public void Remove()
    {
        ChaHeadText.Clear();
        if (!m_SpawnPlayerInGroup)
            m_SpawnPlayerInGroup = GameObject.FindObjectOfType(typeof(SpawnPlayerInGroup)) as SpawnPlayerInGroup;
        if (m_SpawnPlayerInGroup)
            m_SpawnPlayerInGroup.RemovePlayer(objId);
    }

    public void Exit()
    {
        // DoExit runs 0.1 seconds later instead of inside the current call.
        Invoke("DoExit", 0.1f);
    }

    void DoExit()
    {
        if (!m_SpawnPlayerInGroup)
            m_SpawnPlayerInGroup = GameObject.FindObjectOfType(typeof(SpawnPlayerInGroup)) as SpawnPlayerInGroup;
        if (m_SpawnPlayerInGroup)
        {
            // The scene teardown and the switch to the main UI and lobby happen only when a
            // SpawnPlayerInGroup was found.
            ScenesDestoryControl.DestoryNow(true);
            LoadLinkModel.LoadScenes(LoadLinkModel.LOAD_SCENES.MAIN_UI);
            LoadLinkModel.LoadModel(LoadLinkModel.LOAD_MODEL.LOBBY, null, true);
        }
    }

    public void Spawn()
    {
        if (!m_SpawnPlayerInGroup)
            m_SpawnPlayerInGroup = GameObject.FindObjectOfType(typeof(SpawnPlayerInGroup)) as SpawnPlayerInGroup;
        if (m_SpawnPlayerInGroup)
        {
            // The start screen is finished only when warGUIStarting is present and roleId is
            // non-zero.
            if (warGUIStarting.Instance && roleId != 0)
                warGUIcentre.Instance.finishStart();

            // Camp and game-mode data are registered before the role itself, and the role is then
            // looked up by objId below.
            m_SpawnPlayerInGroup.Temp_SyncPlayerCamp(roleId, objId, camp, roleEquips, false, magicStuff, trapListStr, skillList, pvpOrPve, gameMode, winMode, winCondition, leftTime);

            // Uses this object's transform when no StartPosition is assigned or found in the
            // scene.
            Transform spawnTrans = gameObject.transform;
            if (!startPosition)
                startPosition = GameObject.FindObjectOfType(typeof(StartPosition)) as StartPosition;
            if (startPosition)
                spawnTrans = startPosition.transform;

            m_SpawnPlayerInGroup.Temp_SyncPlayerRole(objId, nick, spawnTrans.position,
                spawnTrans.rotation, skate, vocation, killCount, helpCount, saveCount, deadCount, morphCount,
                killMonstCount, lev, exp, vipLevel, automatom);

            RoleInfo roleInfo = RoleInfo.GetRoleInfo(objId);
            // A positive curHP overrides the role's current HP. Zero or less instead kills the
            // role through WaitToDead half a second after the spawn.
            if (curHP > 0)
            {
                if (roleInfo != null && roleInfo.m_RoleAttribute != null)
                {
                    roleInfo.m_RoleAttribute.SetCurHP(curHP);
                }
            }
            else
            {
                Invoke("WaitToDead", 0.5f);
            }

            // Every robot in the group gets the guide AI values (3, 5), not only robots this
            // component spawned.
            foreach (PlayerInfo player in m_SpawnPlayerInGroup.m_PlayerInfo.Values)
            {
                if (player.IsRobot)
                {
                    RoleAttributeBase role = player.m_RoleAttribute;
                    if (role)
                    {
                        role.gameObject.GetComponent<AIOfCharacter>().SetGuideAIInfo(3, 5);
                    }
                }
            }
        }
    }

    void WaitToDead()
    {
        // Cancels any other pending WaitToDead calls, so the death is triggered once.
        CancelInvoke("WaitToDead");

        RoleInfo roleInfo = RoleInfo.GetRoleInfo(objId);
        if (roleInfo != null && roleInfo.m_RoleAttribute != null)
        {
            ((RoleAttribute)roleInfo.m_RoleAttribute).SetWaitDeadTime(waitDeadTime);
            // The wait-dead time (6 seconds by default) is set and the role is marked alive before
            // OnHPEmpty is called with a null argument.
            roleInfo.m_RoleAttribute.m_LifeState = LifeState.LS_Live;
            roleInfo.m_RoleAttribute.OnHPEmpty(null);
        }
    }
}
