/*
 * Spawns sub pieces while a FirePiece on the same object is alive, driven by that piece's
 * messages. OnFirePieceInitOk sets m_Alive and starts the loop. OnFirePieceExplorsion clears it,
 * so the loop ends after its current wait. Each pass asks the mother piece's skill control to
 * create a sub piece at one of the first five m_DireTrans transforms, with a fresh piece ID. The
 * spawn then waits m_CreatePerTime seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpawnSubFirePiece : MonoBehaviour {

	public FirePiece m_FirePieceMom;
	public FirePiece m_FirePieceEgg;
	public Transform m_CreatePoint;
	public Vector3 m_CreateRandomRange;
	public float m_CreatePerTime;
	public Quaternion m_CreateDir;

	public Transform[] m_DireTrans;
	private bool m_Alive;

	public void OnFirePieceInitOk()
	{
		m_Alive = true;
		StartCoroutine(CreateFirePieceEgg());
	}

	public void OnFirePieceExplorsion()
	{
		m_Alive = false;
	}

	/// <summary>
	/// Each axis is drawn between the range value and its negation. An axis with range 0 stays 0.
	/// </summary>
	Vector3 GetARandomVector3()
	{
		float x = 0;
		float y = 0;
		float z = 0;

		if(m_CreateRandomRange.x!=0)
		{
			x = Random.Range(m_CreateRandomRange.x,-m_CreateRandomRange.x);
		}
		if(m_CreateRandomRange.y!=0)
		{
			y = Random.Range(m_CreateRandomRange.y,-m_CreateRandomRange.y);
		}
		if(m_CreateRandomRange.z!=0)
		{
			z = Random.Range(m_CreateRandomRange.z,-m_CreateRandomRange.z);
		}
		
		return new Vector3 (x,y,z);
	}

	/// <summary>
	/// Same per-axis draw, offset by the matching component of the create point's rotation
	/// quaternion. w is always 0.
	/// </summary>
	Quaternion GetARandomQue3()
	{
		float x = 0;
		float y = 0;
		float z = 0;
		float w = 0;
		
		if(m_CreateRandomRange.x!=0)
		{
			x = Random.Range(m_CreateRandomRange.x,-m_CreateRandomRange.x) + m_CreatePoint.rotation.x;
		}
		if(m_CreateRandomRange.y!=0)
		{
			y = Random.Range(m_CreateRandomRange.y,-m_CreateRandomRange.y) + m_CreatePoint.rotation.y;
		}
		if(m_CreateRandomRange.z!=0)
		{
			z = Random.Range(m_CreateRandomRange.z,-m_CreateRandomRange.z) + m_CreatePoint.rotation.z;
		}
		
		return new Quaternion (x,y,z,w);
	}
	
	IEnumerator CreateFirePieceEgg () {
		// m_Alive is checked once per pass, after the previous wait.
		for(;m_Alive;)
		{
			if(m_FirePieceMom){
				if(!m_CreatePoint)
				{
					// Falls back to this object's transform when no create point is set.
					m_CreatePoint = transform;
				}

				Vector3 pos = m_CreatePoint.position + GetARandomVector3();
				Quaternion qua = GetARandomQue3();
				// The integer Random.Range excludes its upper bound, so index is 0 to 4 and
				// m_DireTrans needs at least five entries.
				int index = Random.Range(0,5);
				m_FirePieceMom.m_Skill.m_SkillControl.CreateSubFirePiece( (int)(m_FirePieceMom.m_Skill.RSID), m_DireTrans[index].position, m_DireTrans[index].rotation, FirePiece.GetPieceID(),0);
			}
			yield return new WaitForSeconds(m_CreatePerTime);
		}
	}

	/// <summary>
	/// Returns the configured egg prefab. The spawn loop does not read it.
	/// </summary>
	public FirePiece GetFirePieceEgg()
	{
		return m_FirePieceEgg;
	}
}
