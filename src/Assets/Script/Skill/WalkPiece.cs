/*
 * A piece that walks along the ground. Each frame it moves forward at m_PieceSpd, then snaps its
 * height to terrain found by downward raycasts, plus m_TerrainWalkHight. Without its own collider,
 * it finds hits by casting a ray from the previous frame's end position, stored in LateUpdate, to
 * the new position. It then applies the skill hit and explodes when penetration runs out.
 */
using UnityEngine;

public class WalkPiece : FirePiece
{
	Terrain m_Terrain;

	//该地雷离地高度
	public float m_TerrainWalkHight = 0.5f;

	//地雷要保持自己平行于地面

	protected override void OnInitOk()
	{
		base.OnInitOk();
		// Zeroing the x component after base init overrides any tilt set there, leaving y, z and w
		// as they were.
		transform.rotation = new Quaternion(0,transform.rotation.y,transform.rotation.z,transform.rotation.w);
	}
	
	void Update ()
	{
		if(!m_InitOk)
		{
			return;
		}
		
		if(m_Exploded)
		{
			return;
		}


		transform.Translate(Vector3.forward*Time.deltaTime*m_PieceSpd);

		// newy starts at the current height. An unchanged value means no terrain was found yet,
		// which lets the later probes try.
		float newy = transform.position.y;
		// The first probe starts one local unit above the piece and reaches 5 units down.
		RaycastHit[] hitty = 
			Physics.RaycastAll(transform.TransformPoint(Vector3.up*1), Vector3.down,5);
		if(hitty.Length > 0){
			foreach(RaycastHit i in hitty)
			{
				ObjAttribute objAttribute2 = i.collider.gameObject.GetComponent<ObjAttribute>();
				if(objAttribute2 && objAttribute2.m_ObjAttributeType == ObjAttributeType.OAT_Terrain)
				{
					if(newy == transform.position.y || newy < i.point.y + 0.1f)
					{
						newy = i.point.y + 0.1f;
					}
					break;
				}
			}
		}
		
		if(newy == transform.position.y)
		{
			
			// Second probe: from 100 local units above, 100 long, for terrain higher than the
			// first probe reached.
			hitty = 
				Physics.RaycastAll(transform.TransformPoint(Vector3.up*100), Vector3.down,100);
			if(hitty.Length > 0){
				foreach(RaycastHit i in hitty)
				{
					
					ObjAttribute objAttribute2 = i.collider.gameObject.GetComponent<ObjAttribute>();
					if(objAttribute2 && objAttribute2.m_ObjAttributeType == ObjAttributeType.OAT_Terrain)
					{
						if(newy == transform.position.y || newy < i.point.y + 0.1f)
						{
							newy = i.point.y + 0.1f;
						}
						break;
					}
				}
			}
		}
		
		if(newy == transform.position.y)
		{
			
			// Last probe: straight down from the current position.
			hitty = 
				Physics.RaycastAll(transform.position, Vector3.down,100);
			if(hitty.Length > 0){
				foreach(RaycastHit i in hitty)
				{
					
					ObjAttribute objAttribute2 = i.collider.gameObject.GetComponent<ObjAttribute>();
					if(objAttribute2 && objAttribute2.m_ObjAttributeType == ObjAttributeType.OAT_Terrain)
					{
						if(newy == transform.position.y || newy < i.point.y + 0.1f)
						{
							newy = i.point.y + 0.1f;
						}
						break;
					}
				}
			}
		}
		// Example: terrain hit at y 2.0 with height 0.5 gives 2.0 + 0.1 + 0.5 = 2.6. If no probe
		// finds terrain, newy is the current y, so the piece rises by m_TerrainWalkHight that
		// frame.
		transform.position = new Vector3(transform.position.x,newy+m_TerrainWalkHight,transform.position.z);


		
		
		// With a collider, hits are left to the trigger callbacks and only the movement runs here.
		if(collider)
			return;
		
		RaycastHit hit;
		// The ray length is the distance moved since the last LateUpdate, so it covers exactly
		// this frame's path.
		if(Physics.Raycast(m_LatePosition,transform.position-m_LatePosition,out hit,Vector3.Distance(m_LatePosition,transform.position)))
		{
			
			ObjAttribute objAttribute = hit.collider.gameObject.GetComponent<ObjAttribute>();
			if(objAttribute!=null)
			{
				//如果碰撞地形则忽视
				if(m_IsIgnoreTerrain && objAttribute.m_ObjAttributeType == ObjAttributeType.OAT_Terrain)
				return;
				
				m_ColliderList.Add(objAttribute);
				float oldpiece = m_PenetrationP;
				oldpiece = objAttribute.AccountSkillHit(m_Skill,m_PenetrationP,m_PenetrationPOld,0f,m_UpgradeForSkillParam,m_PieceID);
				//穿刺值被减了
				if (oldpiece != m_PenetrationP)
				{
					
					if(m_PenetrationPOld>0)
						m_PenetrationP = oldpiece;
					
						
					//碰撞特效
					if(m_CollisionEffect!=null)
					{
						m_CollisionEffectIns = Instantiate(m_CollisionEffect,hit.point,transform.rotation) as GameObject;
					}
					//爆炸
					OnPieceHit();
				}
			}
			
			//如果有穿刺技
			if(m_PenetrationPOld>=0 &&m_PenetrationP <= 0 && m_PieceMaxLong>0)
			{
				// The piece is placed on the hit point and stepped 0.1 back along its own facing
				// before exploding.
				transform.position = hit.point;
				transform.Translate(Vector3.back*0.1f);
				Explorsion(transform);
			}
		}
		
		
	}
	
	/// <summary>
	/// 晚进入更新，让碰撞判定在碰撞之后修改坐标之前
	/// </summary>
	void LateUpdate()
	{
		// LateUpdate runs after every Update, so this position becomes the start of next frame's
		// sweep.
		m_LatePosition = transform.position;
	}
}
