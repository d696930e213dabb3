/*
 * Places an aim marker each frame. For the local player's role, rays are cast along LooKAtX, and
 * the marker moves to the nearest valid hit along that ray. The hit object is passed to the role
 * and trap skill controls, and the sight colour flips between red and green. For other roles the
 * marker just follows a transform given to SelectTarget. The static layer indices stay zero until
 * Init fills them.
 */
using UnityEngine;

public class TargetPos : MonoBehaviour {
	/// <summary>
	/// Holds the nearest hit distance found so far as a forward vector; it is reset to 200 at the
	/// end of each raycast frame.
	/// </summary>
	Vector3 m_Tardistance = Vector3.forward;
	public Transform LooKAtX;

	public bool m_UseRaycastTarget = false;

	public RoleAttributeBase MyRoleA;

	public TrapSkillControl m_TrapSkillControl;
	public RoleSkillControl m_RoleSkillControl;

	public bool m_LateEnemy =false;
	public bool m_Enemy = false;

	/// <summary>
	/// The marker is never placed closer than this along the aim direction.
	/// </summary>
	public float m_ForwardMinDistance=4.0f;
	
	Transform m_Target;
	ObjAttribute m_TargetAttribute;

    //把以下前缀为LAYER_的变量类型修改为静态变量， 提高层判断效率
    static int LAYER_Monster;
    static int LAYER_Sceneobject;
    static int LAYER_SceneobjectTerrain;
    static int LAYER_Trap_Base;
    static int LAYER_Player;
    static int LAYER_DoorCollider;

	void Start () {
        if (SightPointer.m_sightpointer != null && SightPointer.m_sightpointer.m_SightType == warGUIFrontSight.SightType.Sight)
            SightPointer.m_sightpointer.SetSightColor(Color.green);

        if (!MyRoleA)
		{			
            // Looks for the role on the hierarchy root; if none is found, Update returns every
            // frame.
            MyRoleA = transform.root.gameObject.GetComponent<RoleAttributeBase>();
            if (!MyRoleA)
			{
				return;
			}
		}

                    
		// Only the owning player's role gets skill controls and ray-based targeting.
		if(MyRoleA.IsMine()){
			m_TrapSkillControl=MyRoleA.GetComponent<TrapSkillControl>();
			m_RoleSkillControl=MyRoleA.GetComponent<RoleSkillControl>();
            UseRayCastTarget(true);
	    }         
        else
        {
            UseRayCastTarget( false);
        }
	}

    public void UseRayCastTarget(bool use)
    {        
        m_UseRaycastTarget = use;
    }

    public void SelectTarget(Transform target)
    {
        m_Target = target;
        if (m_Target != null)
        {
            transform.position = m_Target.position;
        }
    }

    //在计算过程中不会对该变量进行更改， 属于定值， 设置为静态变量
    public static void Init()
    {
        LAYER_Monster = LayerMask.NameToLayer("Monster");
        LAYER_Sceneobject = LayerMask.NameToLayer("Sceneobject");
        LAYER_SceneobjectTerrain = LayerMask.NameToLayer("SceneobjectTerrain");
        LAYER_Trap_Base = LayerMask.NameToLayer("Trap_Base");
        LAYER_Player = LayerMask.NameToLayer("Player");
        LAYER_DoorCollider = LayerMask.NameToLayer("DoorCollider");
    }

