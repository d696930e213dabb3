/*
 * Plays the "vibration" animation and the "heartbeat" sound roughly every two seconds until the
 * door collapses. collapsed() acts only once: it plays the collapse animation and the "explosion"
 * sound, fades the skinned mesh through Disappear, and destroys Effect1 and Effect2. It then
 * activates EffectIns, or, when none is set, instantiates InstantiateEffect at height 14.5 under
 * the door's parent.
 */
using UnityEngine;

public class DoorCon : MonoBehaviour {
	
	


	public SoundControl m_SoundControl = null;
	public AudioClip vibrationsound = null;
	public AudioClip collapsedsound = null;
	public GameObject Effect1 = null;
	public GameObject Effect2 = null;
	public GameObject InstantiateEffect;
	public GameObject EffectIns = null;
	public string m_InstantiateEffectStr;
	
	private bool m_Conllapsed = false;
	
	public SkinnedMeshRenderer m_Mesh = null;
	
	void Start()
	{
		m_Conllapsed = false;
		
		if(!m_SoundControl)
		{
			m_SoundControl = GetComponent<SoundControl>();	
		}
		
		
		// This overwrites any inspector value with the first skinned mesh found in the children.
		m_Mesh = GetComponentInChildren<SkinnedMeshRenderer>();
		
		if (EffectIns != null)
		{
			EffectIns.SetActive (false);
		}
		
	}
	
	void Update()
	{
		// Accumulates frame time and calls vibration about every 2 seconds; after the collapse the
		// timer keeps running, but vibration returns early.
		if (time < 2)
		{
			time += Time.deltaTime;			
		}
		else
		{
			time = 0;
			vibration();
		}
		
	}
	float time = 0;

	public bool IsConllapsed
	{
		get
		{
			return m_Conllapsed;
		}
	}
	public void vibration()
	{
		if (m_Conllapsed)
		{
			return;
		}
		// QueueMode.PlayNow starts the clip immediately instead of waiting for the current one.
		animation.PlayQueued("vibration",QueueMode.PlayNow);
		PlayVibrationSound();
	}

	public void collapsed()
	{
		

		
		if (IsConllapsed == false)
		{
			m_Conllapsed = true;
			
			animation.PlayQueued("collapsed",QueueMode.PlayNow);
			
			PlayCollapsedSound();
			
			m_Mesh.gameObject.AddComponent<Disappear>();
			
			if (Effect1 != null)
			{
				Destroy(Effect1);
			}
			
			if (Effect2 != null)
			{
				Destroy(Effect2);
			}
			
			// Instantiating is only a fallback for when no pre-placed EffectIns exists.
			if (EffectIns == null && InstantiateEffect)
			{
				GameObject go = Instantiate(InstantiateEffect,new Vector3(transform.position.x,14.5f,transform.position.z),transform.rotation) as GameObject; 
				go.transform.parent = this.gameObject.transform.parent;
			}
			
			if (EffectIns != null)
			{
				EffectIns.SetActive (true);
			}
		}

	}

	public void PlayVibrationSound()
	{
		if(m_SoundControl)
		{
			m_SoundControl.PlaySound("heartbeat");
		}
	}

	public void PlayCollapsedSound()
	{
		
		if(m_SoundControl)
		{
			m_SoundControl.PlaySound("explosion");
		}
	}
}
