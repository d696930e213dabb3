/*
 * Controls a wall built from the pieces in objs. vibration pushes each piece along its local z and
 * plays a heartbeat sound, and Update eases the pieces back while the wall stands. collapsed runs
 * once, and not on a server. It strips the animation and DoorLightCd components and turns every
 * piece and the center into physics objects with DoorExplosion and Disappear. It also removes both
 * effects, plays the explosion sound and spawns InstantiateEffect.
 */
using UnityEngine;

public class WallCon : MonoBehaviour {

	public Transform center;

	public UnityEngine.Transform[] objs;

	public AudioClip vibrationsound;

	public AudioClip collapsedsound;

	public GameObject Effect1;

	public GameObject Effect2;

	public GameObject InstantiateEffect ;
    public string m_InstantiateEffectStr;

	public Transform Instantiatepoint;

	private bool m_Conllapsed = false;

	public SoundControl m_SoundControl;

	void Update () {

		if (!m_Conllapsed) 
		{
			for (int i = 0; i < objs.Length; i++) 
			{
                if (objs[i].localPosition.z != 0)
                {
                    // A blend of deltaTime * 10 closes about a sixth of the gap per frame at 60
                    // fps. Only z is checked because vibration only offsets z.
                    objs[i].localPosition = Vector3.Lerp(objs[i].localPosition, Vector3.zero, Time.deltaTime * 10);
                }
			}
		}

	}
	void Start () {
		m_Conllapsed = false;

		if (!m_SoundControl) 
		{
			m_SoundControl = GetComponent<SoundControl>();
		}
	}
	
	public bool IsConllapsed
	{
		get { return m_Conllapsed; }
	}

	public void vibration()
	{
		for(int i=0;i<objs.Length;i++)
		{
            // The integer Random.Range excludes its maximum, so each piece gets a z offset of 0, 1
            // or 2.
            objs[i].gameObject.transform.localPosition = new Vector3(0, 0, Random.Range(0, 3));
		}

		PlayVibrationSound();
	}

	public void collapsed()
	{
        // A server returns here, so the wall never collapses there.
        if (Network.isServer)
        {
            return;
        }
		if (!IsConllapsed) 
		{

			// Set first so that any later call skips the collapse.
			m_Conllapsed = true;

			Destroy ( this.gameObject.transform.gameObject.GetComponent<DoorLightCd>());

			Destroy(this.gameObject.transform.gameObject.GetComponent<Animation>());

			for(int i=0;i<objs.Length;i++)
			{
				objs[i].gameObject.AddComponent<Rigidbody> ();
				objs[i].rigidbody.AddRelativeForce((float)Random.Range (-1000, 1000), (float)Random.Range(-2000,-3000), 0);
				objs[i].gameObject.AddComponent<DoorExplosion>();
				
				
				objs[i].gameObject.AddComponent<Disappear>();

			}

			center.gameObject.AddComponent<Disappear>();

			if (Effect1 != null)
			{
				Destroy(Effect1);
			}
			if (Effect2 != null)
			{
				Destroy(Effect2);
			}

			PlayCollapsedSound();

            if (InstantiateEffect == null && !string.IsNullOrEmpty(m_InstantiateEffectStr))
            {

                try { 
                }
                catch
                {
                    Debug.LogError("There is no GameObject witch name is" + m_InstantiateEffectStr + " value is not in the ResourceMap. Please Check it.[WallCon]");
                }

            }
			if (InstantiateEffect) 
			{
				GameObject m_Instantiate = Instantiate(InstantiateEffect,Instantiatepoint.transform.position,Instantiatepoint.transform.rotation) as GameObject;
				// The spawned effect goes under the wall's parent, beside the wall rather than
				// inside it.
				m_Instantiate.transform.parent = gameObject.transform.parent;
			}
		}
		
	}

	public void PlayVibrationSound()
	{
		// Sounds are skipped when no SoundControl was assigned or found on this object.
		if (m_SoundControl) 
		{
			m_SoundControl.PlaySound("heartbeat");
		}
	}

	public void PlayCollapsedSound()
	{
		if (m_SoundControl) 
		{
			m_SoundControl.PlaySound("explosion");
		}
	}

}
