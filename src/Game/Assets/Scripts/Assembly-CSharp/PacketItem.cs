/*
 * Ring items get a negative itemUUID, computed from itemUUID, postion and the parity of propId.
 */
using UnityEngine;

public class AvatarEquipItem : AbsPacketItem{
	public GameValueDefine.ROLE_EQUIP equipPosition{ get; set; }

	public void SetRingUUID(){
		if(PropItemHelper.GetGamePropItem(propId).itemEquipType == GameValueDefine.ROLE_EQUIP.EQUIP_RING){
			// Example: itemUUID 7, postion 2 and an even propId give -100000+(7+2+9) = -99982.
			itemUUID=-100000+(itemUUID+postion+(propId%2==0?9:3));
		}
	}
}
