using UnityEngine;

// It calculates frames/second over each updateInterval,
// so the display does not keep changing wildly.
//
// It is also fairly accurate at very low FPS counts (<10).
// We do this not by simply counting frames per interval, but
// by accumulating FPS for each frame. This way we end up with
// corrent overall FPS even if the interval renders something like
// 5.5 frames.

public class warGUIfps : MonoBehaviour
{
    public UILabel m_fpsValue;
	public bool m_upFPS = false;
    
	/// <summary>
	/// Singleton interface;
	/// </summary>
	private static warGUIfps inst;
	public static warGUIfps Instance
	{
		get
		{return inst;
		}
	}
	
	public float updateInterval = 0.5F;

    private float accum = 0; // FPS accumulated over the interval
    private int frames = 0; // Frames drawn over the interval
    private float timeleft; // Left time for current interval
	
	/// <summary>
	/// The flag is static, so it can be set before any instance exists. Start applies it later.
	/// </summary>
	private static bool _isShowFps = true;
	/// <summary>
	/// true for show the fps ;
	/// </summary>
	public static bool isShowFps 
	{
		get
		{
			return _isShowFps;
		}
		
		set
		{
			_isShowFps = value ;
			// Unity's bool conversion also rejects an instance that has already been destroyed.
			if (inst!=null && inst){
				inst.gameObject.SetActive( _isShowFps ) ;
			}
		}
	}
	
	void Awake()
	{
		inst = this;
	}
	
    void Start()
    {
		
        timeleft = updateInterval;
		gameObject.SetActive(_isShowFps);
    }
	
	void Update()
    {
		// Counting runs only while m_upFPS is on. ShowFPS switches it together with visibility.
		if(m_upFPS)
		{
			timeleft -= Time.deltaTime;
	        // Each frame adds its own rate, scaled by timeScale. Example: frames of 0.1 s and 0.4
	        // s add 10 and 2.5, which average to 6.25 FPS.
	        accum += Time.timeScale/Time.deltaTime;
	        ++frames;
	
	        // Interval ended - update GUI text and start new interval
	        if( timeleft <= 0.0f )
	        {
	            // display two fractional digits (f2 format)
	            float fps = accum/frames;
	            string format = System.String.Format("{0:F2} FPS",fps);
	            if(m_fpsValue)
	            {
	                m_fpsValue.text = format;
	            }
	            else
	            {
	                    // With no label assigned, the reading goes to the NGUI debug log instead.
	                    NGUIDebug.Log(format);
	            }
	            timeleft = updateInterval;
	            accum = 0.0f;
	            frames = 0;
	        }
		}
    }
	
	public void ShowFPS(bool OnOff)
	{
		gameObject.SetActive(OnOff);
		m_upFPS = OnOff;
	}
}
