/*
 * Draws a flat ribbon between PointA and PointB. Start hangs an anchor on each point, each with
 * two vertex markers as children. Every LateUpdate turns the anchors toward each other and places
 * the markers width units to either side. It then writes their positions, in this object's local
 * space, into a four-vertex mesh.
 */
using UnityEngine;

public class LinkEffect : MonoBehaviour {

	public float width = 1f;
	public MeshFilter MF;
	public MeshRenderer MR;
	public Transform PointA;
	public Transform PointB;
	
	Transform Link_1;
	Transform Link_2;
	Transform vertex_1;
	Transform vertex_2;
	Transform vertex_3;
	Transform vertex_4;
	Mesh mesh;
	
	void Awake()
	{
		MF = GetComponent<MeshFilter>();
		if (null == MF) 
		{
			MF = gameObject.AddComponent<MeshFilter>();
		}
		MF.hideFlags = HideFlags.HideAndDontSave;
		
		MR = GetComponent<MeshRenderer>();
		if (null == MR)
		{
			MR = gameObject.AddComponent<MeshRenderer>();
		}
		MR.hideFlags = HideFlags.HideAndDontSave;
		
	}
	
	
	// Use this for initialization
	void Start () {
		// Anchors sit at the origin of each point and move with them, so PointA and PointB must be
		// assigned before Start.
		Link_1 = new GameObject().transform;
		Link_1.parent = PointA;
		Link_1.localPosition = Vector3.zero;
		
		Link_2 = new GameObject().transform;
		Link_2.parent = PointB;
		Link_2.localPosition = Vector3.zero;
		
		vertex_1 = new GameObject().transform;
		vertex_1.parent = Link_1;
		
		vertex_2 = new GameObject().transform;
		vertex_2.parent = Link_1;
		
		vertex_3 = new GameObject().transform;
		vertex_3.parent = Link_2;
		
		vertex_4 = new GameObject().transform;
		vertex_4.parent = Link_2;
	}
	
	// Update is called once per frame
	void LateUpdate () {
		Drow();
	}
	void OnDestroy()
	{
		if (mesh != null)
		{
			Destroy(mesh);
		}
	}
	void Drow()
	{
		if(PointA != null & PointB != null)
		{
			Quaternion A;
			A= new Quaternion();
			Quaternion B;
			B = new Quaternion();
			
			Link_1.LookAt(Link_2);
			if(Camera.mainCamera && Camera.mainCamera.transform != null)
			{
				// The camera's position is passed as the up vector, which rolls the anchor about
				// its forward axis depending on where the camera is.
				A.SetLookRotation(Link_1.forward, Camera.mainCamera.transform.position);
			}
			Link_1.rotation = A;
			
			Link_2.LookAt(Link_1);
			if(Camera.mainCamera && Camera.mainCamera.transform != null)
			{
				B.SetLookRotation(Link_2.forward, Camera.mainCamera.transform.position);
			}
			
			
			Link_2.rotation = B;
			// Link_1's localPosition is zero, so vertex_1 lands width units along the anchor's
			// left axis. The other three markers follow the same pattern.
			vertex_1.localPosition = Link_1.localPosition + Vector3.left*width;
			Vector3 dir1 = vertex_1.position - transform.position;
			// Vertices are stored in this object's local space because the mesh is drawn with this
			// object's transform.
			dir1 = transform.InverseTransformPoint(vertex_1.position);
			
			vertex_2.localPosition = Link_1.localPosition + Vector3.right*width;
			Vector3 dir2 = vertex_2.position - transform.position;
			dir2 = transform.InverseTransformPoint(vertex_2.position);
			
			vertex_3.localPosition = Link_2.localPosition + Vector3.left*width;
			Vector3 dir3 = vertex_3.position - transform.position;
			dir3 = transform.InverseTransformPoint(vertex_3.position);
			
			vertex_4.localPosition = Link_2.localPosition + Vector3.right*width;
			Vector3 dir4 = vertex_4.position - transform.position;
			dir4 = transform.InverseTransformPoint(vertex_4.position);
			
			// One mesh is created and reused every frame. OnDestroy frees it, since meshes built
			// in code are not released with the object.
			if (mesh == null)
			{
				mesh = new Mesh();
			}
			MF.sharedMesh = mesh;
			MF.sharedMesh.vertices = new Vector3[]{dir1,dir2,dir3,dir4};
			MF.sharedMesh.normals = new Vector3[]{dir1,dir2,dir3,dir4};
			MF.sharedMesh.uv = new Vector2[4]{new Vector2(0,0),new Vector2(1,0),new Vector2(1,1),new Vector2(1,0)};
			// There are four triangles: the first two cover the quad, and the last two repeat them
			// with reversed winding so it shows from both sides.
			MF.sharedMesh.triangles = new int[12]{1,2,0,0,2,3,2,1,0,2,0,3};
			
			
		}
		
	}
}
