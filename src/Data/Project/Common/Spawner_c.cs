/*
 * Pools GameObject copies by prefab name. Start makes this component the static instance and, for
 * each cache entry, creates cacheSize inactive copies under its own transform. Spawn pops a pooled
 * copy or instantiates a new tracked one. Destroy deactivates tracked copies, parks them under the
 * spawner and pushes them back through the SpawnerMemory each copy carries. With no instance,
 * Spawn and Destroy fall back to Instantiate and Object.Destroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//减少内存
public class SpawnerMemory:MonoBehaviour
{
    private List<GameObject> _freeList;
    public List<GameObject> freeList
    {
        get { return _freeList; }
    }

    public void Init(List<GameObject> freeList)
    {
        // Stores a reference to the pool's own list, so adding to freeList returns the object to
        // that pool.
        _freeList = freeList;
        
    }
}

//使用方法
//1 克隆使用Spawner_c.Spawn
//2 销毁使用Spawner_c.Destroy
//3 有些物体永久存在的不会清理  (Memory.Cache中添加)
//4 MemoryData类用于引用计数

//需要注意使用的方式
//克隆的物体使用Destroy销毁加入缓存

public class Spawner_c : MonoBehaviour
{
    
    private static Spawner_c inst;

    [System.Serializable]
	public class ObjectCaches 
	{
		public GameObject m_Prefab;
		public int cacheSize = 10;
	}


    //Memory
    //prefab引用 用于Editor
    public ObjectCaches[] caches;

    
    /// <summary>
    /// One pool per prefab name. total counts every copy made and numbers them, so the third copy
    /// of a prefab named Bullet becomes "Bullet(Clone)_Spawner_3".
    /// </summary>
    private class MemoryData
    {
        public int total;
        public List<GameObject> freeList = new List<GameObject>();
        public void InitObj(GameObject obj)
        {
            total++;
            obj.name += "_Spawner_" + total;
            SpawnerMemory sp = obj.AddComponent<SpawnerMemory>();

            //引用计数
            sp.Init(freeList);
        }
    }

    private Dictionary<string, MemoryData> _objs = new Dictionary<string, MemoryData>();

    public static Spawner_c m_Spawner
    {
        get { return inst; }
    }

    private Transform _transform;
    private void Start()
    {
        inst = this;

        _transform = transform;

        for (int i = 0; i < caches.Length; i++)
        {
            //init memory
            int cacheSize = caches[i].cacheSize;
            GameObject prefab = caches[i].m_Prefab;
            MemoryData mdata = new MemoryData();

            // Add throws if two cache entries share a prefab name, because the dictionary is keyed
            // by name.
            _objs.Add(prefab.name, mdata);
            for (int t = 0; t < cacheSize; t++)
            {
                GameObject obj= Instantiate(prefab) as GameObject;
                obj.transform.parent = _transform;
                
                // Culling BasedOnRenderers stops these animations while their renderers are not
                // visible.
                Animation[] anims = obj.GetComponentsInChildren<Animation>();
                //increase performance
                for (int j = 0; j < anims.Length; j++)
                    anims[j].cullingType = AnimationCullingType.BasedOnRenderers;

                obj.SetActive(false);
                mdata.freeList.Add(obj);
                mdata.InitObj(obj);
            }
        }
    }

    void OnDestroy()
    {
        inst = null;
    }


    //克隆不需要在场景中放置
    //使用Spawner_c.Spawn和Spawner_c.Destroy代替 Instantiate
    private GameObject _Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        MemoryData mdata;
        if (_objs.TryGetValue(prefab.name,out mdata))
        {
            if (mdata.freeList.Count > 0)
            {
                // Takes the last free copy, so the removal is O(1).
                GameObject obj = mdata.freeList[mdata.freeList.Count - 1];
                mdata.freeList.RemoveAt(mdata.freeList.Count - 1);
                // Clearing the parent marks the copy as in use; _Destroy checks the parent before
                // pooling the copy again.
                obj.transform.parent = null;
                obj.transform.position = position;
                obj.transform.rotation = rotation;
                obj.SetActive(true);

                return obj;

            }
            else
            {
                // An empty pool grows by one copy, which is tracked so it can be pooled later.
                return _New(prefab, position, rotation, mdata);
            }
		}	
		else
        {
            // An unknown prefab gets a pool on demand, so its copies are pooled once they are
            // destroyed.
            mdata = new MemoryData();
            _objs.Add(prefab.name, mdata);
            return _New(prefab, position, rotation, mdata);
        }
	}

    //不使用内存管理
    private GameObject _New(GameObject prefab, Vector3 position, Quaternion rotation, MemoryData data)
    {
        GameObject obj = Instantiate(prefab, position, rotation) as GameObject;
        Animation[] anims = obj.GetComponentsInChildren<Animation>();
        //increase performance
        for (int j = 0; j < anims.Length; j++)
            anims[j].cullingType = AnimationCullingType.BasedOnRenderers;
        data.InitObj(obj);
        return obj;
    }


    //Spawn
    public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        if (m_Spawner == null)
            return Instantiate(prefab, position, rotation) as GameObject;
        return m_Spawner._Spawn(prefab, position, rotation);
    }

    public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation, Transform parent)
    {
        GameObject cloneObj = Spawn(prefab, position, rotation);

        cloneObj.transform.parent = parent;
        cloneObj.transform.position = position;
        cloneObj.transform.rotation = rotation;

        return cloneObj;
    }

    public static void Destroy(GameObject objectToDestroy, float time)
    {
        if (m_Spawner)
        {
            if (time > 0f)
            {
                m_Spawner.StartCoroutine(m_Spawner.WaitTimeDestroy(objectToDestroy, time));
            }
            else
            {
                // Unqualified Destroy resolves to this class's pooling overload rather than
                // Object.Destroy, so both delayed and immediate destroys return tracked copies to
                // their pool.
                Destroy(objectToDestroy);
            }
        }
        else
        {
            // Without a spawner, Unity's own delayed destroy is used.
            Object.Destroy(objectToDestroy, time);
        }
    }

    IEnumerator WaitTimeDestroy(GameObject objectToDestroy, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        Destroy(objectToDestroy);
    }



	public static void Destroy(ref GameObject objectToDestroy)
	{
		if(objectToDestroy == null)//Deal with null object
		{
			return;
		}
		if(!objectToDestroy)
		{
			// Also clears the caller's reference to an object that is already destroyed.
			objectToDestroy = null;
			return;
		}
		if(!m_Spawner)
			Object.Destroy(objectToDestroy);
		else
			m_Spawner._Destroy(objectToDestroy);

		objectToDestroy = null;
	}

    public static void Destroy(GameObject objectToDestroy)
	{
		if(objectToDestroy == null)//Deal with null object
		{
			return;
		}
		if(!objectToDestroy)
		{
			return;
		}
		if(!m_Spawner)
			Object.Destroy(objectToDestroy);
		else
			m_Spawner._Destroy(objectToDestroy);
	}

    private void _Destroy(GameObject objectToDestroy)
	{
        SpawnerMemory sp = objectToDestroy.GetComponent<SpawnerMemory>();
        if (sp != null)
        {
            // An object already parked under the spawner is skipped, so a second Destroy cannot
            // add it to the free list twice.
            if (objectToDestroy.transform.parent != _transform)
            {
                objectToDestroy.transform.parent = _transform;
                objectToDestroy.SetActive(false);

                //引用计数
                sp.freeList.Add(objectToDestroy);
            }
            
        }
        else //不是memory的物体
        {
            // Objects this spawner did not create are destroyed outright.
            Object.Destroy(objectToDestroy);
        }
      
	}
}
