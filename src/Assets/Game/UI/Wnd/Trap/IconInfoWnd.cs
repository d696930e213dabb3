/*
 * Icon cell for one trap: selecting it shows the highlight and the trap's 3D model, and
 * deselecting only hides the highlight.
 */
using UnityEngine;

public class IconInfoWnd : MonoBehaviour  {
	public UITexture icon;
	public UILabel iconName;
	public UILabel lv;
  	public GameObject highlight;

	public AbsPacketItem item;
	public void Select(bool se)
	{
        if(highlight==null)
            return;
		if(se)
		{
			highlight.SetActive(true);
			// item must hold a TrapItem here, or the cast yields null.
			TrapCamera3D.ShowModel((item as TrapItem).trapName);
		}
		else
		{
			highlight.SetActive(false);
		}
	}		
	public void SetIconItem(AbsPacketItem item)
	{
		this.item = item;
	}
}
