/*
 * Fills a UIGrid with one ChatFriends row per online friend from the private user data. Existing
 * grid children are reused before any clone of the ChatFriends prefab is made, and the work is
 * spread over frames in a coroutine. Rows beyond the number of online friends are hidden, and the
 * scroll is updated at the end. Enabling the node and the FLUSH_FRIENDS notification both restart
 * the pass.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 好友列表
/// </summary>
public class ChatFriendList:AbsNode
{ 
    private ChatFriends friend;


    private UIGrid grid;
    private Coroutine flushFriendRoutine;


    public override bool EnableAndRegDelegateFirst()
    {
        return false;
    }

    public override void OnAwake()
    {
        friend = PrefabSet.GetPrefab<ChatFriends>();
        grid=GetComponent<UIGrid>();
    }
    
    public override void OnEnableIt()
    {
        // The running pass is stopped first so two coroutines never write the same rows.
        if (flushFriendRoutine != null) StopCoroutine(flushFriendRoutine);
        flushFriendRoutine = StartCoroutine(FlushFriend());
    }

    public override void OnDisableIt()
    {
    }

    public override System.Enum GetTargetMark()
    {
        return null;
    }

    /// <summary>
    /// 刷新好友列表
    /// </summary>
    public IEnumerator FlushFriend()
    {
        List<LobbyUserInfo> friends = UserDataHelper.GetPrivateUserData().friends;
        List<Transform> childs = grid.GetSortPositionTrans();
        int use = 0;
        // idx counts placed rows and its parity supplies the alternating flag to SetData; offline
        // friends do not advance it, so alternation follows visible rows only.
        for (int i = 0, idx = 0; i < friends.Count; i++)
        {
            try
            {
                LobbyUserInfo uinfo = friends[i];
                if (!uinfo.hasOnline)
                {
                    continue;
                }

                // Once every existing child is in use, a prefab clone is parented to this node,
                // scaled to one and positioned by the grid.
                if (idx + 1 > childs.Count)
                {
                    ChatFriends clone = Instantiate(friend) as ChatFriends;
                    clone.transform.parent = this.transform;
                    clone.transform.localScale = Vector3.one;
                    grid.RepositionCoordinate(clone.transform, false);
                    clone.SetData(uinfo, (idx++) % 2 == 0);
                }
                else
                {
                    ChatFriends old = childs[idx].GetComponent<ChatFriends>();
                    old.SetData(uinfo, (idx++) % 2 == 0);
                    if (!old.gameObject.activeSelf)
                    {
                        old.gameObject.SetActive(true);
                    }
                }
                ++use;
            }
            catch { break; }
            // yield cannot sit inside a try that has a catch, so the wait is placed outside it; an
            // exception while filling a row ends the loop early, and rows from use onward are
            // still hidden.
            yield return new WaitForSeconds(0.001f);
        }

        // use equals the number of filled rows, so any child left over from an earlier, longer
        // list is deactivated.
        for (int i = use; i < childs.Count; i++)
        {
            childs[i].gameObject.SetActive(false);
        }
        grid.UpdateScroll(false);
    }
    
    [DelegateReg(DelegateRegAttribute.InitType.ON_ENABLE, GameEnum.FLUSH_DATA.FLUSH_FRIENDS)]
    private void SetFriend()
    {
        if (flushFriendRoutine != null) StopCoroutine(flushFriendRoutine);
        flushFriendRoutine = StartCoroutine(FlushFriend());
    }
}
