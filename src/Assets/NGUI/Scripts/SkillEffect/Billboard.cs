/*
 * Every LateUpdate turns the object to face Camera.main. It then applies a fixed rotation chosen
 * by XYZ, which decides which local axis points at the camera, and by RTB, which rolls the object
 * about that axis. Last, it multiplies in the BillboradX/Y/Z Euler offset. LookAt rebuilds the
 * rotation every frame, so the offset does not build up while a camera exists.
 */
using UnityEngine;

public class Billboard : MonoBehaviour {
	
	public billboardXYZ XYZ = billboardXYZ.Z;
	public BillboradEuler RTB = BillboradEuler.right;
	public float BillboradX;
	public float BillboradY;
	public float BillboradZ;
	Quaternion BillboradLocalRation;
	/// <summary>
	/// 公告板上下左右方向
	/// </summary>
	public enum BillboradEuler
	{
		up = 1,
		right = 2,
		left = 3,
		down = 4
	}
	/// <summary>
	/// 公告板XYZ
	/// </summary>
	public enum billboardXYZ
	{
		/// <summary>
		/// Values start at 1, so a zero XYZ matches no case and skips LookAt. The offset in
		/// LateUpdate then compounds every frame.
		/// </summary>
		X = 1,
		Y = 2,
		Z = 3
	}

	void Start () {
	}
	
	void LateUpdate () {
		// LookAt must come first so that the offset is applied on top of a fresh camera-facing
		// rotation.
		LookAt();
		
		// Multiplying on the right applies the offset about the object's own axes; for example,
		// BillboradZ = 45 adds a 45 degree turn about local Z.
		BillboradLocalRation = transform.localRotation * Quaternion.Euler (BillboradX, BillboradY, BillboradZ);

		transform.localRotation = BillboradLocalRation;
	}
	
	void LookAt()
	{
		// LookAt points local +Z at the camera. In X mode, Euler(0,-90,0) turns local +X toward
		// the camera; in Y mode, Euler(0,90,90) turns local +Y toward it. RTB then rolls about
		// that axis: up adds 0, right +90, left -90 and down 180.
		switch (XYZ)
		{
		case billboardXYZ.X:
			// Without a main camera the method returns before any rotation is set, and the
			// LateUpdate offset is multiplied onto the previous rotation.
			if(null == this.transform||null == Camera.main)
			{
				return;
			}

			this.transform.LookAt(Camera.main.transform.position);
			switch (RTB)
			{
			case BillboradEuler.up:
				this.transform.localRotation = this.transform.localRotation * Quaternion.Euler(0f,-90f,0f);
				break;
			case BillboradEuler.right:
				this.transform.localRotation = this.transform.localRotation * Quaternion.Euler(0f,-90f,0f) * Quaternion.Euler(90f,0f,0f);
				break;
			case BillboradEuler.left:
				this.transform.localRotation = this.transform.localRotation * Quaternion.Euler(0f,-90f,0f) * Quaternion.Euler(-90f,0f,0f);
				break;
			case BillboradEuler.down:
				this.transform.localRotation = this.transform.localRotation * Quaternion.Euler(0f,-90f,0f) * Quaternion.Euler(180f,0f,0f);
				break;
			default:
				break;
			}
			break;
			
		case billboardXYZ.Y:
			if(null == this.transform||null == Camera.main)
			{
				return;
			}

			this.transform.LookAt(Camera.main.transform.position);
			switch (RTB)
			{
			case BillboradEuler.up:
				this.transform.localRotation = this.transform.localRotation * Quaternion.Euler(0f,90f,90f);
				break;
			case BillboradEuler.right:
				this.transform.localRotation = this.transform.localRotation * Quaternion.Euler(0f,90f,90f) * Quaternion.Euler(0f,90f,0f);
				break;
			case BillboradEuler.left:
				this.transform.localRotation = this.transform.localRotation * Quaternion.Euler(0f,90f,90f) * Quaternion.Euler(0,-90f,0f);
				break;
			case BillboradEuler.down:
				this.transform.localRotation = this.transform.localRotation * Quaternion.Euler(0f,90f,90f) * Quaternion.Euler(0f,180f,0f);
				break;
			default:
				break;
			}
			break;
			
		case billboardXYZ.Z:
			if(null == this.transform||null == Camera.main)
			{
				return;
			}

			this.transform.LookAt(Camera.main.transform.position);
			switch (RTB)
			{
			case BillboradEuler.up:
				// This assignment leaves the rotation unchanged, so "up" keeps the plain LookAt
				// result.
				this.transform.localRotation = this.transform.localRotation;
				break;
			case BillboradEuler.right:
				this.transform.localRotation = this.transform.localRotation * Quaternion.Euler(0f,0f,90f);
				break;
			case BillboradEuler.left:
				this.transform.localRotation = this.transform.localRotation * Quaternion.Euler(0f,0f,-90f);
				break;
			case BillboradEuler.down:
				this.transform.localRotation = this.transform.localRotation * Quaternion.Euler(0f,0f,180f);
				break;
			default:
				break;
			}
			break;
			
		default:
			break;
		}
	}

}
