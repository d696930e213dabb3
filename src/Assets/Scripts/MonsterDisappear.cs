/*
 * Fades this object's SkinnedMeshRenderer by swapping in the Transparent/Diffuse shader and
 * lowering alpha. Then it hides the object, restores the shader and full alpha, and removes
 * itself. Without a renderer it does nothing.
 */
using UnityEngine;

public class MonsterDisappear : MonoBehaviour {
	float a = 1;
	float speed = 0.5f;
	bool run = false;
	SkinnedMeshRenderer mf;
	Shader tempshader;
	// Use this for initialization
	void Start () {

		mf = (SkinnedMeshRenderer)transform.GetComponent<SkinnedMeshRenderer>();
		
		if(mf)
		{
			run = true;
			tempshader = mf.material.shader;
			mf.material.shader = Shader.Find("Transparent/Diffuse");
			a = 1;
			mf.material.color = new Color (mf.material.color.r,mf.material.color.g,mf.material.color.b, a);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(run)
		{
			// At speed 0.5, alpha falls from 1 to 0 in about two seconds.
			a = a - Time.deltaTime*speed;
			if(a>0)
			{	
				mf.material.color = new Color (mf.material.color.r,mf.material.color.g,mf.material.color.b, a);
			}
			else
			{
                mf.gameObject.SetActive(false);
				mf.material.shader = tempshader;
				mf.material.color = new Color (mf.material.color.r,mf.material.color.g,mf.material.color.b, 1);
                Destroy(this);
			}
		}
	}
}
