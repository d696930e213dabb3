/*
 * One ranking row: writes rank, player name and ranking value into labels and shows the background
 * when showbg is true, which gives the alternating row look.
 */
using UnityEngine;

public class EventTopWnd : MonoBehaviour
{
    public UILabel order;
    public UILabel userName;
    public UILabel orderData;
    public GameObject bg;

    public void InitEventTopInfo(GameEventTopsWnd eventTopsWnd, int order, string userName, string orderData, bool showbg)
    {
        this.order.text = order.ToString();
        this.userName.text = userName;
        this.orderData.text = orderData;
        bg.SetActive(showbg);

    }
}
