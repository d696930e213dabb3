/*
 * Spawns or reuses an effect object under this transform, restarts its particle systems and
 * animations, and schedules its release through Invoke timers. Start runs on the first enable and
 * again on every later re-enable. It records whether the prefab carries a legacy ParticleEmitter,
 * reapplies isShow, optionally calls Play, and registers with GetEffectCounts. Play leads to
 * DoEffect after Realsedelaytime. DoEffect leads to AutoDestroy after AutoDestroytime, and
 * AutoDestroy leads to MayDestroy after Destroydelaytime, which sets the flag read by
 * GetDestroyed. Stop cancels every pending step of that chain.
 */
using UnityEngine;
[RequireComponent (typeof(GetEffectCounts))]
public class EffectController : MonoBehaviour {
	public GameObject mygameobject;
	public Transform MountPoint;
	public float AutoDestroytime;
	public float Realsedelaytime;
	public bool autoPlay = true;
	public float Destroydelaytime;
	public bool m_IsUseLocalScale = false;
	
	private bool RealseEffect;
	private GameObject effectobject;
	private bool isparticle;
	private bool maydestroy;
	private bool DestroyOnce;
	public string m_MyGameObjectName = string.Empty;
	
	private bool mayrealse = true;
	
	ParticleEmitter[] paticalEmitters = null;
	
	ParticleSystem[] paticalSystems = null;
	
	Animation[] animations = null;
	
	bool isStop = false;
	
	bool isPlaying;
	
	private bool m_Started = false;

	/// <summary>
	/// 是否显示
	/// </summary>

	public bool isShow = true;
	
	/// <summary>
	/// Stores the flag so Start can reapply it later, and toggles the effect object only if one is
	/// held.
	/// </summary>
	public void ShowEffect(bool show)
	{
		isShow = show;
		
		if (show)
		{
			if (effectobject)
			{
				effectobject.SetActive(true);	
			}
		}
		else
		{
			if (effectobject)
			{
				effectobject.SetActive(false);	
			}
		}
	}
	
	private GetEffectCounts m_GetEffectCounts;
	
	/// <summary>
	/// Looks up GetEffectCounts lazily and caches it. Start calls this on every run, so each
	/// re-enable is counted again.
	/// </summary>
	private void EffectAdd()
	{
		if (m_GetEffectCounts == null)
		{
			m_GetEffectCounts = this.GetComponent<GetEffectCounts>();
			if (m_GetEffectCounts != null)
			{
				m_GetEffectCounts.EffectAdd();
			}
		}
		else
		{
			m_GetEffectCounts.EffectAdd();
		}
	}
	
	/// <summary>
	/// Same lazy lookup as EffectAdd; it is reached only from MayDestroy.
	/// </summary>
	private void DestroyEff()
	{
		if (m_GetEffectCounts == null)
		{
			m_GetEffectCounts = this.GetComponent<GetEffectCounts>();
			if (m_GetEffectCounts != null)
			{
				m_GetEffectCounts.DestroyEff();
			}
		}
		else
		{
			m_GetEffectCounts.DestroyEff();	
		}
		
	}

	public void ShowEffect()
	{
		isShow = true;
		if (effectobject)
		{
			effectobject.SetActive(true);	
		}
		
	}
	
	public void HideEffect()
	{
		isShow = false;
		if (effectobject)
		{
			effectobject.SetActive(false);	
		}
	}
	
	/// <summary>
	/// Becomes true once MayDestroy has run, either from the AutoDestroy timer or from Effect.
	/// </summary>
	public bool GetDestroyed()
	{
		return maydestroy;
	}
	
	void Awake ()
	{
		if (this.GetComponent<GetEffectCounts>() == null)
		{
			this.gameObject.AddComponent("GetEffectCounts");
		}
	}
	
	void PlayAnimation()
	{
		if (animations != null)
		{
			for (int i = 0; i < animations.Length; i++)
			{
				if (animations[i])
				{
					animations[i].Play();
				}
			}
		}
	}
	void StopAnimation()
	{
		if (animations != null)
		{
			for (int i = 0; i < animations.Length; i++)
			{
				if (animations[i])
				{
					animations[i].Stop();
				}
			}
		}
	}
	
	
	void StopPatical()
	{
		if (paticalSystems != null)
		{
			for (int i = 0; i < paticalSystems.Length; i++)
			{
				if (paticalSystems[i])
				{
					paticalSystems[i].Stop();
				}
			}
		}
		
	}
	
	void PlayPatical()
	{
		if (paticalSystems != null)
		{
			for (int i = 0; i < paticalSystems.Length; i++)
			{
				if (paticalSystems[i])
				{
					paticalSystems[i].Play();
				}
			}
		}
		
	}
	
