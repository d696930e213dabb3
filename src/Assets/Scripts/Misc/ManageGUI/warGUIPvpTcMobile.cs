/*
 * Handles the return button shown over the PVP time bar on mobile. Awake registers this instance,
 * hides the button's cool element and hooks returnlobby to the button's click. A click while the
 * first touch is stationary only shows the cool element, and a touch in any other phase asks
 * SpawnPlayerInGroup to exit.
 */
using UnityEngine;

/// <summary>
/// 覆盖pvp时间球返回房间
/// 这个GUI只用于返回房间
/// </summary>
public class warGUIPvpTcMobile : MonoBehaviour
{

    static warGUIPvpTcMobile inst;
    /// <summary>
    /// 退出按钮功能
    /// </summary>
    public warGUIIcon _returnbutton;

    static warGUIPvpTcMobile InStance
    {
        get
        {
            return inst;
        }
    }

    void Awake()
    {
        inst = this;
        ButtonEf(false);

        if (_returnbutton != null && _returnbutton.gameObject != null)
        {
            UIEventListener.Get(_returnbutton.gameObject).onClick += returnlobby;
        }
    }

    #region 按键事件参数
    /// <summary>
    /// 退出按钮实现
    /// </summary>
    /// <param name="obj"></param>
    public void returnlobby(GameObject obj)
    {
        // The result depends on the phase of touch 0. A stationary touch turns the highlight on
        // through ButtonEf(true), and any other phase calls OnExit on the spawn manager instead.
        if(Input.GetTouch(0).phase == TouchPhase.Stationary)
        {
            ButtonEf(true);
        }
        else
        {
            SpawnPlayerInGroup.Instance.OnExit();
        }
        
    }

    /// <summary>
    /// ui动画
    /// </summary>
    /// <param name="_switch"></param>
    public void ButtonEf(bool _switch)
    {
        if(_switch)
        {
            _returnbutton.coolElement.gameObject.SetActive(true);
        }
        else
        {
            _returnbutton.coolElement.gameObject.SetActive(false);
        }
    }
    #endregion

	void Start () {
	
	}
	
	void Update () {
	
	}


}
