/*
 * Forwards a wait-animation request to the linked DropGoods, and does nothing when that link is
 * unset.
 */
using UnityEngine;

public class DropWait : MonoBehaviour
{
    public DropGoods m_DropGoodsControl;

    public void PlayWaitAnimation()
    {
        if (m_DropGoodsControl)
        {
            m_DropGoodsControl.PlayWaitAnimation();
        }

    }
}
