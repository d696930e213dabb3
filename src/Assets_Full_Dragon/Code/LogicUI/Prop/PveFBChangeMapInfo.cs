/*
 * One selectable map entry in the map-change list. A private static field holds the single
 * selected entry: selecting one turns off the previous entry's marker and records itself there,
 * and the owner reads that entry through Select. SetData shows the map and how many of its
 * required item the player holds. Clicks are ignored while disabled and otherwise forwarded by
 * SendMessage to receiver's method named func.
 */
using UnityEngine;

public class PveFBChangeMapInfo : PropShow {

  public UILabel mapName;
  public UILabel mapPropCount;
  public int propCount;
  public GameObject receiver;
  public string func;
  public MapInfo mapInfo;
  private static PveFBChangeMapInfo cache;
  public bool selected = false;
  protected bool enable = true;

  public static PveFBChangeMapInfo Select {
    get { return cache; }
    set { cache = value; }
  }

  /// <summary>
  /// Clears the shared selection so Select never returns a destroyed entry.
  /// </summary>
  void OnDestroy() {
    if (cache == this) {
      cache = null;
    }
  }

  public void SelectShow(bool s) {
    // With s false, the cached entry's marker is turned on and this one's off; when this entry is
    // the cached one, the second call wins and its marker stays off.
    if (null != cache && cache.select) {
      cache.select.SetActive(!s);
    }
    if (select) {
      select.SetActive(s);
    }
    if (s) {
      cache = this;
      selected = true;
    }else {
      selected = false;
      if(cache == this) {
        cache = null;
      }
    }
  }

  public void SetEnable(bool en) {
    enable = en;
    if(!en) {
      SelectShow(false);
    }
  }

  public override void OnThisClick(GameObject obj) {
    if(!enable) {
      return;
    }
    SelectShow(true);
    if (receiver) {
      receiver.SendMessage(func, this, SendMessageOptions.DontRequireReceiver);
    }
  }

  public void SetData(MapInfo item) {
    mapInfo = item;
    mapName.text = item.name;
    icon.mainTexture = Resources.Load("GUI/Map/" + item.previewIcon) as Texture2D;
    // Maps whose prop is 0 or less need no item and count as 1; otherwise the held count is used,
    // so an empty inventory gives 0. Counts of 1 or less show no number, and a count of 3 shows
    // "3".
    propCount = 1;
    if (int.Parse(item.prop) > 0) {
      propCount = PacketItemHelper.GetItemAllCnt(int.Parse(item.prop));
    }
    if (propCount <= 1) {
      mapPropCount.text = string.Empty;
    }else {
      mapPropCount.text = propCount.ToString();
    }
  }

  public void reset() {
    mapName.text = string.Empty;
    mapInfo = null;
    propCount = 0;
    icon.enabled = false;
    select.SetActive(false);
  }
}
