/*
 * Waits a random 2 to 4 seconds, switches the SkinnedMeshRenderer material to the
 * Transparent/Diffuse shader, then lowers alpha from 1 at 0.5 per second and destroys the
 * GameObject once alpha reaches zero.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 渐变销毁
/// </summary>
public class Disappear : MonoBehaviour {
	SkinnedMeshRenderer mf;
	private bool run=false;
	float a =1;
	private float speed=0.5f;

	IEnumerator Start () {
		
		// Update does nothing until run is set; mf is assigned in the same coroutine step, before
		// any Update reads it.
		yield return new WaitForSeconds(Random.Range(2f, 4f));
		run=true;
		
		mf = transform.GetComponent<SkinnedMeshRenderer>();

		mf.material.shader = Shader.Find("Transparent/Diffuse");
		
		
		
		a=1;
		mf.material.color = new Color(mf.material.color.r, mf.material.color.g, mf.material.color.b, a);
	}
	
	void Update () {
		if(run)
		{
			// At speed 0.5, a full fade from 1 takes about two seconds.
			a -= Time.deltaTime*speed;
			if (  a> 0)
			{
				mf.material.color = new Color(mf.material.color.r, mf.material.color.g, mf.material.color.b, a);
			}
			else
			{
				Destroy(gameObject);
			}
		}
	}
}
