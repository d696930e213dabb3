/*
 * Shows the real-time score ranking only while its button is held. Pressing turns on the panel and
 * starts scoring, and releasing stops scoring and hides the panel.
 */
using UnityEngine;

/// <summary>
/// 实时积分排名界面
/// </summary>
public class warGUIRealTimeAccounts : MonoBehaviour {
public GameObject _RealTimeAccountsButton;
public GameObject RealTimeAccounts;
static warGUIRealTimeAccounts inst;

/// <summary>
/// 实时积分排名界面的属性
/// </summary>
public static warGUIRealTimeAccounts Instace
{
    get
    {
        return inst;
    }
}

    void Awake()
    {
        inst = this;
        // Uses onPress rather than onClick, so that releasing the button closes the panel.
        UIEventListener.Get(_RealTimeAccountsButton).onPress += RealTimeAccountFunc;
    }

    public void RealTimeAccountFunc(GameObject obj, bool bo)
    {
        if (bo)
        {

            RealTimeAccounts.SetActive(true);
            warGUIPvpScore.Instance.startScore(true);
        }
        else
        {
            warGUIPvpScore.Instance.startScore(false);
            RealTimeAccounts.SetActive(false);
        }
    }
}
