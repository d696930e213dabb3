/*
 * On Awake, drops the piece vertically to 0.1 above terrain, trying up to three downward
 * RaycastAll casts. The casts run from 1 unit above (5 long), from 100 above (100 long), and from
 * its own position (100 long). Each later cast runs only while the height is still unchanged.
 * Update destroys the object if it has no owner and disables itself once the piece has exploded.
 */
using UnityEngine;

public class MoveToPiece : FirePiece {

    protected override void Awake()
    {
        base.Awake();

        float posy = transform.position.y;
        // TransformPoint applies the piece's rotation and scale to the start offset. RaycastAll is
        // unordered, so the terrain hit taken is the first in the array, not necessarily the
        // nearest.
        RaycastHit[] hits = Physics.RaycastAll(transform.TransformPoint(Vector3.up * 1f), Vector3.down, 5);
        if (hits.Length > 0)
        {
            foreach (RaycastHit rh in hits)
            {
                ObjAttribute oa = rh.collider.gameObject.GetComponent<ObjAttribute>();
                if (oa && oa.m_ObjAttributeType == ObjAttributeType.OAT_Terrain)
                {
                    if (posy == transform.position.y || posy < rh.point.y + 0.1f)
                    {
                        posy = rh.point.y + 0.1f;
                    }

                    break;
                }
            }
        }

        // An unchanged height means no terrain was found. It also happens when terrain lies
        // exactly 0.1 below the piece, and the next cast still runs in that case.
        if (posy == transform.position.y)
        {
            hits = Physics.RaycastAll(transform.TransformPoint(Vector3.up * 100f), Vector3.down, 100);
            if (hits.Length > 0)
            {
                foreach (RaycastHit rh in hits)
                {
                    ObjAttribute oa = rh.collider.gameObject.GetComponent<ObjAttribute>();
                    if (oa && oa.m_ObjAttributeType == ObjAttributeType.OAT_Terrain)
                    {
                        if (posy == transform.position.y || posy < rh.point.y + 0.1f)
                        {
                            posy = rh.point.y + 0.1f;
                        }

                        break;
                    }
                }
            }
        }

        if (posy == transform.position.y)
        {
            hits = Physics.RaycastAll(transform.position, Vector3.down, 100);
            if (hits.Length > 0)
            {
                foreach (RaycastHit rh in hits)
                {
                    ObjAttribute oa = rh.collider.gameObject.GetComponent<ObjAttribute>();
                    if (oa && oa.m_ObjAttributeType == ObjAttributeType.OAT_Terrain)
                    {
                        if (posy == transform.position.y || posy < rh.point.y + 0.1f)
                        {
                            posy = rh.point.y + 0.1f;
                        }

                        break;
                    }
                }
            }
        }

        // Only the y coordinate changes; x and z stay where they are.
        transform.position = new Vector3(transform.position.x, posy, transform.position.z);
    }

    void Update()
    {
        // Without an owner, the piece removes its own object instead of waiting for init.
        if (m_Player == null)
        {
            DestroyObject(this.gameObject);
            return;
        }

        if (m_InitOk == false)
            return;

        if (m_Exploded == true)
        {
            enabled = false;
            return;
        }
    }

    protected override void ExplorsionHurt()
    {
        base.ExplorsionHurt();
    }
}
