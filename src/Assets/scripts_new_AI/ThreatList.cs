/*
 * Keeps an AI threat table as a doubly linked list of ThreatInfo nodes ordered by threat, highest
 * at the Up end, plus a dictionary from role to node. A node whose threat changes restores order
 * by swapping with neighbors and knows nothing of the list object. ThreatList wraps the nodes and,
 * after each change, re-derives head and tail by walking from a live node, since swaps can move
 * any node to either end.
 */
using UnityEngine;
using System.Collections.Generic;
using static StaticData;

public class ThreatInfo
{
    public RoleAttributeBase m_RoleAttribute;
    public int m_ThreatNum;
    public Vector3 m_Position;

    /// <summary>
    /// Neighbor toward the head, whose threat is higher or equal; null at the head.
    /// </summary>
    public ThreatInfo m_ThreatInfoUp;    /// 左节点
    public ThreatInfo m_ThreatInfoDown;/// 右节点

    public ThreatInfo(RoleAttributeBase role, int threatNum)
    {
        m_RoleAttribute = role;
        m_Position = new Vector3(role.transform.position.x, role.transform.position.y, role.transform.position.z);
        m_ThreatNum = threatNum;
    }

    /// 叫怪
    public void AddThreat(int threatNum)
    {
        m_ThreatNum += threatNum;

        // Raising threat can only break order against the Up neighbor, so only that side is
        // checked.
        CheckUpThreatNum();
    }

    /// 检查威胁度左节点
    public void CheckUpThreatNum()
    {
        if (m_ThreatInfoUp == null)
        {
            return;
        }
        // Swaps with the Up neighbor U while U has strictly less threat. Example: A(5), U(3),
        // this(7), D(1) becomes A, this, U, D; the recursive call then compares against A and
        // stops, since ties and higher values stay above.
        if (m_ThreatInfoUp.m_ThreatNum < m_ThreatNum)
        {
            ThreatInfo tempInfo_01 = m_ThreatInfoUp.m_ThreatInfoUp;
            if (tempInfo_01 != null)
            {
                tempInfo_01.m_ThreatInfoDown = this;
            }
            if (m_ThreatInfoDown != null)
            {
                m_ThreatInfoDown.m_ThreatInfoUp = m_ThreatInfoUp;
            }
            // Order matters: m_ThreatInfoUp still names U until the last two lines move U below
            // this node and link this node to the saved grandparent.
            m_ThreatInfoUp.m_ThreatInfoDown = m_ThreatInfoDown;
            m_ThreatInfoUp.m_ThreatInfoUp = this;
            m_ThreatInfoDown = m_ThreatInfoUp;
            m_ThreatInfoUp = tempInfo_01;
            CheckUpThreatNum();
        }
    }

    /// 检查威胁度右节点
    public void CheckDownThreatNum()
    {
        if (m_ThreatInfoDown == null)
        {
            return;
        }
        // Mirror of the upward check: sinks below a Down neighbor with strictly greater threat
        // until order holds or the tail is reached.
        if (m_ThreatInfoDown.m_ThreatNum > m_ThreatNum)
        {
            ThreatInfo tempInfo_01 = m_ThreatInfoDown.m_ThreatInfoDown;
            if (tempInfo_01 != null)
            {
                tempInfo_01.m_ThreatInfoUp = this;
            }
            if (m_ThreatInfoUp != null)
            {
                m_ThreatInfoUp.m_ThreatInfoDown = m_ThreatInfoDown;
            }
            m_ThreatInfoDown.m_ThreatInfoUp = m_ThreatInfoUp;
            m_ThreatInfoDown.m_ThreatInfoDown = this;
            m_ThreatInfoUp = m_ThreatInfoDown;
            m_ThreatInfoDown = tempInfo_01;
            CheckDownThreatNum();
        }
    }

    /// 获得头节点
    public ThreatInfo GetHead()
    {
        if (m_ThreatInfoUp != null)
        {
            return m_ThreatInfoUp.GetHead();
        }
        return this;
    }

