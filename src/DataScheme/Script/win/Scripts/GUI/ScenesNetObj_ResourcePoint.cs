/*
 * Capture point whose occupation progress is a signed number. Each camp of the local player's
 * group is given a direction of +1 or -1, and progress beyond m_IncreaseLine in a camp's direction
 * means that camp holds the point. Roles that enter and leave are sorted into per-camp lists, and
 * the local player gets hints and an energy bar. Progress updates recolour the spawned effect's
 * particles and materials. A coroutine adds m_ResourcePointPerSec to the holding camp's score
 * every second. Points register in a static dictionary keyed by m_Id once the network login to the
 * group completes.
 */
using UnityEngine;
using System;
using System.Collections;
using LitJson;
using GameProtocol;
using static StaticData;
using System.Collections.Generic;

public class ScenesNetObj_ResourcePoint : ScenesNetObj_Collider
{
    /// <summary>
    /// Shared by every instance; OnNetWorkLoginGroupOk adds or replaces this point under m_Id, and
    /// OnDestroy removes whatever is stored under m_Id, even if it is no longer this instance.
    /// </summary>
    public static Dictionary<int, ScenesNetObj_ResourcePoint> m_ResourcePointDic = new Dictionary<int, ScenesNetObj_ResourcePoint>();

    public string m_PointName = string.Empty;
    public float m_IncreaseLine = 5.0f;                                                 //  占点偏离线  
    public float m_IncreaseMax = 10.0f;                                                 //  最大占点偏离量  
    public float m_OccupyProgressSpd = 0.2f;                                            //  资源点变化速度
    private float m_CurOccupyProgress = 0.0f;                                           //  当前占点进度  
    /// <summary>
    /// OnSyncOccupyProgress only stores values within plus or minus m_IncreaseMax; the sign tells
    /// which camp direction is ahead.
    /// </summary>
    public float CurOccupyProgress
    {
        get 
        { 
            return m_CurOccupyProgress; 
        }
        set
        {
            m_CurOccupyProgress = value;
        }
    }
    private float m_OldOccupyProgress = 0.0f;

    public float m_ResourcePointPerSec = 0.5f;                                          //  资源点增加分数/秒
    public GameValueDefine.PVP_MODE[] m_EnablePvPMode;                                          //  资源点生效的模式

    private bool m_IsChecking = true;                                                   //  是否启动检查协程
    [HideInInspector]
    public int m_IsMyResource = 0;

    /// <summary>
    /// Roles inside the point, grouped by camp; OnDoTriggerEnter fills it and OnDoTriggerExit
    /// empties it.
    /// </summary>
    private Dictionary<PlayerCamp.playerCamp, List<RoleInfo>> m_CampRoleInfo = new Dictionary<PlayerCamp.playerCamp, List<RoleInfo>>();

    //  资源点增减的方向,当偏离大于0的有一个
    private Dictionary<PlayerCamp.playerCamp, int> m_CampsIncreaseMode = new Dictionary<PlayerCamp.playerCamp, int>();

    /// <summary>
    /// 资源点模型相关
    /// </summary>
    public GameObject m_ResourcePoint = null;
    private GameObject effect;
    public string m_ResourcePointName;

    /// <summary>
    /// 通过变化偏离量获取该点被哪个阵容占领
    /// </summary>
    public PlayerCamp.playerCamp GetCampFromProgress(float progress)
    {
        // Progress inside the dead zone belongs to nobody: with m_IncreaseLine 5, both 5 and -3
        // give PC_Null.
        if (Mathf.Abs(progress) <= m_IncreaseLine)
        {
            return PlayerCamp.playerCamp.PC_Null;
        }
        foreach (PlayerCamp.playerCamp p in m_CampsIncreaseMode.Keys)
        {
            // Compares signs. With directions A=-1 and B=+1, progress 7 gives 1 and matches B, and
            // progress -7 gives -1 and matches A. The first matching camp in key order wins.
            if ((int)(progress / Mathf.Abs(progress)) == (int)(m_CampsIncreaseMode[p] / Mathf.Abs(m_CampsIncreaseMode[p])))
            {
                return p;
            }
        }
        return PlayerCamp.playerCamp.PC_Null;
    }

