/*
 * Drives the row of skill buttons on the battle HUD through a single instance that Awake
 * publishes. skillSelect binds each icon slot to a skill, loads the skill's texture into per-icon
 * material copies and hooks the press and click handlers. A click hands the slot index stored in
 * the object name to the local player's skill control. During play, SkillCool, SkillFillSprite and
 * SetCdTime update the cooldown fill and the countdown label, while iconSwicth and SetSkillShader
 * toggle icon visibility, animation and a grey variant. The methods taking Num use a 1-based slot
 * and address skillIconList[Num - 1].
 */
using UnityEngine;

public class warGUISkillIcon : warGUI 
{
	static warGUISkillIcon inst;
	public static warGUISkillIcon Instance
	{
		get
		{
			return inst;
		}
	}
	/// <summary>
	/// init.
	/// </summary>
	void Awake()
	{
		// The most recent Awake sets the shared instance; Instance returns null until one has run.
		inst = this;
	}
	
	public GameObject SkillCDEffect;

	/// <summary>
	/// Slots in display order; slot i is meant to show the skill whose key is i + 1.
	/// </summary>
	public warGUIIcon[] skillIconList;

	// skill select.
	public void skillSelect(StaticData.RoleSkills[] Select)
	{
		for (int i = 0; i < skillIconList.Length; i++)
		{
			if(i < Select.Length)
			{
                SkillItem gSkill = SkillItemHelper.GetGameSkill((int)Select[i]);

                // Example: if slot 0 was given a skill with key 2, the loop searches the whole
                // selection for the skill with key 1; if none matches, gSkill is left as the last
                // skill examined.
                if (int.Parse(gSkill.key) != (i + 1)) // fix the icon if it's not set w/ same key value as selected skills.
                {
                    for (int j = 0; j < Select.Length; j++)
                    {
                        gSkill = SkillItemHelper.GetGameSkill((int)Select[j]);
                        if (int.Parse(gSkill.key) == (i + 1))
                        {
                            break;
                        }
                    }
                }

				GameObject go = this.skillIconList[i].gameObject;
				// The 0-based slot index is stored as the name so that ClickSkillIcon can recover
				// it with int.Parse.
				go.name = i.ToString();
				UIEventListener.Get(go).onPress = PressSkillIcon;
				UIEventListener.Get(go).onClick = ClickSkillIcon;
               
                if (gSkill != null)
                {
                    // The material is copied before its texture is swapped, so the change applies
                    // to this icon and not to every widget sharing the material.
                    Material skillMat = Instantiate(skillIconList[i].TextureElement.material) as Material;
                    skillMat.mainTexture = Resources.Load("GUI/Icon/skill/" + gSkill.icon) as Texture2D;
                    skillIconList[i].TextureElement.material = skillMat;
                    if (skillIconList[i].TextureShaderGrey)
                    {
                        Material skillShaderMat = Instantiate(skillIconList[i].TextureShaderGrey.material) as Material;
                        skillShaderMat.mainTexture = Resources.Load("GUI/Icon/skill/" + gSkill.icon) as Texture2D;
                        skillIconList[i].TextureShaderGrey.material = skillShaderMat;
                    }
                    // A newly bound skill starts with an empty cooldown overlay, and the overlay's
                    // collider is turned off so that the overlay does not catch input.
                    skillIconList[i].coolElement.fillAmount = 0f;
                    if (skillIconList[i].coolElement.GetComponent<Collider>())
                    {
                        skillIconList[i].coolElement.GetComponent<Collider>().enabled = false;
                    }
                }
			}
		}
	}
	
	// button Press
	void PressSkillIcon(GameObject go, bool isPress)
	{
		if (isPress)
		{
			// While an icon is held, both joysticks are told another button is down; release
			// reverses this and the 1.2 enlargement.
			warGUIInPut.Instance.m_JoystickLeft.SetOtherButton(true);
			warGUIInPut.Instance.m_JoystickRight.SetOtherButton(true);
			go.transform.localScale = new Vector3(1.2f,1.2f,1.2f);
		}
		else
		{
			warGUIInPut.Instance.m_JoystickLeft.SetOtherButton(false);
			warGUIInPut.Instance.m_JoystickRight.SetOtherButton(false);
			go.transform.localScale = new Vector3(1f, 1f, 1f);
		}
	}
	
