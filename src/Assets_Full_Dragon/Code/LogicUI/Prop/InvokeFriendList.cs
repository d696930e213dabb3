/*
 * Fills a grid with the player's online friends for the room mode given by the static type field,
 * reusing existing grid children before cloning new entries from the InvokeFriend prefab. OnAwake
 * trims the title and wires the buttons. Each enable, and each FLUSH_FRIENDS handler call, stops
 * any running SetFriends coroutine and starts a new one, so only one fill ever writes to the
 * shared children. SetFriends adds entries over several frames, then hides unused children and
 * updates the scroll view.
 */
using System.Collections;
using System.Collections.Generic;
using JALMENO.RPC;
using UnityEngine;

public class InvokeFriendList : UWindowNode {
  /// <summary>
  /// Static and read on every fill, so set it before the window wakes; OnAwake uses it only once to
  /// choose the title.
  /// </summary>
  public static GameValueDefine.PVP_PVE type = GameValueDefine.PVP_PVE.PVP;
  public UIGrid grid;
  public GameObject invokeAll;
  public GameObject backBtn;
  public GameObject parent;
  public UILabel titleLabel;
  private InvokeFriend friend;
  private Coroutine setFriendsRoutine;

  public override void OnAwake() {
    friend = PrefabSet.GetPrefab<InvokeFriend>();
    // The title holds two parts around a '|': PVP keeps the text before it, PVE_FB the text after
    // it, and PVE keeps both. For "A|B", PVP shows "A" and PVE_FB shows "B".
    switch (type) {
      case GameValueDefine.PVP_PVE.PVP:
        titleLabel.text = titleLabel.text.Substring(0, titleLabel.text.IndexOf('|'));
        break;
      case GameValueDefine.PVP_PVE.PVE:
        break;
      case GameValueDefine.PVP_PVE.PVE_FB:
        titleLabel.text = titleLabel.text.Substring(titleLabel.text.IndexOf('|') + 1);
        break;
    }
    UIEventListener.Get(invokeAll).onClick = OnInvokeAllClick;
    UIEventListener.Get(backBtn).onClick = OnBackClick;
  }

  public override void OnEnableIt() {
    if (setFriendsRoutine != null) StopCoroutine(setFriendsRoutine);
    setFriendsRoutine = StartCoroutine(SetFriends());
  }

  public override void OnDisableIt() { }

  public void OnInvokeAllClick(GameObject obj) {
    if (transform.childCount > 0) {
      RoomAction.SendInvokeFriend(true, string.Empty);
    }
  }

  public void OnBackClick(GameObject obj) {
    NGUITools.Destroy(parent);
    UnityEngine.Resources.UnloadUnusedAssets();
    WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.ENABLE);
  }

  /// <summary>
  /// Fills slots in order: existing children from GetSortPositionTrans first, then new clones once
  /// use passes their count.
  /// </summary>
  public IEnumerator SetFriends() {
    List<LobbyUserInfo> friends = UserDataHelper.GetPrivateUserData().friends;
    if (friends.Count > 0) {
      List<Transform> childs = grid.GetSortPositionTrans();
      int use = 0;
      for (int i = 0; i < friends.Count; i++) {
        try {
          LobbyUserInfo f = friends[i];
          if (f.hasOnline) {
            // This continue also skips the per-friend wait below, so skipped friends cost no
            // frame.
            if (type == GameValueDefine.PVP_PVE.PVE_FB && f.roleLevel < 8) {
              continue;
            }
            if (use + 1 > childs.Count) {
              InvokeFriend clone = Instantiate(friend) as InvokeFriend;
              clone.transform.parent = grid.transform;
              clone.transform.localScale = Vector3.one;
              grid.RepositionCoordinate(clone.transform, false);
              clone.SetData(f.nickName, f.roleLevel, f.hasOnline);
            }
            else {
              InvokeFriend old = childs[use].GetComponent<InvokeFriend>();
              old.SetData(f.nickName, f.roleLevel, f.hasOnline);
              if (!old.gameObject.activeSelf) {
                old.gameObject.SetActive(true);
              }
            }
            use++;
          }
        } catch {
        }
        yield return new WaitForSeconds(0.001f);
      }
      // Hides leftover slots from an earlier, longer list; with 5 children and 3 online friends,
      // children 3 and 4 are hidden.
      for (int i = use; i < childs.Count; i++) {
        childs[i].gameObject.SetActive(false);
      }
      grid.UpdateScroll(false);
    }
  }

  /// <summary>
  /// Restarts the fill the same way OnEnableIt does, so a refresh during a running fill doesn't
  /// interleave with it.
  /// </summary>
  [DelegateRegAttribute(DelegateRegAttribute.InitType.AWAKE, GameEnum.FLUSH_DATA.FLUSH_FRIENDS)]
  void FlushFriendInfo() {
    if (setFriendsRoutine != null) StopCoroutine(setFriendsRoutine);
    setFriendsRoutine = StartCoroutine(SetFriends());
  }
  [DelegateRegAttribute(DelegateRegAttribute.InitType.AWAKE, GameEnum.ACTIVE.DESTROY)]
  void DestroyNow() {
    ModelPools.Destroy(gameObject);
  }
}