    void Start()
    {
        // Subscribes only if the spawner already exists when Start runs.
        if (SpawnPlayerInGroup.Instance)
            SpawnPlayerInGroup.Instance.OnNetWorkLoginGroupOk += OnNetWorkLoginGroupOk;
    }
    public void OnNetWorkLoginGroupOk()
    {
        // Directions alternate in the enumeration order of the group's camps, so two new camps get
        // -1 and then +1. A camp already present keeps its direction and does not flip the sign.
        int isIncrease = -1;

        PlayerInfo localPlayer = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
        PlayerGroup localPlayerGroup = null;
        if (localPlayer != null)
        {
            localPlayerGroup = PlayerGroup.GetPlayerGroup(localPlayer.m_GroupID);
            if (localPlayerGroup.m_Camps.Count > 0)
            {
                foreach (PlayerCamp camp in localPlayerGroup.m_Camps.Values)
                {
                    if (!m_CampsIncreaseMode.ContainsKey(camp.m_PlayerCamp))
                    {
                        m_CampsIncreaseMode.Add(camp.m_PlayerCamp, isIncrease);
                        isIncrease = -isIncrease;
                    }
                }
            }

            if (!m_ResourcePointDic.ContainsKey(m_Id))
            {
                m_ResourcePointDic.Add(m_Id, this);

                // The effect is spawned only on the first registration of this ID, and only when
                // the point is active in the local group's mode and a prefab is assigned.
                if (IsEnable(localPlayer.m_GroupID) && m_ResourcePoint)
                {
                    effect = Instantiate(m_ResourcePoint, transform.position, transform.rotation) as GameObject;
                    // Parenting makes the effect follow the point's transform.
                    effect.transform.parent = transform;
                }
            }
            else
            {
                m_ResourcePointDic[m_Id] = this;
            }
        }
    }

    protected override void OnInitOk()
    {

    }

    protected override void GetObjInfoInServer()
    {
    }

    public IEnumerator CheckOccupyProgress()
    {
        while (m_IsChecking)
        {
            List<RoleInfo> listMore = null;
            int more = 0;
            foreach (List<RoleInfo> list in m_CampRoleInfo.Values)
            {
                if (listMore == null)
                {
                    listMore = list;
                    more = listMore.Count;
                }
                else if (listMore.Count < list.Count)
                {
                    more = list.Count - listMore.Count;
                    listMore = list;
                }
                else 
                {
                    more = listMore.Count - list.Count;
                }
            }

            // Scoring happens only outside the dead zone.
            if (Mathf.Abs(m_CurOccupyProgress) > m_IncreaseLine)
            {
                int isIncrease = 0;
                foreach (PlayerCamp.playerCamp camp in m_CampsIncreaseMode.Keys)
                {
                    isIncrease = m_CampsIncreaseMode[camp];
                    // True when the camp's direction has the same sign as the progress. Progress 6
                    // with direction +1 gives 1 == 1, true; with direction -1 it gives -1 == 1,
                    // false.
                    if (isIncrease == m_CurOccupyProgress / Mathf.Abs(m_CurOccupyProgress) * Mathf.Abs(isIncrease)
                        && m_PlayerGroup != null)
                    {
                        // Score goes through the group that Init set; while m_PlayerGroup is null,
                        // nothing is scored.
                        PlayerCamp pCamp = m_PlayerGroup.GetCamp(camp);
                        if (pCamp != null)
                            pCamp.AddCampScore(m_ResourcePointPerSec);
                    }
                }
            }
            yield return new WaitForSeconds(1.0f);
        }
    }

    [RPC]
    private void RPC_SyncResourcePointCamp(int player)
    {
        // Replies with the current progress through RPC_SyncCltResourcePoint, passing player where
        // other calls pass an RPCMode target.
        ObjectExtend.RPC(this, "RPC_SyncCltResourcePoint", player, CurOccupyProgress);

    }

