/*
 * Turns a camp crystal into a networked role: each init method builds a PlayerInfo with the given
 * id and camp, adds it to the role list, binds it through SetNetWorkPlayer, registers the game
 * object under that id, then sets HP and calls OnInitLive. InitAttribute also moves the object to
 * the given position, while InitPVEAttribute leaves it where it is.
 */
using UnityEngine;

public class CampCrystalAttribute : RoleAttributeBase
{ 	
	
	public PlayerCamp.playerCamp camp;
	/// <summary>
	/// 创建玩家实例 
	/// </summary>
	public  void InitAttribute(int objid , int camp , Vector3 pos  ,float curHP , float maxHP)
	{
		
		PlayerInfo player = new PlayerInfo();
		player.objid = objid;
		player.m_Camp = (PlayerCamp.playerCamp)camp;
 	    player.m_RoleAttribute = this;
		
        RoleInfo.Add2RoleList(player);
		
		this.transform.position = pos;
		
		SetNetWorkPlayer(player);
		
		//added 创建时就创建ID 标志
		ObjectExtend.RegObject(gameObject, objid);
		
		// The maximum is assigned before RoleUpdateHPMP, so curHP is applied with the new maximum
		// already set.
		m_HPMax = maxHP;
		RoleUpdateHPMP(curHP,0);
		
		OnInitLive();
	}
	
	public void InitPVEAttribute(int objid , int camp  ,float curHP , float maxHP)
	{
		
		PlayerInfo player = new PlayerInfo();
		player.objid = objid;
		player.m_Camp = (PlayerCamp.playerCamp)camp;
 	    player.m_RoleAttribute = this;
		
        RoleInfo.Add2RoleList(player);
		
		SetNetWorkPlayer(player);
		//added 创建时就创建ID 标志
		ObjectExtend.RegObject(gameObject, objid);
		
		m_HPMax = maxHP;
		RoleUpdateHPMP(curHP,0);
		
		OnInitLive();
	}
	
	/// <summary>
	/// Sets the net work player.
	/// </summary>
	public override void  SetNetWorkPlayer(RoleInfo player) {
		base.SetNetWorkPlayer(player);
        
	    // 创建玩家头顶的名字文字静态效果
        if (this.IsMine() == false && ChaHeadText.AddLifeName(transform, m_StaticNickNamePrefab, 3.2f,ref m_StaticNickName))
			;
		else if (m_StaticNickNamePrefab != null && m_StaticNickName == null)
		{
			// Reached when the object is local or AddLifeName returned false; the label sits 2.8
			// units up for local objects and 3.2 for others.
			if (IsMine())
            {
				m_StaticNickNamePrefabIns = Instantiate(m_StaticNickNamePrefab, transform.position + Vector3.up*2.8f, transform.rotation) as GameObject;
				m_StaticNickNamePrefabIns.AddComponent<UIPanel>();
            }
			else
			{
				m_StaticNickNamePrefabIns = Instantiate(m_StaticNickNamePrefab, transform.position + Vector3.up*3.2f, transform.rotation) as GameObject;
				
				// Both init methods pass a PlayerInfo, so this cast holds on those paths.
				m_StaticNickNamePrefabIns.GetComponent<StaticTextEffect>().UpdateVIPLvl(this ,((PlayerInfo)player).m_VIPLvl);
			}
			
			// Parenting keeps the label moving with the crystal.
			m_StaticNickNamePrefabIns.transform.parent = this.transform;
			m_StaticNickName = m_StaticNickNamePrefabIns.GetComponent<StaticTextEffect>();
		}
	}
	
	
	
}