	public void Play()
	{
		// The effect object is resolved only when none is held. Clearing both caches makes the
		// children of a newly spawned object get looked up; if mygameobject is this object, the
		// effect plays in place without spawning.
		if (effectobject == null)
		{
			paticalSystems = null;
			animations = null;
			if (mygameobject != null && mygameobject == this.gameObject)
			{
				effectobject = this.gameObject;
			}
			else
			{
				if (mygameobject != null)
				{
					effectobject = Spawner_c.Spawn(mygameobject, transform.position, transform.rotation);
				}
				if (m_IsUseLocalScale)
				{
					effectobject.transform.localScale = transform.localScale;
				}
				// Parenting makes the spawned effect follow this transform, and the prefab's own
				// local rotation is kept.
				effectobject.transform.parent = transform;
				if (mygameobject != null)
				{
					effectobject.transform.localRotation = mygameobject.transform.localRotation;
				}
			}
		}
		
		// On a replay of the same object, the cached component arrays are reused.
		if (paticalSystems == null)
		{
			paticalSystems = effectobject.GetComponentsInChildren<ParticleSystem>();
		}
		if (animations == null)
		{
			animations = effectobject.GetComponentsInChildren<Animation>();
		}
		
		isStop = false;
		
		// Everything is stopped first so that DoEffect restarts the effect from the beginning
		// instead of continuing it.
		StopPatical();
		StopAnimation();
		
		// A positive delay postpones the start; for example, 0.5 plays the effect half a second
		// later, while zero or a negative value plays it at once.
		if (Realsedelaytime > 0)
		{
			this.Invoke("DoEffect",Realsedelaytime);
		}
		else
		{
			DoEffect();
		}
	}
	
	void DoEffect()
	{
		PlayPatical();
		PlayAnimation();
		
		// With AutoDestroytime at zero or below, no release is scheduled and the effect stays
		// until Stop or Effect handles it.
		if (AutoDestroytime > 0)
		{
			this.Invoke("AutoDestroy",AutoDestroytime);
		}
	}
	
	void AutoDestroy()
	{
		// With a positive delay, the object is handed to Spawner_c.Destroy with that delay and the
		// reference is cleared at once; otherwise the ref overload is used. In both cases
		// MayDestroy is scheduled after Destroydelaytime.
		if (Destroydelaytime > 0)
		{
			Spawner_c.Destroy(effectobject,Destroydelaytime);
			effectobject = null;
		}
		else
		{
			Spawner_c.Destroy(ref effectobject);
		}
		this.Invoke("MayDestroy",Destroydelaytime);
	}
	
	public void Stop()
	{
		// This cancels all pending DoEffect, AutoDestroy and MayDestroy calls on this component,
		// so a stopped effect is neither released nor flagged; only emitter-mode effects also stop
		// emitting.
		CancelInvoke();
		isStop = true; 
		
		if (isparticle)
		{
			if (effectobject)
			{
				effectobject.particleEmitter.emit = false;
			}
		}
	}
	
	/// <summary>
	/// On the first enable OnEnable runs before Start, so m_Started limits this rerun to later
	/// re-enables.
	/// </summary>
	void OnEnable()
	{
		if (m_Started)
		{
			Start();
		}
	}
	
	void Start()
	{
		m_Started = true;
		// Emitter mode is chosen when the prefab root has a legacy ParticleEmitter; Stop and
		// Effect then toggle emission instead of only destroying.
		if (mygameobject != null && mygameobject.particleEmitter != null)
		{
			isparticle = true;
		}
		
		ShowEffect(isShow);
		
		if (autoPlay)
		{
			Play();
		}
		
		EffectAdd();
	}
	
	void MayDestroy()
	{
		maydestroy = true;
		DestroyEff();
	}

		/// <summary>
		/// Effect this instance.
		/// 因为碰撞被关闭后不会马上销毁所以增加 
		/// </summary>
	void Effect()
	{
		// When RealseEffect is true, this spawns the effect if it is absent, or resumes emission
		// in emitter mode. Otherwise it stops emission and releases the object once no particles
		// are left; non-emitter effects are released a single time with Destroydelaytime.
		if (RealseEffect)
		{
			if (effectobject == null)
			{
				if (mygameobject != null)
				{
					effectobject = Spawner_c.Spawn(mygameobject, transform.position, transform.rotation);
				}
				if (m_IsUseLocalScale)
				{
					effectobject.transform.localScale = transform.localScale;
				}
				effectobject.transform.parent = transform;
				mayrealse = false;
			}
			else
			{
				if (isparticle)
				{
					effectobject.particleEmitter.emit = true;
				}
			}
		}
		else
		{
			if (effectobject)
			{
				if (isparticle)
				{
					
					effectobject.particleEmitter.emit = false;
					// Release waits for the last live particle, so this branch must be called
					// repeatedly until the count reaches zero.
					if (effectobject.particleEmitter.particleCount <= 0)
					{
						Spawner_c.Destroy(ref effectobject);
						MayDestroy();
					}
				}
				else
				{
					// DestroyOnce keeps repeated calls from scheduling MayDestroy more than once.
					if (!DestroyOnce)
					{
						if (effectobject )
						{
							Spawner_c.Destroy(effectobject,Destroydelaytime);
							effectobject = null;
						}
						
						this.Invoke("MayDestroy",Destroydelaytime);
						DestroyOnce = true;
					}
				}
			}
		}
	}
}
