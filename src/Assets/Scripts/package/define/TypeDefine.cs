/*
 * Plain int codes for storage action, team, chat channel and private-chat direction; values
 * overlap across groups, e.g. ADD, RED_TEAM, CHAT_WORLD and CHAT_PRIVATE_TO are all 1.
 */
using UnityEngine;

/* 
 * 游戏客户端类通用方式定义
 */

public class TypeDefine
{
    public const int NONE = -1;
    //存储方式
    public const int ADD = 1;
    public const int MODIFY = 2;
   
    //红队，蓝队
    public const int RED_TEAM = 1;
    public const int BLUE_TEAM = 2;


     //聊天方式
    public const int CHAT_WORLD = 1;
    public const int CHAT_PRIVATE = 2;
    public const int CHAT_SYSTEM = 3;

    //私聊记录
    public const int CHAT_PRIVATE_TO =1;//自己发出的，显示到右边
    public const int CHAT_PRIVATE_BY = 2;//收到的，显示到左边

}