    /// 获得尾节点
    public ThreatInfo GetTail()
    {
        if (m_ThreatInfoDown != null)
        {
            return m_ThreatInfoDown.GetTail();
        }
        return this;
    }

    /// <summary>
    /// Unlinks this node and, recursively, every node above it; nodes below are left to ClearDown
    /// or the caller.
    /// </summary>
    public void ClearUp()
    {
        if (m_ThreatInfoUp != null)
        {
            m_ThreatInfoUp.ClearUp();
        }
        m_ThreatInfoUp = null;
        m_ThreatInfoDown = null;
    }

    public void ClearDown()
    {
        if (m_ThreatInfoDown != null)
        {
            m_ThreatInfoDown.ClearDown();
        }
        m_ThreatInfoUp = null;
        m_ThreatInfoDown = null;
    }

    public void Clear()
    {
        if (m_ThreatInfoUp != null)
        {
            m_ThreatInfoUp.ClearUp();
        }
        if (m_ThreatInfoDown != null)
        {
            m_ThreatInfoDown.ClearDown();
        }
        m_ThreatInfoUp = null;
        m_ThreatInfoDown = null;
    }

    /// <summary>
    /// Links the new node beside this one, above when its threat is strictly higher and otherwise
    /// below, then lets it bubble that way. Example: tail 2, new 5 is linked above the tail, then
    /// climbs past every node with less than 5.
    /// </summary>
    public void InsertThreatInfo(ThreatInfo threatInfo)
    {
        if (threatInfo.m_ThreatNum > m_ThreatNum)
        {
            if (m_ThreatInfoUp != null)
            {
                m_ThreatInfoUp.m_ThreatInfoDown = threatInfo;
                threatInfo.m_ThreatInfoUp = m_ThreatInfoUp;
            }
            m_ThreatInfoUp = threatInfo;
            threatInfo.m_ThreatInfoDown = this;
            threatInfo.CheckUpThreatNum();
        }
        else
        {
            if (m_ThreatInfoDown != null)
            {
                m_ThreatInfoDown.m_ThreatInfoUp = threatInfo;
                threatInfo.m_ThreatInfoDown = m_ThreatInfoDown;
            }
            m_ThreatInfoDown = threatInfo;
            threatInfo.m_ThreatInfoUp = this;
            threatInfo.CheckDownThreatNum();
        }
    }

    /// <summary>
    /// Returns true when the node has been unlinked; zero or negative num removes it outright.
    /// Example: threat 5, num 3 leaves 2 and may sink; num 5 reaches 0 and removes it.
    /// </summary>
    public bool DecThreatNum(int num)
    {
        if (num <= 0)
        {
            Delete();
            return true;
        }
        else
        {
            m_ThreatNum -= num;
            if (m_ThreatNum > 0)
            {
                CheckDownThreatNum();
                return false;
            }
            else
            {
                Delete();
                return true;
            }
        }
    }

    /// <summary>
    /// Splices the neighbors together and isolates this node; any held head or tail must be
    /// re-found afterwards.
    /// </summary>
    void Delete()
    {
        if (m_ThreatInfoUp != null)
        {
            if (m_ThreatInfoDown != null)
            {
                m_ThreatInfoUp.m_ThreatInfoDown = m_ThreatInfoDown;
                m_ThreatInfoDown.m_ThreatInfoUp = m_ThreatInfoUp;
            }
            else
            {
                m_ThreatInfoUp.m_ThreatInfoDown = null;
            }
        }
        else
        {
            if (m_ThreatInfoDown != null)
            {
                m_ThreatInfoDown.m_ThreatInfoUp = null;
            }
        }
        m_ThreatInfoUp = null;
        m_ThreatInfoDown = null;
    }
	
}



