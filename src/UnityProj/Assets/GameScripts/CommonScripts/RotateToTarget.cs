/*
 * While rotate is set and a target exists, slerps each frame toward facing the target, keeps only
 * yaw, then tells the CharacterOperateDriving found at Start that rotation changed.
 */
using UnityEngine;

public class RotateToTarget : MonoBehaviour {

	public Transform target;
	public bool rotate = false;
	public CharacterOperateDriving locomotion;
	public float rotateSpeed = 3.5f;

	void Start()
	{
		locomotion = GetComponent<CharacterOperateDriving>();
	}
	
	public void SetTarget(Transform target)
	{
		this.target = target;
	}

	void Update()
	{

		if ( target && rotate)
		{
			transform.rotation = Quaternion.Slerp(
						transform.rotation,
						Quaternion.LookRotation(target.position - transform.position,Vector3.up),
						rotateSpeed * Time.deltaTime
				);
			// Zeroing x and z leaves a turn about the vertical axis only.
			transform.rotation = new Quaternion(0,transform.rotation.y,0,transform.rotation.w);
			
			if (locomotion)
			{
				locomotion.RotateChanged();
			}
		}
	}
}
