/*
 * Drives the first-person crosshair overlay. SetSightType picks which child pieces (star, level
 * ring, protractor, gears, progress bar, trap and carry-tool markers) are active and tints them,
 * and Update then animates them each frame according to that mode. Callers push input through the
 * GetSight* wrappers: mouse movement rotates the protractor, and a scale call starts a timed pulse
 * that SlowMoving eases the protractor and level ring out toward and back from, while easing
 * Gear0's spin speed. UpDateStar runs every frame in every mode, playing an intro-then-loop
 * sequence on the star while it is flagged as aimed and resetting it when not.
 */
using System;
using UnityEngine;

/// <summary>
/// 第一人称界面
/// </summary>
public class warGUIFrontSight : warGUI
{
	public enum SightType
	{
		empty,
		Sight,
		Trap,
		progress,
		sellTrap,
		forbidTrap,
		CarryTool,
		NoSight
	}

	/// <summary>
	/// Written only by SetSightType; Update reads it, and modes other than Sight and Trap get only
	/// the star update.
	/// </summary>
	public SightType m_SightType;

	public GameObject DisabledTrap;

	public GameObject SellTrap;

	public GameObject Progress;

	public Transform Level;

	public Transform Protractor;

	public Transform Circle;

	public Transform Star;

	public UISprite[] starSprites;

	public Transform Gear0;

	public Transform Gear1;

	public Transform Gear2;

	public Transform Gear3;

	public GameObject CarryTool;

	public Color SellColor;

	public AudioClip starScaleAudioClip;

	public float ProtractorRotateSpeed = 1f;

	/// <summary>
	/// Gear0 speed set when a scale pulse starts; SlowMoving eases CurrentSpeed back toward
	/// idleSpeed afterwards.
	/// </summary>
	private float CircleRotateSpeed = -5000f;

	private float idleSpeed = -50f;

	public float Gear1speed;

	public float Gear2speed;

	public float Gear3speed;

	/// <summary>
	/// Speed Gear0 actually spins at in Trap mode, eased between CircleRotateSpeed and idleSpeed by
	/// SlowMoving.
	/// </summary>
	private float CurrentSpeed = -50f;

	/// <summary>
	/// Scale the current pulse eases toward: 1 + amplitude going out, and 1 on the way back.
	/// </summary>
	private Vector3 TargetScale = new Vector3(1f, 1f, 1f);

	/// <summary>
	/// Nonzero while the outward half of a pulse is pending; SlowMoving zeroes it when it starts
	/// the return half.
	/// </summary>
	private float Amplitude;

	/// <summary>
	/// Countdown of the current pulse half, decremented in Update before SlowMoving reads it.
	/// </summary>
	private float CurrentTime;

	private float TotalTime;

	private static warGUIFrontSight Inst;

	/// <summary>
	/// Becomes true once the aim intro (scale burst, then color flashing) has finished, so later
	/// aimed frames run the looping pulse instead.
	/// </summary>
	private bool LastAimed;

	private bool playedScale;

	private bool playingAnimi;

	private bool playedChangeColor;

	private bool IsAimed;

	private float Alpha = 1f;

	private float rotateSpd = 40f;

	private bool playedScaleAudio;

	private bool playedChangeColorAudio;

	/// <summary>
	/// Countdown shared by every star phase; each phase reloads it (0.25 when not aimed, 2 after
	/// the burst, 1 after the flashing).
	/// </summary>
	private float FlashTime;

	public static warGUIFrontSight Instance
	{
		get
		{
			return Inst;
		}
	}

	/// <summary>
	/// Registers the static instance before any Start runs, so Instance and showSight work from
	/// then on.
	/// </summary>
	private void Awake()
	{
		Inst = this;
		Circle.gameObject.SetActive(value: false);
	}

	private void Start()
	{
		SightPointer.m_sightpointer = this;
	}

	/// <summary>
	/// Goes through the instance registered in Awake.
	/// </summary>
	public static void showSight(bool onOff)
	{
		warGUI.showGameObj(Inst.gameObject, onOff);
	}

	public void GetSightRot(float mouseX)
	{
		ProtractorRot(mouseX);
	}

	public void GetSightScale(float msp)
	{
		ProtractorSca(msp);
	}

	public void GetSightAutoScaleOpen(float msp)
	{
		ProtractorScaAutoOpen(msp);
	}

	public void GetSightAutoScaleOff()
	{
		ProtractorScaAutoOff();
	}

