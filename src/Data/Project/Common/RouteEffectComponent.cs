/*
 * Shows a trail of effect copies along a LinkedPointPathComponent's points for selected difficulty
 * modes. Start registers the component in the static list and subscribes it to
 * SpawnPlayerInGroup's events. A difficulty event that matches m_Modes2Show builds the trail:
 * copies are spaced evenly along each segment and dropped onto terrain by raycast. The spawn-start
 * event or OnDestroy destroys them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 路径特效的主要管理组件。
/// </summary>
public class RouteEffectComponent : MonoBehaviour
{
    //路径点列组件
    public LinkedPointPathComponent m_LinkedPointPath = null;
    //路径特效
    public GameObject m_RouteEffect = null;
    private GameObject mRouteEffectIns = null;
    
    // 路径列表
    public static List<RouteEffectComponent> RouteEffectPaths = new List<RouteEffectComponent>();

    //此路的哪些难度模式下显示特效
    public GameValueDefine.PVE_DIFFICULTY_MODE[] m_Modes2Show;

    //特效列表
    private List<GameObject> m_RouteEffectList = new List<GameObject>();
    //每段的长度
    public float m_RoutePerDistance = 12;
    //显示射线用于调试
    public bool m_IsShowCheckLine = false;

    // Use this for initialization
    void Start()
    {
        if (m_LinkedPointPath == null)
            m_LinkedPointPath = this.GetComponent<LinkedPointPathComponent>();

        // The Contains check keeps a component from subscribing twice. Without a
        // SpawnPlayerInGroup instance the component is listed but never subscribed, so no event
        // will show its trail.
        if (!RouteEffectPaths.Contains(this))
        {
            RouteEffectPaths.Add(this);

            if (!SpawnPlayerInGroup.Instance)
            {
                return;
            }

            SpawnPlayerInGroup.Instance.OnStartSpawnMonster += OnStartSpawnMonster;
            SpawnPlayerInGroup.Instance.OnGetDifficultyMode += OnGetDifficultyMode;
        }
    }

    // **************************
    // 取得难度模式 路径生成与难度关联（GameMode）
    // **************************
    public void OnGetDifficultyMode(GameValueDefine.PVE_DIFFICULTY_MODE mode)
    {
        //如果不属于此路的难度模式则不显示
        foreach (GameValueDefine.PVE_DIFFICULTY_MODE m in m_Modes2Show)
        {
            if (m == mode)
            {
                ShowRouteEffect();
                break;
            }
        }
    }

    // ***********************
    // 开始刷怪，隐藏路径 **
    // ***********************
    public void OnStartSpawnMonster()
    {
        HideRouteEffect();
    }

    //销毁特效
    void OnDestroy()
    {
        HideRouteEffect();

        if (RouteEffectPaths.Contains(this))
        {
            // Unsubscribes only when MonsterSpawn.GetInstance(0) is truthy; any exception from
            // this is caught and logged, and removal from the list still happens.
            try
            {
                if (MonsterSpawn.GetInstance(0))
                {
                    SpawnPlayerInGroup.Instance.OnStartSpawnMonster -= OnStartSpawnMonster;
                    SpawnPlayerInGroup.Instance.OnGetDifficultyMode -= OnGetDifficultyMode;
                }
            }
            catch
            {
                Debug.LogWarning("No MonsterSpawnPosition.GetInstance(0)!");
            }

            if (RouteEffectPaths != null)
                RouteEffectPaths.Remove(this);//路径列表中删除
        }
    }

    //显示路径
    public void ShowRouteEffect()
    {
        // A non-empty list means the trail already exists, so a repeated matching event adds
        // nothing; HideRouteEffect empties the list to allow a rebuild. N points give N-1
        // segments, and an exception such as a missing path component is logged instead of thrown.
        if (m_RouteEffectList.Count <= 0)
        {
            try
            {
	            for (int i = 0; i < m_LinkedPointPath.Points.Length - 1; i++)
	            {
	                CreateRouteEffect(m_LinkedPointPath.Points[i], m_LinkedPointPath.Points[i + 1]);
	            }

            }
            catch
            {
                Debug.LogWarning("There was no LinkedPointPathComponent there!");
            }
        }
    }

    //创建路径特效
    private void CreateRouteEffect(Vector3 points, Vector3 pointe)
    {
        float distance = m_RoutePerDistance;
        //计算区间距离及数量
        float dis = Vector3.Distance(pointe, points) / distance;
        // The segment count is the length over m_RoutePerDistance, rounded to nearest. 30 units
        // gives 2.5, which stays 2 with spacing 15; 31 units gives about 2.58, which becomes 3
        // with spacing about 10.33. A segment of 6 units or less gives 0 and gets no effect.
        int num = (int)dis;
        if (dis > num + 0.5f)
        {
            num++;
        }
        if (num > 1)//区间距离小于设定的值(12.0f),有几段
        {
            //直线距离/区间数，平分区间距离
            distance = Vector3.Distance(pointe, points) / num;
        }
        else
        {
            // With one copy only index 0 is placed, so this value never moves it off the segment
            // start.
            distance = dis;
        }

        //生成路径特效
        Vector3 direction = (pointe - points).normalized;
        // Copies start at the segment start and stop short of its end, which is the next segment's
        // start, so the final path point gets none.
        for (int i = 0; i < num; i++)
        {
            Vector3 newPos = points + direction * distance * i;
            newPos = GetPositionInObj(newPos);
	        Quaternion rotation = Quaternion.LookRotation(direction);
            mRouteEffectIns = Instantiate(m_RouteEffect, newPos, rotation) as GameObject;
            m_RouteEffectList.Add(mRouteEffectIns);
        }

    }

    //隐藏路径
    public void HideRouteEffect()
    {
        foreach (GameObject obj in m_RouteEffectList)
        {
            try
            {
                if (obj)
                {
                    Destroy(obj);
                }
            }
            catch
            {
                Debug.LogWarning("No gameObject!");
            }
        }
        // Clearing the list lets the next ShowRouteEffect build the trail again.
        m_RouteEffectList.Clear();
    }

    //做射线检测根据类型返回碰撞点
    private Vector3 GetPositionInObj(Vector3 pos)
    {
        // Starting 6 units up and casting 12 down samples a band of 6 units on either side of the
        // point.
        Vector3 _position = pos + transform.up * 6f;

        int layer = (1 << LayerMask.NameToLayer("Sceneobject"))
                   + (1 << LayerMask.NameToLayer("SceneobjectTerrain"));

        //返回距离从大到小
        RaycastHit[] hitAll = Physics.RaycastAll(_position, -transform.up, 12f, layer);
        // The first hit in array order that has a terrain ObjAttribute wins; other hits are
        // skipped, and with no such hit the point is returned unchanged.
        foreach (RaycastHit hit in hitAll)
        {
            ObjAttribute obja = hit.collider.gameObject.GetComponent<ObjAttribute>();
            if (obja && obja.m_ObjAttributeType == ObjAttributeType.OAT_Terrain)
            {
                //显示射线用于调试
                if (m_IsShowCheckLine)
                    Debug.DrawLine(pos + transform.up * 8f, hit.point);

                return hit.point;
            }
        }
        return pos;
    }
}