public class ThreatList
{
    /// <summary>
    /// Cached ends, recomputed by walking from a live node after each change rather than updated in
    /// place.
    /// </summary>
    public ThreatInfo m_ThreatInfoHead;
    public ThreatInfo m_ThreatInfoTail;
    public Dictionary<RoleAttributeBase, ThreatInfo> m_ThreatInfoDic = new Dictionary<RoleAttributeBase,ThreatInfo>();

    #region 外部接口
    /// 增加威胁度
    public void AddThreat(RoleAttributeBase role, int threatNum = 1)
    {
        if (m_ThreatInfoDic.ContainsKey(role))
        {
            m_ThreatInfoDic[role].AddThreat(threatNum);
            
            if (m_ThreatInfoHead != null)
            {
                // The old head is still linked into the list, so walking up from it reaches the
                // new head even if the raised node overtook it.
                m_ThreatInfoHead = m_ThreatInfoHead.GetHead();
            }
            else
            {
                m_ThreatInfoHead = m_ThreatInfoDic[role].GetHead();
            }
            if (m_ThreatInfoTail != null)
            {
                m_ThreatInfoTail = m_ThreatInfoHead.GetTail();
            }
            else
            {
                m_ThreatInfoTail = m_ThreatInfoDic[role].GetTail();
            }
        }
        else
        {
            // New role: link beside the tail and let it climb; on an empty list the node becomes
            // both head and tail.
            ThreatInfo tempInfo = new ThreatInfo(role, threatNum);
            
            if (m_ThreatInfoTail != null)
            {
                m_ThreatInfoTail.InsertThreatInfo(tempInfo);
                m_ThreatInfoTail = m_ThreatInfoTail.GetTail();
            }
            else
            {
                m_ThreatInfoTail = tempInfo.GetTail();
            }
            if (m_ThreatInfoHead != null)
            {
                m_ThreatInfoHead = m_ThreatInfoHead.GetHead();
            }
            else
            {
                m_ThreatInfoHead = tempInfo.GetHead();
            }
            m_ThreatInfoDic.Add(role, tempInfo);
        }
    }

    /// 降低威胁度，如果 num 小于等于 0，则移出，否则降低指定值
    public void DecThreat(RoleAttributeBase role, int threatNum = 1)
    {
        if (m_ThreatInfoDic.ContainsKey(role))
        {
            ThreatInfo threat = m_ThreatInfoDic[role];
            if (threat.DecThreatNum(threatNum))
            {
                m_ThreatInfoDic.Remove(role);
                if (m_ThreatInfoDic.Count > 0)
                {
                    // Any remaining node is still linked to the rest, so the first value the
                    // dictionary yields is enough to find both ends.
                    foreach (ThreatInfo tempInfo in m_ThreatInfoDic.Values)
                    {
                        m_ThreatInfoHead = tempInfo.GetHead();
                        m_ThreatInfoTail = tempInfo.GetTail();
                        break;
                    }
                }
                else
                {
                    m_ThreatInfoHead = null;
                    m_ThreatInfoTail = null;
                }
            }
            else
            {
                // The node stayed but may have sunk, so both ends are re-walked from it.
                m_ThreatInfoHead = threat.GetHead();
                m_ThreatInfoTail = threat.GetTail();
            }
        }
    }

    /// 获得威胁度列表中的数量
    public int GetThreatNum()
    {
        // Counts roles, not summed threat.
        return m_ThreatInfoDic.Count;
    }

    /// 重置威胁度列表
    public void ResetThreatList()
    {
        // Unlinks every node before dropping references, so nodes held elsewhere end up isolated.
        if (m_ThreatInfoHead != null)
        {
            m_ThreatInfoHead.Clear();
        }
        m_ThreatInfoHead = null;
        m_ThreatInfoTail = null;
        m_ThreatInfoDic.Clear();
    }

    /// 获得头位置威胁信息
    public ThreatInfo GetHeadThreatInfo()
    {
        if (m_ThreatInfoHead == null)
        {
            return null;
        }
        return m_ThreatInfoHead.GetHead();
    }
    #endregion
}
