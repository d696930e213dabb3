/*
 * Explosion spawns a copy of each non-null prefab in meshs at a random point characterVolume from
 * this object. Each copy gets a convex mesh collider, a Rigidbody of mass Quality and a Disappear
 * component, and is pushed outward. OnDestroy removes every copy it recorded.
 */
using UnityEngine;
using System.Collections;

public class MeshExplosion : MonoBehaviour {
	
	public GameObject[] meshs;
	
	public float characterVolume = 1;
	
	public float radius = 5;
	
	public float powerMin = 20.0f;
	
	public float powerMax = 30.0f;
	
	public float Quality = 10.0f;

    ArrayList m_Objects = new ArrayList();
	// Use this for initialization
	void Start () {
		
	
	}
	// Update is called once per frame
	void Update () {
	
	}
	
	void Explosion()
	{
		foreach (GameObject go in meshs) 
		{
			if(go != null)
			{
				
				GameObject Object = (GameObject)Instantiate(
					go, 
					transform.position + Random.onUnitSphere * characterVolume, Random.rotation);
				if(transform.parent != null)
				{
					Object.transform.localScale = transform.parent.localScale;
				}

                m_Objects.Add(Object);
				
				Object.layer = gameObject.layer;
				
				Object.AddComponent<Rigidbody>();
				Object.AddComponent<Disappear>();
				MeshCollider collider =  Object.AddComponent<MeshCollider>();
				collider.convex = true;
				
				Object.rigidbody.mass = Quality;
				
				// Force is random between powerMin and powerMax, centred one unit below this
				// object so pieces tend to fly upward, with 3 as the upward modifier.
				Object.rigidbody.AddExplosionForce(powerMin + Random.value * (powerMax - powerMin), transform.position + Vector3.down,  radius, 3.0f);
			}
		}
	}

    void OnDestroy()
    {
        foreach (GameObject obj in m_Objects)
        {
            Object.Destroy(obj);
        }
    }
}