    [RPC]
    void RPC_SyncCltResourcePoint(float progress)
    {
        // Stored without the range check that OnSyncOccupyProgress applies.
        CurOccupyProgress = progress;

        ChangeResourceByCamp(GetCampFromProgress(progress));
    }

    public void ChangeResourceByCamp(PlayerCamp.playerCamp camp)
    {
        PlayerInfo info = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
        if (info == null)
        {
            Debug.LogWarning("There is no playerinfo ");
            return;
        }
        if (effect == null)
        {
            // A missing effect is logged as an error only when the point is active for the local
            // group, because inactive points never spawn one.
            if (IsEnable(info.m_GroupID))
            {
                Debug.LogError("There was no Resource Effect! ++++++++++++++++++++++++++");
            }
            return;
        }
        
        List<ParticleSystem> particles = effect.transform.GetComponent<GetEffectMeshRendererMaterial>().particles;
        // Camp values other than blue, red and none leave the colours unchanged.
        if (particles != null && particles.Count > 0)
        {
            if (camp == PlayerCamp.playerCamp.PC_Blue)
            {
                foreach (ParticleSystem particle in particles)
                {
                    particle.startColor = Color.blue;
                }
            }
            else if (camp == PlayerCamp.playerCamp.PC_Red)
            {
                foreach (ParticleSystem particle in particles)
                {
                    particle.startColor = Color.red;
                }
            }
            else if (camp == PlayerCamp.playerCamp.PC_Null)
            {
                foreach (ParticleSystem particle in particles)
                {
                    particle.startColor = Color.white;
                }
            }
        }
        List<Material> matertials = effect.transform.GetComponent<GetEffectMeshRendererMaterial>().materials;
        if (matertials != null && matertials.Count > 0)
        {
            if (camp == PlayerCamp.playerCamp.PC_Blue)
            {
                foreach (Material material in matertials)
                {
                    // Tints through the shader's _TintColor property.
                    material.SetColor("_TintColor", Color.blue);
                }
            }
            else if (camp == PlayerCamp.playerCamp.PC_Red)
            {
                foreach (Material material in matertials)
                {
                    material.SetColor("_TintColor", Color.red);
                }
            }
            else if (camp == PlayerCamp.playerCamp.PC_Null)
            {
                foreach (Material material in matertials)
                {
                    material.SetColor("_TintColor", Color.white);
                }
            }
        }      
    }

    public override void OnDoTriggerEnter(RoleInfo role)
    {
        if (role == null)
        {
            return;
        }

        if (!IsEnable(role.m_GroupID))
        {
            return;
        }
        // Lists are created per camp on first use; duplicates are already kept out by the Contains
        // check in OnEnter.
        if (!m_CampRoleInfo.ContainsKey(role.m_Camp))
        {
            List<RoleInfo> roleinfo = new List<RoleInfo>();
            m_CampRoleInfo.Add(role.m_Camp, roleinfo);
        }
        m_CampRoleInfo[role.m_Camp].Add(role);
        
        PlayerInfo info = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
        // The hint matches by objid, while the energy bar below compares by reference against the
        // local player info.
        if (info != null && info.objid == role.objid)
        {
            string infoMsg = string.Empty;
            PlayerCamp.playerCamp occupier = GetCampFromProgress(CurOccupyProgress);
            // A neutral point, or one held by the player's own camp, gets the entered message
            // naming m_PointName; any other holder gets the warning.
            if (occupier == PlayerCamp.playerCamp.PC_Null || occupier == info.m_Camp)
            {
                infoMsg = "您已进入%s资源点".Replace("%s", m_PointName);
            }
            else
            {
                infoMsg = "该资源点属于敌方，将对您产生不利影响";
            }
            warGUIcentre.Instance.WarGUIUserHint(infoMsg);
        }
        if (role == SpawnPlayerInGroup.Instance.GetLocalPlayerInfo())
        {
            WarGUIModePointTc.Instance.ProgressObj.SetActive(true);
            // The bar fill is progress divided by m_IncreaseMax with its sign kept, so -5 with a
            // maximum of 10 gives -0.5.
            WarGUIModePointEnergy.Instance.EnergyValue(0.2f, CurOccupyProgress / m_IncreaseMax);
            WarGUIModePointEnergy.Instance.EnergyColumn(true);
        }
    }

