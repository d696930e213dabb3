/*
 * Keeps a networked automaton's facing and position in step between peers. When the owner's
 * transform rotation changes, it sends the signed PlayerMesh angle (scaled to an int), its
 * position and its rotation by RPC, at most once per 0.2 seconds. The other peers store these
 * values as targets in RPC_OnDirectionInputChanged, and MoveAutomaton eases toward them every
 * frame.
 */
using UnityEngine;

public class AutomatonOperateDriving : MonoBehaviour {

	CharacterController CC;
	RoleAttribute Ra;
	Transform PlayerMesh;
	
	bool m_IsSendTurn;
	
	Vector3 TargetPos  = new Vector3();
	Quaternion TargetRot  = new Quaternion();
	Quaternion LastRoation = Quaternion.identity;
	
	[RPC]
	void RPC_OnDirectionInputChanged(int directionInput, Vector3 pos, Quaternion rot)
	{
		TargetPos = pos;
		
		// The angle arrives multiplied by 10000, so 375000 decodes to 37.5 degrees. It is turned
		// about the mesh's current up axis.
		float angle = directionInput/10000.0f;
		if(angle != 0)
		{
			TargetRot = Quaternion.AngleAxis(angle, PlayerMesh.up);
		}
		else
		{
			TargetRot = Quaternion.identity;
		}
	}
	
	// Moves the character
	void MoveAutomaton()
	{
		//surface rotation smooth by lerp
		PlayerMesh.rotation = Quaternion.Lerp(PlayerMesh.rotation,TargetRot,0.1f);
		// Each frame closes 10% of the remaining gap to the target, so the easing speed depends on
		// the frame rate.
		transform.position = Vector3.Lerp(transform.position,TargetPos,0.1f);
	}
	
	[RPC]
	void RPC_OnCharacterTurnX(Vector3 pos, Quaternion rot)
	{


	}
	
	// Use this for initialization
	void Start () 
	{
		PlayerMesh = transform.FindChild("PlayerMesh");
		CC = GetComponent<CharacterController>();
		Ra = GetComponent<RoleAttribute>();
	}
	
	// Update is called once per frame
	void Update () 
	{
        if (Ra.RobotIsMine())
		{
			if(LastRoation != transform.rotation)
			{
				if(!m_IsSendTurn)
				{
					// The flag plus the 0.2 second Invoke of ResetSendTurn limits how often turns
					// are sent.
					m_IsSendTurn = true;
					Invoke("ResetSendTurn", 0.2f);
					
					if(PlayerMesh != null)
					{
						float angle = 0.0f;
						// Quaternion.Angle is unsigned, so the sign of y*w supplies the turn
						// direction about the y axis.
						if(PlayerMesh.rotation.y*PlayerMesh.rotation.w >= 0)
						{
							angle = Quaternion.Angle(PlayerMesh.transform.rotation,Quaternion.identity);
						}
						else
						{
							angle = -Quaternion.Angle(PlayerMesh.transform.rotation,Quaternion.identity);
						}
						this.RPC("RPC_OnDirectionInputChanged", RPCMode.Others, (int)(angle*10000), transform.position, transform.rotation);
						LastRoation = transform.rotation;
					}
					else
					{
						PlayerMesh = transform.FindChild("PlayerMesh");
					}
				}
			}
		}
		else
		{
			MoveAutomaton();
		}
		
		
	}
	
	void ResetSendTurn()
	{
		m_IsSendTurn = false;
	}
}