	// Click Button 
	void ClickSkillIcon(GameObject go)
	{
		PlayerInfo player = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
		if (player != null)
		{
			// go.name holds the 0-based slot index written by skillSelect.
			player.m_RoleAttribute.m_SkillControl.OnKeyShortCutDown (int.Parse (go.name));
		}
	}


	/// <summary>
	/// change the icons .
	/// </summary>
	/// <param name="Num">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <param name="UserSkill">
	/// A <see cref="System.Boolean"/>
	/// </param>
	public void iconSwicth(int Num, bool UserSkill, bool IsSwitch = false )
	{
		// Only Num 1 to 3 is handled. With IsSwitch, the icon image is hidden for a user skill and
		// shown otherwise. Without it, a user skill plays the slot's animation and a non-user
		// skill tweens the slot back to scale 1 over 0.3 seconds.
		if(UserSkill && Num > 0 && Num < 4)
		{
            if (IsSwitch)
            {
                skillIconList[Num - 1].iconElement.gameObject.SetActive(false);

            }
            else
            {
                skillIconList[Num - 1].gameObject.animation.Play();
            }
		}
		if(!UserSkill && Num > 0 && Num < 4)
		{
            if (IsSwitch)
            {
                skillIconList[Num - 1].iconElement.gameObject.SetActive(true);
            }
            else
            {
                TweenScale.Begin(skillIconList[Num - 1].gameObject, 0.3f, new Vector3(1f, 1f, 1f));
            }
		}
	}


	public void SkillCool(int Num, float Value, float cdTime)
	{
		if(Num > 0 && Num < 4)
		{
			// The fill and countdown are written first. When Value reaches 0, the ready effect is
			// spawned as a child of the icon, and SkillFillSprite with isOver then clears the fill
			// and the label just written.
			SkillFillSprite (Num, false, Value);
			SetCdTime (Num, cdTime);
			if(Value <= 0)
			{
				GameObject coldeffect  = Spawner_c.Spawn(SkillCDEffect, skillIconList[Num - 1].transform.localPosition, skillIconList[Num - 1].transform.localRotation);
				coldeffect.transform.parent = skillIconList[Num - 1].transform;
				coldeffect.transform.localPosition = new Vector3(1f, 1f, 0f);
				coldeffect.transform.localScale = Vector3.one;
				SkillFillSprite (Num, true, 1f);
			}
		}
	}
	
	void SetCdTime(int Num, float time)
	{
		// Above one second the label shows truncated whole seconds, so 3.7 gives "3". At or below
		// one second it shows one decimal, so 0.8 gives "0.8" and 1.0 gives "1.0".
		int temp = (int)time;
		skillIconList[Num - 1].cdTimeTxt.text = temp.ToString();
		if(time <= 1f) skillIconList[Num - 1].cdTimeTxt.text = time.ToString("F1");
	}
	
	
	public void SkillFillSprite(int Num, bool isOver, float value = 1f)
	{
		if(Num > 0 && Num < 4)
		{
			// isOver forces an empty overlay and a blank label whatever value is passed.
			this.skillIconList[Num - 1].coolElement.fillAmount = isOver?0:value;
			if (isOver) {
				skillIconList[Num - 1].cdTimeTxt.text = string.Empty;
			}

			if(this.skillIconList[Num - 1].coolElement.GetComponent<Collider>()){
				this.skillIconList[Num - 1].coolElement.GetComponent<Collider>().enabled = false;
			}
		}
	}

	public void SetSkillShader(int Num, bool isshader)
	{
        if (Num <= 0)
            return;

		// Grey mode hides the normal texture and shows the grey copy if one exists. Leaving grey
		// mode restores the normal texture only when a grey copy exists and Num is within the
		// list.
		if (isshader) 
		{
            if (skillIconList[Num - 1].TextureShaderGrey)
            {
                skillIconList[Num - 1].TextureShaderGrey.gameObject.SetActive(true);
            }
			skillIconList[Num - 1].TextureElement.gameObject.SetActive (false);
            if (skillIconList[Num - 1].coolElement.GetComponent<Collider>())
            {
                skillIconList[Num - 1].coolElement.GetComponent<Collider>().enabled = false;
            }

		} 
		else 
		{
            if (skillIconList != null && skillIconList.Length >= Num && skillIconList[Num - 1].TextureShaderGrey)
            {
                skillIconList[Num - 1].TextureShaderGrey.gameObject.SetActive(false);
                skillIconList[Num - 1].TextureElement.gameObject.SetActive(true);
            }
		}
	}
}
