/*
 * Provides the treasure box panel and its key icons. The panel stores itself as a static instance
 * on Awake and, on enable, refreshes each key's count and shows how many boxes of its
 * TreasureBoxID are held. Each key icon has shop, compose and use buttons. Use sends the first
 * packet item of the box and of the key together in one open-chest request. OpenBox rereads the
 * box count two seconds later when boxes remain.
 */
using UnityEngine;
using JALMENO.RPC;

public class TreasureBoxIcon : PanelPropIcon 
{
}

public class TreasureBoxKeyIcon : PanelPropIcon
{
	public TreasureBoxPanel m_TreasureBox;
	public GameObject m_shopBunt;
	public GameObject m_ComposeBunt;
	public GameObject m_UserBunt;

	/// <summary>
	/// The compose button is optional and is bound only when assigned.
	/// </summary>
	void Awake()
	{
		UIEventListener.Get(m_UserBunt).onClick += KeyUsedButtonClick;
		UIEventListener.Get(m_shopBunt).onClick += ShopClick;
		if(m_ComposeBunt)UIEventListener.Get(m_ComposeBunt).onClick += ComposeClick;
	}
	void ComposeClick(GameObject obj)
	{
		// Composing is allowed only when SynthesisKeyHelper approves this key at the current
		// stock. It then sends the UUID of the first packet item with this prop id.
		if(SynthesisKeyHelper.canSynthesis((int)propId, m_stock))
		{
			PacketItem item = PacketItemHelper.GetItem0ByPropId((int)propId);
			PacketAction.SendSynthesisKey(item.itemUUID);
		}
		else
		{
			Debug.Log("++++++++++++++the key"+propId+"lazy weight");
		}
	}

	/// <summary>
	/// This opens the common purchase panel for the shop entry that can sell this prop. Nothing
	/// happens when no such entry exists.
	/// </summary>
	void ShopClick(GameObject obj)
	{
		PropItem prop = PropItemHelper.GetGamePropItem((int)propId);
		ShopItem item = ShopItemHelper.GetGameShopItemCanSell(prop.propId);
		if(item == null) return;
		InvokeCommonPanelHelper.Invoke(base.gameObject.transform, item);
	}
	/// <summary>
	/// With zero keys in stock nothing is sent. Otherwise the panel must be linked and the box must
	/// be present in the packet.
	/// </summary>
	private void KeyUsedButtonClick(GameObject obj)
	{
		if(m_stock==0)
			return;
		PacketItem PItem=PacketItemHelper.GetItem0ByPropId((int)propId);
		if( m_TreasureBox)
		{
			PacketItem PBox = PacketItemHelper.GetItem0ByPropId(m_TreasureBox.TreasureBoxID);
			if(PBox!=null)
			{
				PacketAction.SendPacketTreasureChest((int)PBox.itemType,PBox.itemUUID,(int)PItem.itemType,PItem.itemUUID);
			}
			else 
				Debug.Log("no item!"+propId);
		}
		else
			Debug.Log("no treasure box!");
	}
}


public class TreasureBoxPanel : MonoBehaviour
{
	public int TreasureBoxID;
	public UILabel TreasureBoxNum;
	public TreasureBoxKeyIcon[] KeyTeam;
	/// <summary>
	/// Holds the most recently awoken panel, which is returned by Instance.
	/// </summary>
	private static TreasureBoxPanel Inst;
	private int BoxNum;
	public static TreasureBoxPanel Instance
	{
		get
		{
			return Inst;
		}
	}
	void Awake()
	{
		Inst=this;
	}
	public void UpdateData(params AbsPacketItem[] packetItems)
	{
		foreach(TreasureBoxKeyIcon Bkey in KeyTeam)
		{
			Bkey.UpdatePacketNum();
		}
	}
	
	public void OnEnable()
	{
		foreach(TreasureBoxKeyIcon Bkey in KeyTeam )
			Bkey.UpdatePacketNum();
		IntoBox();
	}

	public void OnDisable()
    {
    }
	public void IntoBox()
	{
		BoxNum=PacketItemHelper.GetItemAllCnt(this.TreasureBoxID);
		TreasureBoxNum.text=""+BoxNum;
	}
	/// <summary>
	/// IntoBox is called by name through Invoke after 2 seconds, so the method name must stay
	/// IntoBox.
	/// </summary>
	public void OpenBox()
	{
		if(BoxNum>0)
		Invoke("IntoBox",2);
	}

	private int GetUUID()
	{
		return this.transform.GetInstanceID();
	}
	private void AddListener()
	{

	}
}
