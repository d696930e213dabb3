/*
 * Pages the PVP hall room list into a grid of 15 rows, reusing grid children and cloning the
 * LobbyRoom prefab only when more rows are needed. currentPage is static, so the page survives the
 * panel being disabled and enabled again. FlushRooms moves the page, Flush draws it, and
 * CheckFlush redraws it every two seconds while the panel is enabled. Choosing a mode filter jumps
 * back to the first page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using JALMENO.RPC;

public class LobbyRoomList : AbsNode {
  
  /// <summary>
  /// Rows per page, and also the multiplier that gives a page's first room index.
  /// </summary>
  private static int pageCnt = 15;

  private static int currentPage = 0;

  public UILabel curPageNum;

  public UILabel totalPageNum;

  public LobbyRoom room;

  private UIGrid grid;

  /// <summary>
  /// Seconds counted by CheckFlush since the last periodic refresh; FlushRooms resets it to 0.
  /// </summary>
  private int time = 0;

  private GameValueDefine.PVP_MODE pvpGameMode = GameValueDefine.PVP_MODE.NULL;
  
  public override void OnAwake() {
    if(!room)
      room = PrefabSet.GetPrefab<LobbyRoom>();
      
    grid = GetComponent<UIGrid>();
  }

  public override void OnEnableIt() {
    StartCoroutine(Flush(currentPage, true));
    // Started by name so that OnDisableIt can stop it by name; StopCoroutine with a string only
    // stops coroutines started with a string.
    StartCoroutine("CheckFlush");
  }

  public override void OnDisableIt() {
    StopCoroutine("CheckFlush");
  }

  public override void OnDestroyIt() {
  }

  public override System.Enum GetTargetMark()
  {
    return null;
  }
  
  private IEnumerator CheckFlush() {
    while(true) {
      // Ticks once a second and refreshes on every second tick, keeping the scroll position.
      if(++time == 2) {
        time = 0;
        StartCoroutine(Flush(currentPage, false));
      }
      
      yield return new WaitForSeconds(1.0f);
    }
  }

  [DelegateReg(DelegateRegAttribute.InitType.AWAKE, LobbyEnum.LOBBY_ROOM.FLUSH_ROOM_LIST)]
  private void FlushRooms(int page) {
    // page 0 goes to the first page, 1 to the next page, and any other value to the previous one.
    // A step below zero or past the list is undone without redrawing: with 20 rooms, moving from
    // page 1 to page 2 gives 2*15 = 30 > 20, so currentPage goes back to 1. An empty list also
    // returns before drawing.
    int maxP = HallRoomListHelper.GetPvpListCnt(pvpGameMode);
    if(page == 0){
      currentPage = 0;
    }else if(page == 1) {
      currentPage++;
    }else {
      currentPage--;
    }

    if(currentPage < 0) {
      currentPage = 0;
      return;
    }else if(currentPage * pageCnt > maxP){
      currentPage--;
      return;
    }else if(maxP == 0) {
      return;
    }

    time = 0;
    // Flush draws currentPage; its page argument is not read.
    StartCoroutine(Flush(page, true));
  } 

  public IEnumerator Flush(int page, bool resetScroll) {
    List<HallRoomData> rooms = HallRoomListHelper.GetHallRoomList(GameValueDefine.PVP_PVE.PVP, pvpGameMode);  
    // 获取所有的节点数
    List<Transform> childs = grid.GetSortPositionTrans();
    int use = 0;
    // Fills at most pageCnt rows starting at room currentPage*15; the parity flag is true for the
    // 2nd, 4th, ... row.
    for(int i=currentPage*pageCnt; i<rooms.Count && use<pageCnt; i++, use++) {
      if(use + 1 > childs.Count){
        LobbyRoom clone = Instantiate(room) as LobbyRoom; 
        clone.transform.parent = transform;
        clone.transform.localPosition = Vector3.zero;
        clone.transform.localScale = Vector3.one;
        clone.SetData(rooms[i], (use+1)%2==0);
        grid.RepositionCoordinate(clone.transform, false);
      }else {
        LobbyRoom old = childs[use].GetComponent<LobbyRoom>(); 
        old.SetData(rooms[i], (use + 1) % 2 == 0);
        if (!old.gameObject.activeSelf) {
          old.gameObject.SetActive(true);
        }
      }
      // Yields between rows, which spreads the fill over several frames.
      yield return new WaitForSeconds(0.001f);
    }
    
    // Rows left over from a longer earlier page are hidden, not destroyed, so the next flush can
    // reuse them.
    for(int i=use; i<childs.Count; i++) {
      childs[i].gameObject.SetActive(false);
    }
    if (curPageNum) {
      curPageNum.text = (currentPage + 1).ToString();
    }
    if (totalPageNum) {
      // Integer division plus one: 20 rooms give 20/15 + 1 = 2 pages.
      totalPageNum.text = (rooms.Count / pageCnt + 1).ToString();
    }

    if (resetScroll) {
      grid.ResetScroll();
    } else {
      grid.UpdateScroll(false);
    }
  }

  public void OnSelectionChange(string gameMode) {
    // A label not listed here keeps the previous mode; either way the list is redrawn from the
    // first page.
    switch(gameMode) {
      case "杀戮模式": pvpGameMode = GameValueDefine.PVP_MODE.SLAUGHTER; break;
      case "占点模式": pvpGameMode = GameValueDefine.PVP_MODE.OCCUPY; break;
      case "团队模式": pvpGameMode = GameValueDefine.PVP_MODE.ANNIHILATE; break;
      case "所有模式": pvpGameMode = GameValueDefine.PVP_MODE.NULL; break;
    }
    FlushRooms(0);
  }
}
