/*
 * Tab bar entry whose data is its SocialType value; FriendList is an alias for Friend, both zero,
 * and the open and close hooks do nothing.
 */
using UnityEngine;

public class SocialTab : TabBar {
    public enum SocialType
    {
        Friend = 0,
        FightTeam,
        Team,
        FriendList = Friend
    }

    public SocialType socialType;

    public override void OnAwakeTab()
    {
    
    }

    public override void OnCloseTab()
    {
        
    }

    public override object GetTabData()
    {
        return socialType;
    }
}
