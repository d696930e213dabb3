/*
 * Manages a fixed row of buff icon slots for timed buffs. nullIcon holds the free slots (a null
 * entry means the slot is taken), objList keeps the taken slots in the order they were filled,
 * objBuff maps a buff id to its slot, and al records which ids have been seen. buffAdd does one of
 * three things: it restarts a buff that is already shown, fills the first free slot, or, when
 * every slot is taken, evicts the oldest slot (objList[0]) and reuses it. Awake must run before
 * buffAdd so every slot starts hidden and free.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static StaticData;


public class warGUIBuffItem : warGUI  {

    public warGUIBuffIcon[] buffIcon;
    /// <summary>
    /// Entry iii is the slot's GameObject while the slot is free and null while a buff occupies it;
    /// it has room for six slots.
    /// </summary>
    GameObject[] nullIcon = new GameObject[6];

    static warGUIBuffItem inst;
    public static warGUIBuffItem Instance
    {
        get { return inst; }
    }


    /// <summary>
    /// Occupied slots in fill order; index 0 is the one evicted when the row is full.
    /// </summary>
    ArrayList objList = new ArrayList();  
    Dictionary<int, GameObject> objBuff = new Dictionary<int, GameObject>();

    /// <summary>
    /// Buff ids already seen, used to tell a repeat of a buff from a new one.
    /// </summary>
    ArrayList al = new ArrayList();
	// Use this for initialization
    void Awake()
    {
        inst = this;
        
        for (int iii = 0; iii < buffIcon.Length;iii ++ )
        {
            nullIcon[iii] = buffIcon[iii].gameObject;
            nullIcon[iii].SetActive(false);
        }
    }

    public void buffAdd( BuffBase newBuff )
    {
        // A first-seen id is recorded and falls through to placement; a repeat id with a known
        // slot only restarts that slot's countdown.
        if (!al.Contains(newBuff.m_BuffID))
        {
            al.Add(newBuff.m_BuffID);
        }
        else
        {
            if (objBuff.ContainsKey((int)newBuff.m_BuffID))
            {
                resetBuff((int)newBuff.m_BuffEffectKind, newBuff.m_BuffCDTime, objBuff[(int)newBuff.m_BuffID], (int)newBuff.m_BuffID);
                return;
            }
            else
            { 
                // An id seen before but holding no slot logs this warning and is then placed like
                // a new buff.
                Debug.LogWarning("There is no buffId" + newBuff.m_BuffID); 
            }
        }


        // Example with three slots: once objList holds 3, the else branch evicts the oldest slot
        // instead of searching for a free one.
        if (objList.Count < buffIcon.Length)
        {
            // Takes the first free slot in array order.
            for (int iii = 0; iii < nullIcon.Length; iii++)
            {
                if (nullIcon[iii] != null)
                {
                    addBuff((int)newBuff.m_BuffEffectKind, newBuff.m_BuffCDTime, (int)newBuff.m_BuffID, nullIcon[iii]);
                    return;
                }
            }
        }
        else
        {
            GameObject removeBuff = objList[0] as GameObject;
            int removeId = 0;
            // Reverse lookup of the evicted slot's buff id; removeId stays 0 if no entry maps to
            // that slot.
            foreach (KeyValuePair<int, GameObject> pair in objBuff)
            {
                if (pair.Value == removeBuff)
                    removeId = pair.Key;
            }
            al.Remove((BuffIDs)removeId);
            // Frees the slot (back into nullIcon and hidden) before addBuff claims it again for
            // the new buff.
            deltBuff(removeId, removeBuff);
            addBuff((int)newBuff.m_BuffEffectKind, newBuff.m_BuffCDTime, (int)newBuff.m_BuffID, removeBuff);
        }
    }

    /// <summary>
    /// 根据buffid去除buff
    /// </summary>
    public void deltBuff(int buffId)
    {
        // Public removal by id: forgets the id and, if a slot holds it, frees that slot.
        if (al.Contains((BuffIDs)buffId))
        {
            al.Remove((BuffIDs)buffId);
        }
        if (objBuff.ContainsKey(buffId))
        {
            deltBuff(buffId, objBuff[buffId]);
        }
    }



    /// <summary>
    /// Marks the slot taken, shows it, starts the icon's display and countdown, then appends it to
    /// objList and maps the id to it unless the id is already mapped.
    /// </summary>
    void addBuff(int buffKindId, float buffTime, int buffId , GameObject obj)
    {
        for (int iii = 0; iii < nullIcon.Length; iii++)
        {
            if (nullIcon[iii] == obj)
            {
                nullIcon[iii] = null;
            }
        }       

        obj.SetActive(true);
        obj.GetComponent<warGUIBuffIcon>().myBuff(buffKindId, buffTime, buffId);

        objList.Add(obj);
        if (!objBuff.ContainsKey(buffId))
        {
            objBuff.Add(buffId, obj);
        }

    }



    /// <summary>
    /// Returns the slot to nullIcon at its matching index, drops it from objList and objBuff, and
    /// hides it; warGUIBuffIcon also calls this when its countdown ends.
    /// </summary>
    public void deltBuff(int buffId, GameObject obj)
    {
        for (int iii = 0; iii < buffIcon.Length ;iii ++)
        {
            if (buffIcon[iii].gameObject == obj)
            {
                nullIcon[iii] = obj;
                if (al.Contains(buffId))
                {
                    al.Remove(buffId);
                }
                objList.Remove(obj);

                obj.SetActive(false);
                break;
            }
        }

        // Done again outside the loop so that an object not found in buffIcon is still
        // unregistered and hidden.
        objList.Remove(obj);
        if (objBuff.ContainsKey(buffId))
        {
            objBuff.Remove(buffId);
        }
        
        obj.SetActive(false);
    }

    /// <summary>
    /// Acts only if the slot is still in objList; Clear stops the old countdown first, so two
    /// coroutines never write the same number label.
    /// </summary>
    void resetBuff(int buffKindId, float buffTime, GameObject obj, int buffId)
    {
        for(int i = 0 ; i < objList.Count ; i ++)
        {
            if(objList[i] == obj)
            {
                obj.SetActive(true);
                obj.GetComponent<warGUIBuffIcon>().Clear();
                obj.GetComponent<warGUIBuffIcon>().myBuff(buffKindId, buffTime, buffId);
            }
        }
    }
    /// <summary>
    /// 阵营展示到buffIcon组件
    /// </summary>
    public void AddCampBuff(BuffBase newBuff)
    {
        // Camp buffs skip the slot bookkeeping: any icon whose preset buffId matches is simply
        // shown.
        foreach (warGUIBuffIcon item in buffIcon)
        {
            if (item.buffId == newBuff.m_BuffID)
            {
                item.gameObject.SetActive(true);
            }
        }
    }

    public void DeleteCampBuff(int buffId)
    {
        foreach (warGUIBuffIcon item in buffIcon)
        {
            if (item != null && (int)item.buffId == buffId)
            {
                item.gameObject.SetActive(false);
            }
        }
    }
}
