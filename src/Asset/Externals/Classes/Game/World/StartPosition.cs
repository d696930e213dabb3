/*
 * Marks a start position. On clients only, Awake registers the position in a static lookup keyed
 * by m_ID and spawns the optional fight-start effect as a child. On the server, Awake returns
 * before registering or spawning anything. SetMaterial(int) shows one effect object out of
 * m_PositionEffect. SetPosEnable destroys the spawned effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class StartPosition : MonoBehaviour {

    public int m_ID;
    public PlayerCamp.playerCamp m_PlayerCamp;

	public GameObject[] m_PositionEffect;
	public GameObject StartFightEffect;

	GameObject FightEffectIns;

    public string m_assetsBundleName;
    
    static Dictionary<int, StartPosition> m_StartPositionDic = new Dictionary<int, StartPosition>();
    void Awake()
    {
        if (Network.isServer)
        {
            return;
        }

        SetMaterial(m_PlayerCamp);
        // The first position registered for an ID is kept; later ones with the same ID are not
        // added.
        if (!m_StartPositionDic.ContainsKey(m_ID))
        {
            m_StartPositionDic.Add(m_ID, this);
        }
		if (StartFightEffect) {
			FightEffectIns=Instantiate(StartFightEffect,transform.position,transform.rotation) as GameObject;
			// The effect is parented to this marker, then its local scale and position are reset
			// in the marker's space.
			FightEffectIns.transform.parent=this.transform;
			FightEffectIns.transform.localScale = Vector3.one;
			FightEffectIns.transform.localPosition = Vector3.one;

		}


    }

    void OnDestroy()
    {
        if (m_StartPositionDic.ContainsKey(m_ID))
        {
            m_StartPositionDic.Remove(m_ID);
        }

    }

    public static StartPosition GetStartPosition(int id)
    {
        if (m_StartPositionDic.ContainsKey(id))
        {
            return m_StartPositionDic[id];
        }
        return null;
    }

    public void SetMaterial(int num)
    {
        if (m_PositionEffect.Length == 0)
        {
            return;
        }

        // The index is folded into range. Example with 5 effects: num -7 becomes 7, then 7 % 5 =
        // 2, so only element 2 is shown.
        if (num < 0)
        {
            num = -num;
        }

        if (num >= m_PositionEffect.Length)
        {
            num = num % m_PositionEffect.Length;
        }

        for (int i = 0; i < m_PositionEffect.Length; i++)
        {
            if (i == num)
            {
                m_PositionEffect[num].renderer.enabled = true;
			} else {
                m_PositionEffect[i].renderer.enabled = false;
			}
		}
	}

    public void SetMaterial(PlayerCamp.playerCamp camp)
    {
    }

    /// <summary>
    /// when it is Fight ,then destroy the start effect
    /// </summary>
    /// <param name="isFight"></param>
    public void SetPosEnable(bool isFight)
    {
		// Destroys only the spawned effect instance; the marker itself stays.
		if (FightEffectIns ) {
			DestroyObject(FightEffectIns);
        }
    }
    
}
