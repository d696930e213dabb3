/*
 * Lobby icon for one prop: shows its name and stock count and, when clicked, opens a buy popup
 * with the prop, its total count and the icon texture.
 */
using UnityEngine;

public class PanelPropIcon : MonoBehaviour {
  public UITexture icon;

  public UILabel m_NameText;

  public UILabel m_NumText;
  public UISprite m_CoolImg;

  public PacketPopupTip popup;
  public GameValueDefine.PROP_ID propId = GameValueDefine.PROP_ID.PROP_MOJIN_ID;

  protected int m_stock;
  protected PropItem prop;
  private void Awake() {
    // += adds to any handler already on the listener instead of replacing it.
    UIEventListener.Get(gameObject).onClick += ButtonClick;
  }

  protected virtual void Start() {
    prop = PropItemHelper.GetGamePropItem((int)propId);   
    if(m_NameText != null && m_NameText) {
      m_NameText.text = prop.propName;
    }
  }

  private void coolIcon() {

  }

  protected virtual void ButtonHove(GameObject obj, bool OnOff) {

  }

  protected virtual void ButtonClick(GameObject obj) {
    // The popup opens only when one is assigned and the prop has been loaded in Start.
    if(popup && prop != null) {
      popup.SetData4Buy(prop, PacketItemHelper.GetItemAllCnt((int)propId).ToString(), icon.mainTexture);
    }
  }

  public virtual void UpdatePacketNum() {
    // Keeps the count in m_stock for subclasses and writes it to the label when one is set.
    m_stock = PacketItemHelper.GetItemAllCnt((int)propId);
    if(m_NumText) {
      m_NumText.text = "" + m_stock;
    }
  }
}
