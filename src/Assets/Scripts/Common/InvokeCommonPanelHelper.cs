/*
 * Holds one static instance of its own class and a static Invoke method that takes a transform and
 * a shop item.
 */
using UnityEngine;

public class InvokeCommonPanelHelper
{
    private static InvokeCommonPanelHelper invoke = new InvokeCommonPanelHelper();



    public static void Invoke(Transform nodeTrans, ShopItem item)
    {
        

    }



}