	/// <summary>
	/// Maps a screen-pixel position into an 800x480 reference space; for example, on a 1600x960
	/// screen x = 400 becomes 400 / 2 = 200. Z passes through unchanged.
	/// </summary>
	public void SetSratPos(Vector3 v3)
	{
		Star.localPosition = new Vector3(v3.x / ((float)Screen.width / 800f), v3.y / ((float)Screen.height / 480f), v3.z);
	}

	/// <summary>
	/// Only sets the flag; UpDateStar reacts to it on the next Update.
	/// </summary>
	public void SetStrtAction(bool action)
	{
		if (action)
		{
			IsAimed = true;
		}
		else
		{
			IsAimed = false;
		}
	}

	public void SetAlpha(float alpha)
	{
		Alpha = alpha;
	}

	/// <summary>
	/// Shrinks the star from 1 + 8 * FlashTime toward 1 as the timer runs out; for example,
	/// FlashTime 0.25 gives scale 3.
	/// </summary>
	private void PlayStarScale()
	{
		if (FlashTime > 0f)
		{
			FlashTime -= Time.deltaTime;
			Star.localScale = Vector3.one * (1f + FlashTime * 8f);
		}
		else
		{
			playedScale = true;
		}
	}

	/// <summary>
	/// Plays at the world origin at 0.4 volume, and does nothing when no clip is assigned.
	/// </summary>
	private void PlayScaleAudio()
	{
		if ((bool)starScaleAudioClip)
		{
			AudioSource.PlayClipAtPoint(starScaleAudioClip, Vector3.zero, 0.4f);
		}
	}

	public void SetRotateSpd(float rSpd)
	{
		rotateSpd = rSpd;
	}

	/// <summary>
	/// State machine over IsAimed, LastAimed, playedScale, playedChangeColor and FlashTime; each
	/// call advances at most one phase step.
	/// </summary>
	private void UpDateStar()
	{
		// Aimed: run the intro once, then loop the pulse until aim is lost.
		if (IsAimed)
		{
			// Looping pulse: over each 2-second cycle the scale goes 1 -> 1.5 -> 1, and the star
			// spins at three times rotateSpd.
			if (LastAimed)
			{
				playingAnimi = false;
				// When the cycle timer runs out it restarts at 2 with scale 1.
				if (FlashTime <= 0f)
				{
					FlashTime = 2f;
					Star.localScale = Vector3.one;
				}
				else
				{
					// FlashTime 2 gives scale 1, and FlashTime 1 gives 1.5 (both branches meet at
					// 1.5), so the growth is continuous.
					if (FlashTime > 1f)
					{
						Star.localScale = Vector3.one * (2f - FlashTime * 0.5f);
					}
					else
					{
						Star.localScale = Vector3.one * (1f + FlashTime * 0.5f);
					}
					FlashTime -= Time.deltaTime;
					Star.Rotate(Vector3.forward, Time.deltaTime * rotateSpd * 3f);
				}
			}
			else
			{
				// Intro phases, in order: scale burst, red/white flashing, then settling red and
				// entering the loop.
				playingAnimi = true;
				// The burst starts from FlashTime 0.25, loaded while the player was not aiming.
				if (!playedScale)
				{
					if (FlashTime > 0f)
					{
						FlashTime -= Time.deltaTime;
						// Example: FlashTime 0.25 gives scale 11, shrinking linearly to 1 as the
						// timer hits 0.
						Star.localScale = Vector3.one * (1f + FlashTime * 40f);
					}
					else
					{
						playedScale = true;
						// Reloads the timer for the flashing phase.
						FlashTime = 2f;
					}
					// The burst sound plays once per aim; it is re-armed only when aim is lost.
					if (!playedScaleAudio)
					{
						PlayScaleAudio();
						playedScaleAudio = true;
					}
				}
				else if (!playedChangeColor && starSprites != null)
				{
					// The star holds scale 1.5 while it flashes.
					Star.localScale = Vector3.one * 1.5f;
					if (FlashTime > 0f)
					{
						// Runs at ten times speed, so 2 units of FlashTime last about 0.2 seconds.
						FlashTime -= Time.deltaTime * 10f;
						// Bands from 2 down to 0: red above 1.25, white down to 1, red down to
						// 0.25, then white.
						if (FlashTime > 1.25f)
						{
							UISprite[] sprites = starSprites;
							foreach (UISprite sprite in sprites)
							{
								sprite.color = Color.red;
							}
						}
						else if (FlashTime > 1f)
						{
							UISprite[] sprites = starSprites;
							foreach (UISprite sprite in sprites)
							{
								sprite.color = Color.white;
							}
						}
						else if (FlashTime > 0.25f)
						{
							UISprite[] sprites = starSprites;
							foreach (UISprite sprite in sprites)
							{
								sprite.color = Color.red;
							}
						}
						else if (FlashTime > 0f)
						{
							UISprite[] sprites = starSprites;
							foreach (UISprite sprite in sprites)
							{
								sprite.color = Color.white;
							}
						}
					}
					else
					{
						playedChangeColor = true;
					}
				}
				else
				{
					// Final intro step: settle on red, start the loop at FlashTime 1 (scale 1.5
					// shrinking to 1), and mark the intro as done.
					if (starSprites != null)
					{
						UISprite[] sprites = starSprites;
						foreach (UISprite sprite in sprites)
						{
							sprite.color = Color.red;
						}
					}
					FlashTime = 1f;
					LastAimed = true;
				}
			}
		}
		else
		{
			// Not aimed: re-arm every intro flag and preload 0.25 for the next burst.
			playedScale = false;
			playedChangeColor = false;
			FlashTime = 0.25f;
			playedScaleAudio = false;
			// Restores the green tint and resets the star's scale and rotation only when leaving
			// an aimed or mid-intro state, not on every idle frame.
			if (LastAimed || playingAnimi)
			{
				UISprite[] sprites = starSprites;
				foreach (UISprite sprite in sprites)
				{
					sprite.color = new Color(0f, 0.84313726f, 0.25882354f);
				}
				Star.localScale = Vector3.one;
				Star.localRotation = Quaternion.identity;
				LastAimed = false;
				playingAnimi = false;
				IsAimed = false;
			}
			// Idle spin at the base rotateSpd.
			Star.Rotate(Vector3.forward, Time.deltaTime * rotateSpd);
		}
	}

