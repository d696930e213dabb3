/*
 * Steers m_Firefly in a wandering path around this object. Each frame it eases its rotation toward
 * a stored target rotation. Within 5 degrees, RandomTarget picks a random point near this
 * transform, a new speed and the rotation that faces that point. Because the object keeps moving
 * along its own forward axis, its path curves toward each point instead of snapping. Debug lines
 * show the target, the heading and an optional box.
 */
using UnityEngine;

public class Firefly : MonoBehaviour {
	/// <summary>
	/// Only affects debug drawing: when true, Update outlines the target area with editor lines.
	/// Targets are picked from the area whether or not this is set.
	/// </summary>
	public bool VirtualBoundary = false;
	public float BoundaryX;
	public float BoundaryY;
	public float BoundaryZ;
	public GameObject m_Firefly;
	public float Speed = 1f;
    public float Acceleration = 0.5f;
	private float RandomSpeed = 1f;
	private Quaternion m_TargetRoation;
	private Vector3 TargrtPoint = new Vector3();
    private Vector3 m_TargetPoint;
	// Use this for initialization
	void Start () {
		// Seeding the target with this transform's rotation means that if m_Firefly starts facing
		// the same way, the first Update is already within 5 degrees and picks a real target at
		// once.
		m_TargetRoation = transform.rotation;

	}
	
	// Update is called once per frame
	void Update () {
		// Under 5 degrees counts as arrived, so a new target is chosen instead of crawling through
		// the last few degrees.
		if(Quaternion.Angle(m_Firefly.transform.rotation, m_TargetRoation)<5)
		{
			RandomTarget();
		}
		else
		{
			// A fixed 0.01 blend covers about 1% of the remaining angle per frame, so turning
			// depends on frame rate and slows as the angle shrinks.
			m_Firefly.transform.rotation = Quaternion.Lerp(m_Firefly.transform.rotation, m_TargetRoation, 0.01f);
		}
		
		Debug.DrawLine(m_Firefly.transform.position, m_TargetPoint,Color.green);
		
		Debug.DrawRay(m_Firefly.transform.position, m_Firefly.transform.forward,Color.red);
		
		Debug.DrawRay(m_Firefly.transform.position, m_Firefly.transform.forward,Color.cyan);
		
		// Moves 0.2 world units per second times RandomSpeed along the current forward. For
		// example, RandomSpeed 1.5 gives 0.3 units per second.
		m_Firefly.GetComponent<Transform>().Translate(m_Firefly.transform.forward*Time.deltaTime*0.2f*RandomSpeed,Space.World);

        // The 1 key picks a new target at once, whatever the current angle.
        if (Input.GetKeyDown(KeyCode.Alpha1)) 
        {
            RandomTarget();
        }
        
		if(VirtualBoundary == true)
		{
			Debug.DrawLine(new Vector3(transform.position.x-BoundaryX/2,transform.position.y-BoundaryY/2,transform.position.z-BoundaryX/2), new Vector3(transform.position.x-BoundaryX/2,transform.position.y-BoundaryY/2,transform.position.z+BoundaryX/2));
			Debug.DrawLine(new Vector3(transform.position.x-BoundaryX/2,transform.position.y-BoundaryY/2,transform.position.z-BoundaryX/2), new Vector3(transform.position.x-BoundaryX/2,transform.position.y+BoundaryY/2,transform.position.z-BoundaryX/2));
			Debug.DrawLine(new Vector3(transform.position.x-BoundaryX/2,transform.position.y-BoundaryY/2,transform.position.z-BoundaryX/2), new Vector3(transform.position.x+BoundaryX/2,transform.position.y-BoundaryY/2,transform.position.z-BoundaryX/2));
			
			Debug.DrawLine(new Vector3(transform.position.x+BoundaryX/2,transform.position.y-BoundaryY/2,transform.position.z+BoundaryX/2), new Vector3(transform.position.x+BoundaryX/2,transform.position.y+BoundaryY/2,transform.position.z+BoundaryX/2));
			Debug.DrawLine(new Vector3(transform.position.x+BoundaryX/2,transform.position.y-BoundaryY/2,transform.position.z+BoundaryX/2), new Vector3(transform.position.x-BoundaryX/2,transform.position.y-BoundaryY/2,transform.position.z+BoundaryX/2));
			Debug.DrawLine(new Vector3(transform.position.x+BoundaryX/2,transform.position.y-BoundaryY/2,transform.position.z+BoundaryX/2), new Vector3(transform.position.x+BoundaryX/2,transform.position.y-BoundaryY/2,transform.position.z-BoundaryX/2));
			Debug.DrawLine(new Vector3(transform.position.x-BoundaryX/2,transform.position.y+BoundaryY/2,transform.position.z+BoundaryX/2), new Vector3(transform.position.x-BoundaryX/2,transform.position.y-BoundaryY/2,transform.position.z+BoundaryX/2));
			
			Debug.DrawLine(new Vector3(transform.position.x-BoundaryX/2,transform.position.y+BoundaryY/2,transform.position.z+BoundaryX/2), new Vector3(transform.position.x-BoundaryX/2,transform.position.y+BoundaryY/2,transform.position.z-BoundaryX/2));
			Debug.DrawLine(new Vector3(transform.position.x-BoundaryX/2,transform.position.y+BoundaryY/2,transform.position.z+BoundaryX/2), new Vector3(transform.position.x+BoundaryX/2,transform.position.y+BoundaryY/2,transform.position.z+BoundaryX/2));
			
			
			Debug.DrawLine(new Vector3(transform.position.x+BoundaryX/2,transform.position.y+BoundaryY/2,transform.position.z-BoundaryX/2), new Vector3(transform.position.x+BoundaryX/2,transform.position.y+BoundaryY/2,transform.position.z+BoundaryX/2));
			Debug.DrawLine(new Vector3(transform.position.x+BoundaryX/2,transform.position.y+BoundaryY/2,transform.position.z-BoundaryX/2), new Vector3(transform.position.x+BoundaryX/2,transform.position.y-BoundaryY/2,transform.position.z-BoundaryX/2));
			Debug.DrawLine(new Vector3(transform.position.x+BoundaryX/2,transform.position.y+BoundaryY/2,transform.position.z-BoundaryX/2), new Vector3(transform.position.x-BoundaryX/2,transform.position.y+BoundaryY/2,transform.position.z-BoundaryX/2));
		}
		
	}
    void RandomTarget()
    {
        // Each coordinate is uniform in a range centred on this transform rather than on
        // m_Firefly, so the firefly keeps being drawn back around its anchor.
        TargrtPoint = new Vector3(Random.Range(transform.position.x - BoundaryX / 2, transform.position.x + BoundaryX / 2), Random.Range(transform.position.y - BoundaryY / 2, transform.position.y + BoundaryY / 2), Random.Range(transform.position.z - BoundaryX / 2, transform.position.z + BoundaryZ / 2));
        Vector3 RelativePoi = TargrtPoint - m_Firefly.transform.position;

        Debug.DrawLine(TargrtPoint, m_Firefly.transform.position, Color.yellow, 1);
        m_TargetPoint = TargrtPoint;
        // Speed varies by up to Acceleration times Speed either way: Speed 1 and Acceleration 0.5
        // give a value from 0.5 to 1.5.
        RandomSpeed = Speed + Random.Range(-Speed * Acceleration, Speed * Acceleration);

        // FromToRotation turns world forward onto the direction to the point, so m_Firefly ends up
        // facing the target once its rotation reaches this.
        m_TargetRoation = Quaternion.FromToRotation(Vector3.forward, RelativePoi);
    }
}
