/*
 * Drives the mobile battle HUD's return button and fight sight. Awake records the single instance,
 * hides the sight and the button's cool element, and hooks press and click listeners on the
 * button. A press shows the cool element and sets the other-button flag on both joysticks until
 * release. A click hides the cool element and switches the war system settings on.
 */
using UnityEngine;

public class warGUITcMobile : MonoBehaviour {
	/// <summary>
	/// Singleton interface;
	/// </summary>
	private static warGUITcMobile inst;
	public static warGUITcMobile InStance
	{
		get
		{return inst;
		}
	}
	public warGUIIcon _returnbutton;
	public GameObject fightSight;
	void Awake()
	{
		inst = this;
		SetFightSight(false);
		
		if( _returnbutton != null && _returnbutton.coolElement != null)
		{
			_returnbutton.coolElement.gameObject.SetActive(false);
		}
		
		if( _returnbutton != null && _returnbutton.gameObject != null )
		{
			UIEventListener.Get(_returnbutton.gameObject).onPress += ButtonEf;
			UIEventListener.Get(_returnbutton.gameObject).onClick += returnlobby;
		}
	}
	public void SetFightSight(bool isShow)
	{
		if(fightSight){
			fightSight.SetActive(isShow);
		}
	}
	public void returnlobby(GameObject obj)
	{
		_returnbutton.coolElement.gameObject.SetActive(false);
		( warGUIStarting.Instance ) ._switchWarSystemSet( true );
	}
	
	public void ButtonEf( GameObject obj, bool isPress )
	{
		// Runs on both press and release, so the cool element is shown either way; the click
		// handler hides it again afterwards.
		_returnbutton.coolElement.gameObject.SetActive(true);
		if( isPress )
		{
			( warGUIInPut.Instance ) .m_JoystickLeft.SetOtherButton( true );
			( warGUIInPut.Instance ) .m_JoystickRight.SetOtherButton( true );
		}
		else
		{
			( warGUIInPut.Instance ) .m_JoystickLeft.SetOtherButton( false );
			( warGUIInPut.Instance ) .m_JoystickRight.SetOtherButton( false );
		}
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
