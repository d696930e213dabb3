/*
 * Builds a ribbon trail from snapshots of three transforms. The Start coroutine samples the root,
 * PointA and PointB positions into MeshSection every TrailDensity seconds and drops the oldest
 * samples, while Update rebuilds the mesh from whatever samples exist. Older samples are pulled
 * toward the root and take later colours. A positive TrailLift gives a trail that ends and
 * destroys its object, zero runs forever, and a negative value stops sampling at once.
 */
using UnityEngine;
using System.Collections;

public class TrailClass : MonoBehaviour {
	public Material[]  MeshMaterials;
	private Renderer myRenderer;
	private MeshFilter mf;
	public float Contraction;
	public Color[] TrailColor;
	public Transform PointA;
	public Transform PointB;
	public float GizmosrootSize = 0.05f;
	public float GizmosPointSize = 0.02f;
	public bool DisPlayGizmos = true;
	public float TrailLift = 1.0f;
	private float TrailTimer = 1.0f;
	public float TrailLength = 0.5f;
	public float TrailDensity = 0.01f;
	ArrayList MeshSection = new ArrayList();
	ArrayList verts = new ArrayList();
	ArrayList colors = new ArrayList();
	ArrayList uvs = new ArrayList();
	ArrayList inds = new ArrayList();
	ArrayList nmls = new ArrayList();
	// Use this for initialization
	IEnumerator Start () {
		myRenderer = GetComponent<Renderer>();
		if(!myRenderer)
		{
			myRenderer = gameObject.AddComponent<MeshRenderer>();
			myRenderer.hideFlags = HideFlags.HideAndDontSave;
		}
		mf = GetComponent<MeshFilter>();
		if(!mf)
		{
			mf = gameObject.AddComponent<MeshFilter>();
			mf.hideFlags = HideFlags.HideAndDontSave;
		}
		myRenderer.materials = MeshMaterials;
		
		if(TrailLift > 0)
		{
			TrailTimer = TrailLift;
			while(TrailTimer>0)
			{
				float nowtime = Time.time;
				yield return new WaitForSeconds(TrailDensity);
				if(TrailTimer>TrailLength)
				{
					AddPoint();
				}
				// Deletion starts once elapsed time passes TrailLength. With TrailLift 1 and
				// TrailLength 0.5, the first half second only adds, then each step adds one sample
				// and removes one. After the timer falls below 0.5, steps only remove.
				if(TrailLift - TrailLength > TrailTimer)
				{
					DeletePoint();
				}
				// Measured elapsed time is subtracted, since a wait can run longer than
				// TrailDensity.
				TrailTimer = TrailTimer - (Time.time-nowtime);
			}
			Destroy(gameObject);
		}
		else
		{
			TrailTimer = TrailLift;
			while(TrailLift == 0)
			{
				float nowtime = Time.time;
				yield return new WaitForSeconds(TrailDensity);
				AddPoint();
				// TrailTimer counts up until it exceeds TrailLength. From then on, each added
				// sample is matched by a deletion, keeping the sample count fixed.
				if(TrailTimer>TrailLength)
				{
					DeletePoint();
				}
				else
				{
					TrailTimer = TrailTimer + (Time.time-nowtime);
				}
				
				
			}
			
			
		}
	}
	void DeletePoint()
	{
		if(MeshSection.Count >0)
		{
			MeshSection.RemoveAt(0);				
		}
		
	}
	
	void AddPoint()
	{
		Vector3[] Points = new Vector3[3];
		Points[0] = transform.position;
		Points[1] = PointA.position;
		Points[2] = PointB.position;
		MeshSection.Add(Points);
	}
	void Drow()
	{
		verts.Clear();
		uvs.Clear();
		inds.Clear();
		colors.Clear();
		nmls.Clear();
		
		for(int i = 0; i < MeshSection.Count; ++i)
		{
			
			
			// The lerp factor is (Count - i) / Count * Contraction. With 4 samples and Contraction
			// 1, the oldest sample (i = 0) collapses onto the root and the newest (i = 3) moves a
			// quarter of the way.
			Vector3 dir0 = transform.InverseTransformPoint(Vector3.Lerp(((Vector3[])MeshSection[i])[2],((Vector3[])MeshSection[i])[0],(float)(MeshSection.Count-i)/(float)MeshSection.Count*Contraction));
			Vector3 dir = transform.InverseTransformPoint(Vector3.Lerp(((Vector3[])MeshSection[i])[1],((Vector3[])MeshSection[i])[0],(float)(MeshSection.Count-i)/(float)MeshSection.Count*Contraction));
			
			
			verts.Add(dir0);
			verts.Add(dir);
			nmls.Add(((Vector3[])MeshSection[i])[1]);
			// u runs from 1 at the oldest sample to 0 at the newest. v is 1 on the first vertex of
			// each pair and 0 on the second.
			uvs.Add(new Vector2(1.0f-(float)i/(float)(MeshSection.Count -1),1) );
			Color curcolor = Color.white;
			
			if(TrailColor.Length == 1)
			{
				curcolor = TrailColor[0];
			}
			else if(TrailColor.Length >1)
			{
				// Maps the newest sample to TrailColor[0] and older ones toward the last colour.
				// With 4 samples and 3 colours, i = 0 gives 1.5, halfway between colours 1 and 2.
				// The value stays below Length - 1, so index + 1 is in range.
				float color = (float)(MeshSection.Count-1-i)*((float)(TrailColor.Length-1)/(float)MeshSection.Count);
				curcolor = Color.Lerp(TrailColor[(int)color],TrailColor[(int)color+1],color-(int)color);
			}
			
			curcolor.a = 1;
			colors.Add(curcolor);
			nmls.Add(((Vector3[])MeshSection[i])[2]);
			uvs.Add(new Vector2(1.0f-(float)i/(float)(MeshSection.Count-1),0));
			colors.Add(curcolor);
			
			
			if(i > 0)
			{
				// Sample i owns vertices 2i and 2i + 1, and two triangles join them to the
				// previous pair.
				inds.Add(2*i - 2);
				inds.Add(2*i - 1);
				inds.Add(2*i);
				
				inds.Add(2*i + 1);
				inds.Add(2*i);
				inds.Add(2*i - 1);
				
			}
		}
		// Clearing first lets the vertex array shrink without old triangles pointing past its end.
		mf.mesh.Clear();
		mf.mesh.vertices = (Vector3[])verts.ToArray(typeof(Vector3));
		
		
		mf.mesh.colors = (Color[])colors.ToArray(typeof(Color));
		
		
		mf.mesh.uv =  (Vector2[])uvs.ToArray(typeof(Vector2));
		
		mf.mesh.normals = (Vector3[])nmls.ToArray(typeof(Vector3));
		
		mf.mesh.triangles = (int[])inds.ToArray(typeof(int));
		
		
	}
	void OnDrawGizmos()
	{
		if(DisPlayGizmos)
		{
			if(PointA != null & PointB != null)
			{
				Gizmos.color = Color.red;
				Gizmos.DrawSphere(transform.position,GizmosrootSize);
				
				Gizmos.color = Color.green;
				Gizmos.DrawSphere(PointA.position,GizmosPointSize);
				Gizmos.DrawSphere(PointB.position,GizmosPointSize);
			}
		}
	}
	
	
	// Update is called once per frame
	void Update () {
		
		if(MeshSection.Count > 0)
		{
			Drow();
		}
	}
}
