  /*
   * Once on Awake, walks every descendant depth-first and collects the materials of each
   * MeshRenderer and each ParticleSystem into two public lists for other code to adjust or play.
   */
  using System.Collections.Generic;
  using UnityEngine;

  public class GetEffectMeshRendererMaterial : MonoBehaviour {
  
  	public List<Material> materials = new List<Material>();//调节粒子的Material

  	public List<ParticleSystem> particles = new List<ParticleSystem>();//播放停止粒子系统

  	void Awake()
  	{
  		FindMaterial(transform);
  	}
  	void FindMaterial(Transform trans)
  	{
  		for (int i = 0; i < trans.childCount; i++)
  		{
  			MeshRenderer trail = trans.GetChild(i).GetComponent<MeshRenderer>();
  			if (trail)
  			{
  				// Renderer.materials gives per-renderer instances, so edits to the collected
  				// materials affect only these renderers.
  				Material[] trailMaterials = trail.materials;
  				if (trailMaterials != null)
  				    materials.AddRange(trailMaterials);
  			}
  		
  			ParticleSystem ps = trans.GetChild(i).GetComponent<ParticleSystem>() ;
  			if (ps != null)
  				particles.Add (ps);


  			FindMaterial (trans.GetChild(i));
  		}
  	}


  }
