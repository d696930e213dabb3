/*
 * Panel for changing the map of a PVE_FB room. Awake starts building one PveFBChangeMapInfo per
 * map, and SelectMap records the room's current map. Whichever of the two runs first, the matching
 * entry is clicked when it exists. Closing reads the shared selection; it asks the server to
 * change the room when the map differs and the player has the required item, and otherwise it
 * shows a tip.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JALMENO.RPC;

public class PveFBChangeMap : MonoBehaviour {
  public GameObject changeBtn;
  public GameObject closeBtn;
  public PveFBChangeMapInfo mapInfoPrefab;
  public UIGrid grid;

  private PveFBChangeMapInfo mapInfo;
  private int oldMapId;
  private List<PveFBChangeMapInfo> maps = new List<PveFBChangeMapInfo>();

  private void LoadPveFBMapInfo() {
    List<MapInfo> mapItems = MapInfoHelper.GetMapInfoList(GameValueDefine.PVP_PVE.PVE_FB);
    if (mapItems != null) {
      StartCoroutine(LoadMapInfo(mapItems));
    }
  }

  /// <summary>
  /// Waits before building and then adds one entry every 0.01 s. An entry whose id equals oldMapId
  /// is clicked as it is created, which covers a SelectMap call that came before the entries
  /// existed.
  /// </summary>
  IEnumerator LoadMapInfo(List<MapInfo> maps) {
    yield return new WaitForSeconds(0.25f);
    if (!grid)
      yield return null;
    foreach (MapInfo map in maps) {
      PveFBChangeMapInfo mapInfo = Instantiate(mapInfoPrefab) as PveFBChangeMapInfo;
      mapInfo.transform.parent = grid.transform;
      mapInfo.transform.localPosition = Vector3.zero;
      mapInfo.transform.localScale = Vector3.one;
      mapInfo.SetData(map);
      this.maps.Add(mapInfo);
      if (map.id == oldMapId) {
        mapInfo.OnThisClick(mapInfo.gameObject);
      }
      yield return new WaitForSeconds(0.01f);
    }
    // Laid out once, after every entry has been added.
    grid.repositionNow = true;
  }

  void OnChangeMap(GameObject obj) {
    mapInfo = PveFBChangeMapInfo.Select;
  }

  public void OnCloseClick(GameObject obj) {
    mapInfo = PveFBChangeMapInfo.Select;
    // propCount is 1 for maps that need no item, so only a missing required item blocks the
    // change.
    if (mapInfo.propCount > 0) {
      if (mapInfo.mapInfo.id != oldMapId) {
        RoomAction.SendChangeRoom(string.Empty, string.Empty, mapInfo.mapInfo.id, 0, 0, 0, false, false);
      }
      ModelPools.Destroy(gameObject);
    }
    else {
      PropItem item = PropItemHelper.GetGamePropItem(int.Parse(mapInfo.mapInfo.prop));
      // The tip's %s is replaced by the item's name, or by an empty string when the item isn't
      // found.
      PopupTipInfoMsg.SetMsg(GameTip.GetTip("NO_MORE").Replace("%s", item != null ? item.propName : string.Empty), 0f);
    }
  }

  /// <summary>
  /// Clicks the matching entry when entries already exist. The id is stored anyway, so LoadMapInfo
  /// can select it later and OnCloseClick can tell whether the map changed.
  /// </summary>
  public void SelectMap(int mapId) {
    if (maps.Count > 0) {
      foreach (PveFBChangeMapInfo map in maps) {
        if (map.mapInfo.id == mapId) {
          map.OnThisClick(map.gameObject);
          break;
        }
      }
    }
    oldMapId = mapId;
  }

  void Awake() {
    if (!mapInfoPrefab) {
      mapInfoPrefab = PrefabSet.GetPrefab<PveFBChangeMapInfo>();
    }
    UIEventListener.Get(closeBtn).onClick = OnCloseClick;
    if (maps.Count <= 0) {
      LoadPveFBMapInfo();
    }
  }

  void OnEnable() {
  }

  void OnDisable() {
  }
}
