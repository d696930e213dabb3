/*
 * Toggles the UIWidget color between white and red every M_flashTime seconds. The first call sets
 * white, because flashSwicth starts false.
 */
using UnityEngine;

public class flashEffest : MonoBehaviour {

    public float M_flashTime = 2.0f;
    private bool  flashSwicth;
	void Start () {
        InvokeRepeating("OutLineFlash", 0.0f, M_flashTime);
	}
	
    /// <summary>
    /// 按键闪烁
    /// </summary>
    void OutLineFlash()
    {
        if (flashSwicth)
        {
            gameObject.GetComponent<UIWidget>().color = Color.red;
            flashSwicth = false;
        }
        else
        {
            gameObject.GetComponent<UIWidget>().color = Color.white;
            flashSwicth = true;
        }
    }
}