    public override void OnDoTriggerExit(RoleInfo role)
    {
        if (role == null)
        {
            return;
        }

        if (!IsEnable(role.m_GroupID))
        {
            return;
        }
        base.OnDoTriggerExit(role);
        if (m_CampRoleInfo.ContainsKey(role.m_Camp) && m_CampRoleInfo[role.m_Camp].Contains(role))
        {
            m_CampRoleInfo[role.m_Camp].Remove(role);
        }
        if (role == SpawnPlayerInGroup.Instance.GetLocalPlayerInfo())
        {
            // Exceptions from the UI singletons are swallowed so the exit still completes for the
            // caller.
            try
            {
                WarGUIModePointEnergy.Instance.EnergyColumn(false);
                warGUIcentre.Instance.WarGUIUserHint("您已经离开资源点");
            }
            catch { }
        }
    }

    public bool IsEnable(int groupID)
    {
        // With no modes listed the point is active in every mode. Otherwise the group must exist
        // and its GameMode must equal one of the listed modes, so an unknown group gives false.
        if (m_EnablePvPMode == null || m_EnablePvPMode.Length <= 0)
        {
            return true;
        }

        PlayerGroup group = PlayerGroup.GetPlayerGroup(groupID);
        if (group != null)
        {
            foreach (GameValueDefine.PVP_MODE mode in m_EnablePvPMode)
            {
                if ((int)mode == group.GameMode)
                {
                    return true;
                }
            }
        }

        return false;
    }

    public void OnSyncOccupyProgress(float curOccupyProgress)
    {
        // Out-of-range values are dropped entirely, not clamped.
        if (Mathf.Abs(curOccupyProgress) > m_IncreaseMax)
        {
            return;
        }
        RoleInfo role = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
        // Must run before CurOccupyProgress is updated, because NoticeResourcePoint compares the
        // old value with the new one.
        NoticeResourcePoint(curOccupyProgress, role);
        CurOccupyProgress = curOccupyProgress;
        ChangeResourceByCamp(GetCampFromProgress(curOccupyProgress));
        // The energy bar is updated only while the local player's role is inside this point.
        if (role != null && m_RoleEnter.Contains(role))
        {
            try
            {
                WarGUIModePointEnergy.Instance.EnergyValue(0.2f, curOccupyProgress / m_IncreaseMax);
            }
            catch { }
        }
    }

    void NoticeResourcePoint(float progress, RoleInfo role)
    {
        if (role != null)
        {
            // Full-occupation hint: the role is this client's, the new value equals m_IncreaseMax
            // exactly and the old value was lower, such as 9.5 to 10 with a maximum of 10.
            if ((role.m_RoleAttribute.IsMine()) && m_IncreaseMax == progress && CurOccupyProgress < progress)
            {
                warGUIcentre.Instance.WarGUIUserHint("该资源点已被我方完全占领，请抢占其他资源点");
            }
            // Fires when progress crosses out of the dead zone on either side: with m_IncreaseLine
            // 5, a change from 4 to 6 or from -2 to -6.
            if ((CurOccupyProgress < m_IncreaseLine && progress >= m_IncreaseLine) || (CurOccupyProgress > -m_IncreaseLine && progress <= -m_IncreaseLine))
            {
                // No capture message is shown when the new holder is the player's own camp.
                if (role.m_Camp == GetCampFromProgress(progress))
                {
                    return;
                }
                // Any holder other than PC_Blue gets the red label.
                string strCamp = GetCampFromProgress(progress) == PlayerCamp.playerCamp.PC_Blue ? "[006cd0]蓝方" : "[ff0000]红方";
                // Replace applies only to the literal, so m_PointName is prepended unchanged.
                string temp = m_PointName + "资源点已被%s队占领".Replace("%s", strCamp);
                warGUIcentre.Instance.WarGUIUserHint(temp);
            }
        }
    }

    void OnDestroy()
    {
        m_ResourcePointDic.Remove(m_Id);
    }
}