	/// <summary>
	/// Each case sets all eleven pieces explicitly, so switching from any mode fully overwrites the
	/// previous layout. The empty and progress modes skip SetSightColor and keep the previous tint.
	/// A value outside the enum changes nothing.
	/// </summary>
	public void SetSightType(SightType type)
	{
		switch (type)
		{
		case SightType.empty:
			m_SightType = SightType.empty;
			Star.gameObject.SetActive(value: false);
			Level.gameObject.SetActive(value: false);
			Protractor.gameObject.SetActive(value: false);
			Gear0.gameObject.SetActive(value: false);
			Gear1.gameObject.SetActive(value: false);
			Gear2.gameObject.SetActive(value: false);
			Gear3.gameObject.SetActive(value: false);
			Progress.gameObject.SetActive(value: false);
			DisabledTrap.SetActive(value: false);
			SellTrap.SetActive(value: false);
			CarryTool.SetActive(value: false);
			break;
		case SightType.Sight:
			m_SightType = SightType.Sight;
			Star.gameObject.SetActive(value: true);
			Level.gameObject.SetActive(value: true);
			Protractor.gameObject.SetActive(value: true);
			Gear0.gameObject.SetActive(value: false);
			Gear1.gameObject.SetActive(value: false);
			Gear2.gameObject.SetActive(value: false);
			Gear3.gameObject.SetActive(value: false);
			Progress.gameObject.SetActive(value: false);
			DisabledTrap.SetActive(value: false);
			SellTrap.SetActive(value: false);
			CarryTool.SetActive(value: false);
			SetSightColor(Color.green);
			break;
		case SightType.Trap:
			m_SightType = SightType.Trap;
			Star.gameObject.SetActive(value: false);
			Level.gameObject.SetActive(value: true);
			Protractor.gameObject.SetActive(value: true);
			Gear0.gameObject.SetActive(value: false);
			Gear1.gameObject.SetActive(value: true);
			Gear2.gameObject.SetActive(value: true);
			Gear3.gameObject.SetActive(value: true);
			Progress.gameObject.SetActive(value: false);
			DisabledTrap.SetActive(value: false);
			SellTrap.SetActive(value: false);
			CarryTool.SetActive(value: false);
			SetSightColor(Color.green);
			break;
		case SightType.progress:
			m_SightType = SightType.progress;
			Star.gameObject.SetActive(value: false);
			Level.gameObject.SetActive(value: false);
			Protractor.gameObject.SetActive(value: false);
			Gear0.gameObject.SetActive(value: false);
			Gear1.gameObject.SetActive(value: false);
			Gear2.gameObject.SetActive(value: false);
			Gear3.gameObject.SetActive(value: false);
			Progress.gameObject.SetActive(value: true);
			DisabledTrap.SetActive(value: false);
			SellTrap.SetActive(value: false);
			CarryTool.SetActive(value: false);
			break;
		case SightType.sellTrap:
			m_SightType = SightType.sellTrap;
			Star.gameObject.SetActive(value: false);
			Level.gameObject.SetActive(value: true);
			Protractor.gameObject.SetActive(value: true);
			Gear0.gameObject.SetActive(value: false);
			Gear1.gameObject.SetActive(value: false);
			Gear2.gameObject.SetActive(value: false);
			Gear3.gameObject.SetActive(value: false);
			Progress.gameObject.SetActive(value: false);
			DisabledTrap.SetActive(value: false);
			SellTrap.SetActive(value: true);
			CarryTool.SetActive(value: false);
			SetSightColor(SellColor);
			break;
		case SightType.forbidTrap:
			m_SightType = SightType.forbidTrap;
			Star.gameObject.SetActive(value: false);
			Level.gameObject.SetActive(value: true);
			Protractor.gameObject.SetActive(value: true);
			Gear0.gameObject.SetActive(value: false);
			Gear1.gameObject.SetActive(value: false);
			Gear2.gameObject.SetActive(value: false);
			Gear3.gameObject.SetActive(value: false);
			Progress.gameObject.SetActive(value: false);
			DisabledTrap.SetActive(value: true);
			SellTrap.SetActive(value: false);
			CarryTool.SetActive(value: false);
			SetSightColor(Color.red);
			break;
		case SightType.CarryTool:
			m_SightType = SightType.CarryTool;
			Star.gameObject.SetActive(value: false);
			Level.gameObject.SetActive(value: true);
			Protractor.gameObject.SetActive(value: true);
			Gear0.gameObject.SetActive(value: false);
			Gear1.gameObject.SetActive(value: false);
			Gear2.gameObject.SetActive(value: false);
			Gear3.gameObject.SetActive(value: false);
			Progress.gameObject.SetActive(value: false);
			DisabledTrap.SetActive(value: false);
			SellTrap.SetActive(value: false);
			CarryTool.SetActive(value: true);
			SetSightColor(Color.green);
			break;
		case SightType.NoSight:
			m_SightType = SightType.NoSight;
			Star.gameObject.SetActive(value: false);
			Level.gameObject.SetActive(value: true);
			Protractor.gameObject.SetActive(value: false);
			Gear0.gameObject.SetActive(value: false);
			Gear1.gameObject.SetActive(value: false);
			Gear2.gameObject.SetActive(value: false);
			Gear3.gameObject.SetActive(value: false);
			Progress.gameObject.SetActive(value: false);
			DisabledTrap.SetActive(value: false);
			SellTrap.SetActive(value: false);
			CarryTool.SetActive(value: false);
			SetSightColor(Color.green);
			break;
		}
	}

