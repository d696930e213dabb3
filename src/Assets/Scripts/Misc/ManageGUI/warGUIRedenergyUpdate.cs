/*
 * Drives the tower health bar. energyRefresh turns a current and maximum value into the slider
 * fill and an "n/max" label, and it switches on a warning state when health is low. Entering the
 * warning state starts the Emergency coroutine, which blinks the bar's colour sprite, shows the
 * effect objects and plays the attached audio until a later refresh clears the flag. Awake fills
 * in missing slider and sprite references from the hierarchy. It then sets the first display,
 * either through the local player's role attribute or as a full 100/100.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// PVP中PVE塔的血量控制显示类，可以通过白塔的血量值来控制
/// 必须有UISlider组件
/// 可以将UISlider组件直接赋值到_energy字段
/// 可以将UISprite组件直接赋值到colorSprite字段，默认我会去找sliderControl的foreground的UISprite组件。
/// 
/// 显示HP文本
/// 继承自warGUI
/// 一些报警，闪烁特效效果，防止爆炸
/// </summary>
public class warGUIRedenergyUpdate : warGUI
{
	static warGUIRedenergyUpdate inst;
	public UISlider _energy;//血条
	/// <summary>
	/// 血量颜色图，如果为空会自动查找
	/// </summary>
	public UISprite colorSprite;

    /// <summary>
    /// 血量的显示
    /// </summary>
    public UILabel hpValue;

    public GameObject[] EffectObjs;

	public static warGUIRedenergyUpdate Instance {
		get {
			return inst;
		}		
	}
	
	/// <summary>
	/// True while the low-health warning runs. The Emergency loop reads it on each cycle, so
	/// setting it to false is what ends the blinking.
	/// </summary>
	private bool emergency = false;//快要爆炸了
	
	
	/// <summary>
	/// 最低血量,如果血量小于此值 会被设置为危险
	/// </summary>
	public float minValue = 500f;
	/// <summary>
	/// 血量下限比率 如果血量除以最大血量小于此值 会被设置为危险
	/// </summary>
	public float minPercent = 0.3f;
	
    /// <summary>
    /// 警告间隔
    /// </summary>
	public float warningInterval = 0.1f; 
	
	void Awake () {
		inst = this;
		
		// With no slider assigned, a child named SliderControl must exist and carry a UISlider.
		// colorSprite below is then taken from that slider's foreground.
		if(!_energy)//没有UISlider，试着找子节点SliderControl
				{	
			_energy = transform.FindChild("SliderControl").GetComponent<UISlider>();
				}	
				
		if(!colorSprite)//没有赋值颜色图，把_energy的前景（foreground）的UISprite组件赋予给它
		{
			colorSprite = _energy.foreground.GetComponent<UISprite>();
		}

        if (hpValue != null)
        {
            hpValue.text = "100/100";
        }

        if (SpawnPlayerInGroup.Instance)
        {
            PlayerInfo myInfo = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
            // When the local player has a role attribute, FlashHPMP is asked to refresh health and
            // the method returns. The default 100/100 refresh below is then skipped.
            if (myInfo != null && myInfo.m_RoleAttribute)
            {
                myInfo.m_RoleAttribute.FlashHPMP();
                return;
            }
        }
		energyRefresh(100f,100f);//设置能量百分比100
	}

	/// <summary>
	/// 能量刷新
	/// </summary>
	/// <param name="newValue"></param>
	/// <param name="maxValue"></param>
	public  void energyRefresh (float newValue,float maxValue)
	{
        //防止值错误
		if(newValue > maxValue)
		{
			// Values above the maximum are clamped first, so the ratio below never goes above 1.
			newValue = maxValue;
		}
       //得到比率	
		float value = (newValue/maxValue);
         //设置血条的比率
		_energy.sliderValue = value;

        //血量的显示
        if (hpValue != null)
        {
            // The label clamps negative values to 0 and cuts decimals off, so 249.7 of 1000 shows
            // as 249/1000.
            if(newValue < 0)
            {
                newValue = 0;
            }
            hpValue.text = ((int)newValue).ToString() + "/" + ((int)maxValue).ToString();
        }
        //小于0了
		if(newValue <= 0)
		{
			newValue = 0;
			emergency = false;//没有危险了
			colorSprite.alpha = 1f;//不透明
		}
		else//还在吱吚的活着
		{
            //血量百分比或者数量少于最低值了
			if((newValue/maxValue) < minPercent || newValue < minValue)
			{
				// Health is low when it is below minPercent of the maximum or below minValue as a
				// plain number. With the defaults, 400 of 2000 (0.2) and 450 of 1000 (450 < 500)
				// both warn, but 1200 of 2000 does not. The coroutine starts only on the change
				// into the warning state, so repeated low refreshes do not pile up blinking loops.
				if(!emergency)//到了危险状态
				{
					emergency = true;
					if(gameObject.activeSelf)
					{
						StartCoroutine(Emergency());
					}
				}
			}
			else
			{
				emergency = false;
				colorSprite.alpha = 1f;
			}
		}
	}

    /// <summary>
    /// Shows or hides each effect object that is not null. Objects that carry a warGUIStrikeMark
    /// are also switched into or out of its steady display through ValueChang.
    /// </summary>
    void ShowEffectObjs(bool show)
    {

        if (EffectObjs != null && EffectObjs.Length > 0)
        {
            foreach (GameObject go in EffectObjs)
            {
                if (go)
                {
                    if (go.GetComponent<warGUIStrikeMark>())
                    {
                        go.GetComponent <warGUIStrikeMark>().ValueChang(show);
                    }

                    go.SetActive(show);
                }
            }
        }
    }

    private void PlayEffectAudio(bool play)
    {
        if (audio)
        {
            if (play)
            {
                audio.Play();
            }
            else
            {
                audio.Stop();
            }
        }
    }

    /// <summary>
    /// 危险临近
    /// </summary>
	IEnumerator Emergency ()//紧急情况
	{
        //显示特效
        ShowEffectObjs(true);
        PlayEffectAudio(true);
		while(emergency)//当处在紧急情况
		{	
			colorSprite.alpha = 0f;//设置为透明
			// Each half of the blink lasts warningInterval seconds, or 0.12 s when that is zero or
			// negative. With the default 0.1 a full off/on cycle takes 0.2 s, and the flag is
			// checked again only after both halves.
			yield return new WaitForSeconds(warningInterval > 0 ? warningInterval : 0.12f);
			
			colorSprite.alpha = 1f;//设置为不透明度
			yield return new WaitForSeconds(warningInterval > 0 ? warningInterval : 0.12f);
			
		}
		// Makes sure the bar ends fully opaque once the warning is over, before the effects and
		// audio are turned off.
		colorSprite.alpha = 1f;
        //隐藏特效
        ShowEffectObjs(false);
        PlayEffectAudio(false);
  
    }
}
