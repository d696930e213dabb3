/*
 * Plays battle announcement clips by integer code through a scene-wide instance: Awake publishes
 * the component as Instance, and PlayAudio maps codes to clips held by the SoundControl base.
 * Instance stays null until some BattleSceneAudio has woken, and the last one to wake replaces it.
 */
using UnityEngine;

/// <summary>
/// 战斗场景音效控制
/// </summary>
public class BattleSceneAudio : SoundControl
{
    public const int FIRST_BLOOD = 1;
    public const int SECOND_KILL = 2;
    public const int THIRD_KILL = 3;
    public const int Dominate = 4;
    public const int SuperMan = 5;
    public const int GUIDE_GOOD = 11;

    public const int DRINK_BLOOD = 6;
    public const int GET_EQUIP = 7;
    public const int GET_GOLD = 8;
    public const int GET_GEM = 9;
    public const int SET_TRAP = 10;

    static BattleSceneAudio inst = null;
    public static BattleSceneAudio Instance { get { return inst; } }
    void Awake()
    {
        inst = this;
    }

    void Start()
    {
    }


    public void PlayAudio(int audioType)
    {
        // Codes 1 to 5 pick clips 0 to 4, so m_SoundsClip must hold at least five entries; any
        // other value, including 6 to 11, plays nothing.
        switch (audioType)
        {
            case FIRST_BLOOD:
                PlaySound(m_SoundsClip[0]);
                break;
            case SECOND_KILL:
                PlaySound(m_SoundsClip[1]);
                break;
            case THIRD_KILL:
                PlaySound(m_SoundsClip[2]);
                break;
            case Dominate:
                PlaySound(m_SoundsClip[3]);
                break;
            case SuperMan:
                PlaySound(m_SoundsClip[4]);
                break;
            default:
                break;
        }
    }
}
