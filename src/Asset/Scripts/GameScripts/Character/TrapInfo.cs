/*
 * Role data for a placed trap: id, level, count, owner and grid component.
 */
using UnityEngine;

public class TrapInfo : RoleInfo {

	public int m_TrapID;
	public int m_Lv;
	public int m_trapNum;
	public RoleAttributeBase m_TrapOwner;
	public TrapGridComponent m_TrapGrid;
}
