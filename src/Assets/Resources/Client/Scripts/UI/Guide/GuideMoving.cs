/*
 * Holds a movement direction. SetUISprite moves the sprite object to a fixed local position for
 * MT_FORWARD or for MT_BACK; the other directions leave it in place.
 */
using UnityEngine;

public class GuideMoving : MonoBehaviour
{

    public GameObject sprite;
    public enum MoveType
    {
        MT_ANY,
        MT_FORWARD,
        MT_BACK,
        MT_LEFT,
        MT_RIGHT
    }
    public MoveType type;
    void Start()
    {
       
    }

    public void SetUISprite()
    {
        if (type == MoveType.MT_FORWARD)
        {
            sprite.transform.localPosition = new Vector3(169.5f, 161.97f, 0);
        }
        if (type == MoveType.MT_BACK)
        {
            sprite.transform.localPosition = new Vector3(172.2f, 38.06f, 0);
        }
    }
}