	/// <summary>
	/// Recolors the UISprites found under Level and the UIFilledSprites found under Circle; the
	/// star's sprites are colored separately by UpDateStar.
	/// </summary>
	public void SetSightColor(Color clolr)
	{
		UISprite[] levelSprites = Level.GetComponentsInChildren<UISprite>();
		UIFilledSprite[] circleSprites = Circle.GetComponentsInChildren<UIFilledSprite>();
		UISprite[] sprites = levelSprites;
		foreach (UISprite sprite in sprites)
		{
			sprite.color = clolr;
		}
		UIFilledSprite[] filledSprites = circleSprites;
		foreach (UIFilledSprite filledSprite in filledSprites)
		{
			filledSprite.color = clolr;
		}
	}

	/// <summary>
	/// The star animates in every mode; the protractor pulse runs only in Sight and Trap, and the
	/// gears spin only in Trap.
	/// </summary>
	private void Update()
	{
		UpDateStar();
		switch (m_SightType)
		{
		case SightType.Sight:
			if (CurrentTime > 0f)
			{
				CurrentTime -= Time.deltaTime;
			}
			SlowMoving();
			break;
		case SightType.Trap:
			if (CurrentTime > 0f)
			{
				CurrentTime -= Time.deltaTime;
			}
			SelfRotate(ref Gear0, CurrentSpeed);
			SelfRotate(ref Gear1, Gear1speed);
			SelfRotate(ref Gear2, Gear2speed);
			SelfRotate(ref Gear3, Gear3speed);
			SlowMoving();
			break;
		case SightType.CarryTool:
			break;
		}
	}

