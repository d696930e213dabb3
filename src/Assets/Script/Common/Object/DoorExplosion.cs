/*
 * On the first collision with an object in the SceneobjectTerrain or Sceneobject layer, shakes the
 * main camera's CameraCon once; later collisions are ignored.
 */
using UnityEngine;

public class DoorExplosion : MonoBehaviour {
	
	private int CollisionCount = 0;

	void Start () 
	{
		CollisionCount = 0;
	}
	
	void Update () {
	
	}
	
	void OnCollisionEnter (Collision collision)
	{
		
		if (collision.gameObject.layer == LayerMask.NameToLayer("SceneobjectTerrain") || collision.gameObject.layer == LayerMask.NameToLayer("Sceneobject") )
		{
			if (CollisionCount == 0)
			{
				CollisionCount += 1;
				CameraCon cameraCon = Camera.mainCamera.GetComponent<CameraCon>();
				// Strength is 20 divided by the distance to the camera, so an impact 10 units away
				// gives 2, and closer impacts shake harder.
				cameraCon.CameraEarthquake(20 / (transform.position - cameraCon.transform.position).magnitude);
			}
			
		}
		
	}
}
