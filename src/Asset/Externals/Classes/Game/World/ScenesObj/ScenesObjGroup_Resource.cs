/*
 * Runs a capture point for one player group. Roles entering and leaving are listed per camp. Each
 * camp gets a sign, +1 or -1, and the sign of the shared progress value tells which camp is ahead.
 * The CheckOccupyProgress coroutine ticks once a second. On the server it moves the progress
 * toward the camp with more roles inside, up to a cap. On every peer it scores the camp that owns
 * the point while the progress is past m_IncreaseLine. GroupDestroyed ends the loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScenesObjGroup_Resource : ScenesObjGroupBase
{   
    /// <summary>
    /// m_IncreaseLine is the absolute progress a camp must exceed to own the point; m_IncreaseMax
    /// caps the absolute progress.
    /// </summary>
    public float m_IncreaseLine = 5.0f;
    public float m_IncreaseMax = 10.0f;
    /// <summary>
    /// m_OccupyProgressSpd is the progress added per tick for each extra role;
    /// m_ResourcePointPerSec is the score given to the owning camp per tick.
    /// </summary>
    public float m_OccupyProgressSpd = 0.2f;
    public float m_ResourcePointPerSec = 0.5f;

    //Campe Increase Attribute
    float m_CurOccupyProgress;
    float m_OldOccupyProgress;

    Dictionary<PlayerCamp.playerCamp, List<RoleInfo>> m_CampRoleInfo = new Dictionary<PlayerCamp.playerCamp,List<RoleInfo>>();

    Dictionary<PlayerCamp.playerCamp, int> m_CampsIncreaseMode = new Dictionary<PlayerCamp.playerCamp, int>();

    private bool m_IsChecking = true;
    public ScenesObjGroup_Resource(ScenesNetObjBase control,int group)
    {
        SetGroupAndControl(control, group);
        // init campes
        PlayerGroup playerGroup = PlayerGroup.GetPlayerGroup(group);
        if (playerGroup != null)
        {
            // Signs alternate in the order the camps are enumerated: -1, +1, -1 and so on, so two
            // camps push the progress in opposite directions.
            int increase=-1;
            foreach (PlayerCamp camp in playerGroup.m_Camps.Values)
            {
                m_CampsIncreaseMode.Add(camp.m_PlayerCamp, increase);
                increase = -increase;
            }
            m_IsChecking = true;
        }
    }

    public void setIsChecking( bool checking ){ m_IsChecking = checking; }
    
    /// <summary>
    /// Calculate camp by occupy progress
    /// </summary>
    /// <param name="progress">the occupy progress with sign</param>
    /// <returns></returns>
    public PlayerCamp.playerCamp GetCampFromProgress(float progress)
    {
        // Example with m_IncreaseLine 5: progress 7 gives sign +1 and the camp whose mode is
        // positive; progress -3 gives PC_Null.
        if (Mathf.Abs(progress) <= m_IncreaseLine)
        {
            return PlayerCamp.playerCamp.PC_Null;
        }

        foreach (PlayerCamp.playerCamp camp in m_CampsIncreaseMode.Keys)
        {
            if( (int)(progress / Mathf.Abs(progress)) == m_CampsIncreaseMode[camp] / Mathf.Abs(m_CampsIncreaseMode[camp]) )
            {
                return camp;
            }
        }
        return PlayerCamp.playerCamp.PC_Null;
    }
    /// <summary>
    /// Cur Occupy Progress
    /// </summary>
    public float CurOccupyProgress
    {
        get { return m_CurOccupyProgress; }
        set { m_CurOccupyProgress = value; }
    }
    /// <summary>
    /// Notice this Resource Checkor That: 
    /// there is another Player Incomeing
    /// </summary>
    /// <param name="role"></param>
    public void OnDoTriggerEnter( RoleInfo role)
    {
        PlayerGroup playerGroup = PlayerGroup.GetPlayerGroup(role.m_GroupID);
        if (playerGroup == null)
        {
            return;
        }

        // record in for that camp player
        if (!m_CampRoleInfo.ContainsKey(role.m_Camp))
        {
            List<RoleInfo> roles = new List<RoleInfo>();
            m_CampRoleInfo.Add(role.m_Camp, roles);
        }

        // No duplicate check is made; a role that enters twice is listed twice, and each exit
        // removes one entry.
        m_CampRoleInfo[role.m_Camp].Add(role);
    }
    /// <summary>
    /// Get Camp player in the Resource trigger
    /// </summary>
    /// <param name="camp"></param>
    /// <returns></returns>
    public List<RoleInfo> GetResourcePlayer(PlayerCamp.playerCamp camp)
    {
        if (m_CampRoleInfo.ContainsKey(camp))
        {
            return m_CampRoleInfo[camp];
        }

        return null;
    }
    /// <summary>
    /// Notice this Resource Checkor That: 
    /// there is another Player Outgoing
    /// </summary>
    /// <param name="role"></param>
    public void OnDoTriggerExit(RoleInfo role)
    {
        PlayerGroup playerGroup = PlayerGroup.GetPlayerGroup(role.m_GroupID);
        if (playerGroup == null)
        {
            return;
        }

        if (m_CampRoleInfo.ContainsKey(role.m_Camp) && m_CampRoleInfo[role.m_Camp].Contains(role))
        {
            m_CampRoleInfo[role.m_Camp].Remove(role);
        }
    }

    public override void GroupDestroyed()
    {
       base.GroupDestroyed();
       m_IsChecking = false;
    }

    public IEnumerator CheckOccupyProgress()
    {
        while(m_IsChecking)
        {
            List<RoleInfo> listMore = null;
            int more=0;
            // The lead is found pairwise. Counts [3,1] give listMore = first and more = 2; counts
            // [1,3] give listMore = second and more = 2. Equal counts give more = 0, so the
            // progress does not move. With a single camp, more is that camp's count.
            foreach (List<RoleInfo> list in m_CampRoleInfo.Values)
            {
                if( listMore == null )
                {
                    listMore = list;
                    more = listMore.Count;
                } else if (listMore.Count < list.Count)
                {
                    more = list.Count - listMore.Count;
                    listMore = list;
                }
                else
                {
                    more = listMore.Count - list.Count;
                }
            }

            // Only the server changes the progress; other peers keep the value set through
            // CurOccupyProgress.
            if (Network.peerType == NetworkPeerType.Server && listMore != null && more > 0)
            {
                int increaseMode = m_CampsIncreaseMode[listMore[0].m_Camp];
                
                // Add Player's point to occupy progress
                m_CurOccupyProgress += increaseMode * more * m_OccupyProgressSpd;

                // update latest progress
                if (m_OldOccupyProgress != m_CurOccupyProgress)
                {
                    if( Mathf.Abs(m_CurOccupyProgress) > m_IncreaseMax )
                    {
                        // Clamps to the cap on the leading camp's side; for example 10.4 with mode
                        // +1 becomes 10.
                        m_CurOccupyProgress = m_IncreaseMax * increaseMode / Mathf.Abs(increaseMode);
                    }
                    m_OldOccupyProgress = m_CurOccupyProgress;

                    if (m_Control)
                    {
                        // The owner is notified only when the value actually changed, together
                        // with the leading camp.
                        m_Control.UpdateObjInfo(this, m_CurOccupyProgress, listMore[0].m_Camp);
                    }
                }
            }

            // Add Player score
            if (Mathf.Abs(m_CurOccupyProgress) > m_IncreaseLine)
            {
                int value;
                foreach (PlayerCamp.playerCamp camp in m_CampsIncreaseMode.Keys)
                {
                    value = m_CampsIncreaseMode[camp];
                    // A camp matches when its mode has the same sign as the progress; for example,
                    // progress -6 matches the camp whose mode is -1.
                    if (value == m_CurOccupyProgress / Mathf.Abs(m_CurOccupyProgress) * Mathf.Abs(value) )
                    {
                        PlayerGroup pGroup = PlayerGroup.GetPlayerGroup(this.m_GroupID);
                        if (pGroup != null)
                        {
                            PlayerCamp pCamp = pGroup.GetCamp(camp);
                            if (pCamp != null)
                            {
                                pCamp.AddCampScore(m_ResourcePointPerSec);
                            }
                        }
                    }
                }
            }

            // One tick per second, so the per-tick rates above are per-second rates.
            yield return new WaitForSeconds(1);
        }
    }
}