	/// <summary>
	/// The null check uses Unity's object comparison; the rotation is speed degrees per second
	/// about the local z axis.
	/// </summary>
	public void SelfRotate(ref Transform gobject, float speed)
	{
		if (null != gobject)
		{
			gobject.Rotate(Vector3.forward, speed * Time.deltaTime);
		}
	}

	/// <summary>
	/// Turns the protractor by x times ProtractorRotateSpeed degrees and the CarryTool object by
	/// the same amount in the opposite direction.
	/// </summary>
	public void ProtractorRot(float x)
	{
		if (null != Protractor)
		{
			Protractor.Rotate(Vector3.forward, x * ProtractorRotateSpeed);
			CarryTool.transform.Rotate(Vector3.forward, 0f - x * ProtractorRotateSpeed);
		}
	}

	/// <summary>
	/// Starts a pulse. For amp 0.3 the target scale is 1.3, and the outward half lasts 0.1 s of a
	/// nominal 1 s, so the lerp factor runs from about 0.9 to 1. The gear speed jumps straight to
	/// CircleRotateSpeed.
	/// </summary>
	public void ProtractorSca(float amp)
	{
		TargetScale = new Vector3(1f, 1f, 1f) * (1f + amp);
		TotalTime = 1f;
		CurrentTime = 0.1f;
		Amplitude = amp;
		CurrentSpeed = CircleRotateSpeed;
	}

	private bool AutoSca = false;
	/// <summary>
	/// Same as ProtractorSca, but while AutoSca is set, SlowMoving never starts the return half, so
	/// the enlarged scale holds until ProtractorScaAutoOff.
	/// </summary>
	public void ProtractorScaAutoOpen(float amp)
	{
		TargetScale = new Vector3(1f, 1f, 1f) * (1f + amp);
		TotalTime = 1f;
		CurrentTime = 0.1f;
		Amplitude = amp;
		CurrentSpeed = CircleRotateSpeed;
		AutoSca = true;
	}

	public void ProtractorScaAutoOff()
	{
		AutoSca = false;
	}

	public void CapacityFillCut(float upTime, float cutValue)
	{
	}

	/// <summary>
	/// Outward half: while time remains and Amplitude &gt; 0, both parts ease toward TargetScale,
	/// with Level's factor 0.1 ahead. When the time runs out, the return half starts with a length
	/// equal to the amplitude (amp 0.3 gives 0.3 s back to scale 1); Level's factor now lags by
	/// 0.1. Once both halves are done, the scales snap to 1 and the gear drops to idle speed.
	/// Vector3.Lerp clamps its factor to the range 0 to 1.
	/// </summary>
	private void SlowMoving()
	{
		if (CurrentTime > 0f)
		{
			if (Amplitude > 0f)
			{
				Protractor.localScale = Vector3.Lerp(Protractor.localScale, TargetScale, 1f - CurrentTime / TotalTime);
				Level.localScale = Vector3.Lerp(Level.localScale, TargetScale, 1.1f - CurrentTime / TotalTime);
				CurrentSpeed = Mathf.Lerp(CurrentSpeed, CircleRotateSpeed, 1f - CurrentTime / TotalTime);
			}
			else
			{
				Protractor.localScale = Vector3.Lerp(Protractor.localScale, TargetScale, 1f - CurrentTime / TotalTime);
				Level.localScale = Vector3.Lerp(Level.localScale, TargetScale, 0.9f - CurrentTime / TotalTime);
				CurrentSpeed = Mathf.Lerp(CurrentSpeed, idleSpeed, 1f - CurrentTime / TotalTime);
			}
		}
		else if(!AutoSca)
		{
			if (Amplitude > 0f)
			{
				TotalTime = Amplitude;
				CurrentTime = Amplitude;
				TargetScale = new Vector3(1f, 1f, 1f);
				Amplitude = 0f;
			}
			else
			{
				Protractor.localScale = new Vector3(1f, 1f, 1f);
				Level.localScale = new Vector3(1f, 1f, 1f);
				CurrentSpeed = idleSpeed;
			}
		}
	}
}