	void Update () {
		if (!MyRoleA) {
			return;
		}
		if(m_UseRaycastTarget){
            // The layer bits are distinct, so adding them equals OR-ing them into one mask. The
            // hits from RaycastAll are not sorted, so the loop below picks the nearest itself.
            RaycastHit[] hit = Physics.RaycastAll(LooKAtX.position,LooKAtX.forward, 200f, (1 << LAYER_Monster) + (1 << LAYER_Sceneobject) + (1 << LAYER_SceneobjectTerrain) + (1 << LAYER_Trap_Base) + (1 << LAYER_Player) + (1 << LAYER_DoorCollider));
		    RaycastHit SceneobjectHit;
            // This scene-only hit is what gets passed on when the nearest valid object came from
            // it; any nearer valid hit below replaces it.
            Physics.Raycast(LooKAtX.position, LooKAtX.forward, out SceneobjectHit, 200f, (1 << LAYER_Sceneobject) + (1 << LAYER_SceneobjectTerrain));
            ObjAttribute oj = null;
			foreach(RaycastHit rHit in hit){
                ObjAttribute attribute;
				// Trap base colliders sit on a child object, so the ObjAttribute is read from the
				// parent.
				if(rHit.transform.gameObject.layer==LAYER_Trap_Base){
					attribute = rHit.transform.parent.gameObject.GetComponent<ObjAttribute>();
		        }
		        else{
                    attribute = rHit.transform.gameObject.GetComponent<ObjAttribute>();
			    }
				    if(attribute!=null){
					
                        if (attribute.gameObject.GetComponent<RoleAttributeBase>() != null)
                        {
                            if (attribute.gameObject.GetComponent<TrapAttributeComponent>() == null)
                            {
                                // Roles in the same camp as the local player are never targeted.
                                if (((RoleAttributeBase)attribute).m_Player != null && ((RoleAttributeBase)attribute).m_Player.m_Camp == MyRoleA.m_Player.m_Camp)
                                {
                                    continue;
                                }
                            }
                            else
                            {
                                if (!MyRoleA.m_TrapControl)
                                {
                                    continue;
                                }
                                // A trap counts only if the local player has an enabled trap
                                // control, and the trap is set and IsAccountSkillHit is true.
                                if (!attribute.gameObject.GetComponent<TrapAttributeComponent>().IsSet
                                    || !attribute.gameObject.GetComponent<TrapAttributeComponent>().IsAccountSkillHit()
                                    || !MyRoleA.m_TrapControl.enabled)
                                {
                                    continue;
                                }
                            }
                        }

                        // Keeps the nearest candidate; its distance becomes the bar for the
                        // remaining hits.
                        if (rHit.distance < m_Tardistance.magnitude)
                        {
                            oj = attribute;
                            SceneobjectHit = rHit;
                            m_Tardistance = Vector3.forward * rHit.distance;
                        }
					
					
				}
			}

			if(MyRoleA.IsMine()){
				if(oj){
                        if (m_TargetAttribute != oj)
                        {
                            // The old target gets OnCancelTarget before the new one gets
                            // OnBeTarget, so only one object is marked at a time.
                            if (m_TargetAttribute)
                            {
                                m_TargetAttribute.OnCancelTarget();
                            }
                            m_TargetAttribute = oj;
                            m_TargetAttribute.OnBeTarget(SceneobjectHit);
						}
					    m_RoleSkillControl.SelectTarget(oj, SceneobjectHit);
					    m_TrapSkillControl.SelectTarget(oj, SceneobjectHit);
                        // Any target not on the two scene layers counts as an enemy for the sight
                        // colour; this includes monsters, players, traps and doors.
                        if (oj.gameObject.layer != LAYER_Sceneobject && oj.gameObject.layer != LAYER_SceneobjectTerrain)
					    {
						    m_Enemy=true;
					} else {
						m_Enemy=false;
					}
				    }
			    else{					
						
						m_RoleSkillControl.SelectNoneTarget(transform);
						m_TrapSkillControl.SelectNoneTarget(transform);
						m_Enemy=false;
					}
			}

            // Example with the minimum at 4: a hit at 2 puts the marker 4 forward, and a hit at 30
            // puts it 30 forward.
            if (m_Tardistance.magnitude < m_ForwardMinDistance)
            {
                m_Tardistance = Vector3.forward * m_ForwardMinDistance;
            }
            transform.localPosition = m_Tardistance;
                // Resetting to the ray length lets the next frame accept any hit within 200.
                m_Tardistance =  Vector3.forward * 200f;

				// The colour is changed only when the enemy flag flips, and only in Sight mode.
				if(m_Enemy!=m_LateEnemy){
                    if (SightPointer.m_sightpointer != null && SightPointer.m_sightpointer.m_SightType == warGUIFrontSight.SightType.Sight)
                    {
                        if (m_Enemy)
                            SightPointer.m_sightpointer.SetSightColor(Color.red);
                        else
                            SightPointer.m_sightpointer.SetSightColor(Color.green);
                    }
				m_LateEnemy=m_Enemy;
				}
		} else {
			if(m_Target!=null){
				transform.position=m_Target.position;
			}
		}
	}
}
