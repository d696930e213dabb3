/*
 * Waits for the bundle download and instantiates its main asset at this object's position and
 * rotation under the same parent. It then unloads the bundle and removes this component.
 */
using UnityEngine;
using System.Collections;

public class PrefabBundleLoad : BundleLoad {

	GameObject Instance;
	void Awake()
	{
		if(m_BundleName == string.Empty)
		{
			return;	
		}
		if(Instance == null)
		{
			StartCoroutine(OnAwake());
		}
	}
	IEnumerator OnAwake()
	{
		while(!WWW.isDone)
		{
			yield return new WaitForSeconds(0.5f);	
		}
		Instance = (GameObject)Instantiate(WWW.assetBundle.mainAsset , transform.position , transform.rotation);
		Instance.transform.parent = transform.parent;
		WWW.assetBundle.Unload(false);
		Destroy(this);
		Resources.UnloadUnusedAssets();
	}
}
