/*
 * Shows a floating damage number in one of two ways. If spriteNumber is set, SpriteNumbers draws
 * the digits and a random clip is played. Otherwise a TextMesh shows the text, tinted by mapping
 * CustomColor to the inspector colors while keeping the font's alpha; a clip plays and the text
 * fades by repeated division of that alpha. Both paths hand m_Parent to Spawner_c.Destroy after
 * the given lifetime. SetNumberEffect(int) falls back to the text path when no spriteNumber is
 * assigned.
 */
using UnityEngine;

/// <summary>
/// 气泡伤害效果
/// </summary>
public class NummberEffect : MonoBehaviour 
{
		/// <summary>
		/// Awake fills only references that are still empty, so values set in the inspector take
		/// priority.
		/// </summary>
		protected TextMesh m_TextMesh = null;
		protected MeshRenderer m_MeshRenderer = null;
		private Animation m_Animation = null;
		/// <summary>
		/// This is the object released after the lifetime; Awake makes it default to this
		/// GameObject.
		/// </summary>
		public GameObject m_Parent = null;
		
		public Color Red;///红色
		public Color Yellow;///黄色
		public Color Orange;///橘色
		public Color Blue;///蓝色
		public Color Green;///绿色
		public Color Pink;///粉色
		public Color Purple;///紫色
		public Color Black;///黑色
		public Color White;///白色
		
		public AnimationClip[] m_animationArray = null;

		public AnimationClip[] m_randomAmimation = null;
		
		public AnimationClip[] m_CriticalHitAnimations = null;
		
		/// <summary>
		/// 放置数字的父节点
		/// </summary>
		public SpriteNumbers spriteNumber = null;
		
		/// <summary>
		/// Despite its name, this is a divisor applied to the font alpha: 1 gives full opacity and
		/// 3 gives one third.
		/// </summary>
		private float m_alpha = 1f;
		private void Awake()
		{
			if (!m_TextMesh)
			{
				m_TextMesh = GetComponent<TextMesh> ();
			}
			
			if (!m_MeshRenderer)
			{
				m_MeshRenderer = GetComponent<MeshRenderer> ();
			}
			
			if (!m_Animation)
			{
				m_Animation = GetComponent<Animation>();
			}

			if (!m_Parent)
			{
				m_Parent = this.gameObject;
			}
		}

		/// <summary>
		/// numberanimation 1 or 2 plays the first or second clip in m_animationArray, and any other
		/// value plays none. Unmapped colors stay white.
		/// </summary>
		public void SetNummberEffect(string str,float size,CustomColor color,float OffTime,int numberanimation)
		{
				Color SetColor = Color.white;
				switch (color)
				{
				case CustomColor.Red:
						SetColor = Red;
						break;
				case CustomColor.Yellow:
						SetColor = Yellow;
						break;
				case CustomColor.Blue:
						SetColor = Blue;
						break;
				case CustomColor.Green:
						SetColor = Green;
						break;
				case CustomColor.Pink:
						SetColor = Pink;
						break;
				case CustomColor.Purple:
						SetColor = Purple;
						break;
				case CustomColor.Orange:
						SetColor = Orange;
						break;
				case CustomColor.White:
						SetColor = White;
						break;
				case CustomColor.Black:
						SetColor = Black;
						break;
				default:
						break;
				}

				switch (numberanimation)
				{
				case 1:
					m_Animation.animation.Play(m_animationArray[0].name);
					break;
				case 2:
					m_Animation.animation.Play(m_animationArray[1].name);
					break;
				default:
					break;
				}

				m_TextMesh.text = str;
				m_TextMesh.characterSize = size;
				// The alpha comes from the font material, so the tint never changes the starting
				// opacity.
				m_MeshRenderer.material.color = new Color(SetColor.r,SetColor.g,SetColor.b, m_TextMesh.font.material.color.a);

				m_alpha = 1.0f;
				InvokeRepeating ("NummberAlphaOff", OffTime - 0.5f,0.1f);
				Spawner_c.Destroy(m_Parent,OffTime);
			
		}
		
		/// <summary>
		/// The default lifetime is 1 second. Critical hits draw from m_CriticalHitAnimations, and
		/// other hits draw from m_randomAmimation.
		/// </summary>
		public void SetNumberEffect(int num, bool isCriticalHit, CustomColor color, float offTime = 1f)
		{			
			if(spriteNumber)
			{
				float delay = 0.3f;
				string ani = string.Empty;
				if (isCriticalHit)
				{
					delay = 0.8f;
					// The integer Random.Range excludes its upper bound, so every clip index has
					// an equal chance.
					int i = Random.Range(0,m_CriticalHitAnimations.Length);
					ani = m_CriticalHitAnimations[i].name;
				}
				else 
				{
					int index = Random.Range(0,m_randomAmimation.Length);
					ani = m_randomAmimation[index].name;
				}
				
				spriteNumber.ShowNumber(num, GetColor(color));
				animation.Play(ani);
				m_alpha = 1f;
				
				// The sprite path has no alpha fade; the object is only released after offTime.
				Spawner_c.Destroy(m_Parent,offTime);
				
			}
			else
			{
				// Without sprite digits, the number is shown as decimal text through the string
				// overload.
				SetNumberEffect(num.ToString(),isCriticalHit, color, offTime);
			}
		}
		/// <summary>
		/// Clears the sprite digits so old ones are not shown the next time the object is enabled.
		/// </summary>
		public void OnDisable()
		{
			
			if (spriteNumber && spriteNumber != null)
			{
				spriteNumber.ClearNumber();	
			}
		}
		
		
		
		/// <summary>
		/// The value called delay is passed as the character size, 0.3 normally or 0.8 on a
		/// critical hit. A non-critical hit passes an empty clip name, which routes to the
		/// random-clip overload.
		/// </summary>
		public void SetNumberEffect(string str, bool isCriticalHit, CustomColor color, float offTime)
		{
			float delay = 0.3f;
			string ani = string.Empty;
			if (isCriticalHit)
			{
				delay = 0.8f;
				ani = "NummberEffect_CriticalHit";
			}

			SetNummberEffect(str,delay,color,offTime,ani);
		}		
		
		/// <summary>
		/// Uses the same mapping as the inline switches: each known CustomColor gives its inspector
		/// color, and anything else gives white.
		/// </summary>
		Color GetColor(CustomColor color)
		{
			Color SetColor = Color.white;
			switch (color)
			{
			case CustomColor.Red:
				SetColor = Red;
				break;
			case CustomColor.Yellow:
				SetColor = Yellow;
				break;
			case CustomColor.Blue:
				SetColor = Blue;
				break;
			case CustomColor.Green:
				SetColor = Green;
				break;
			case CustomColor.Pink:
				SetColor = Pink;
				break;
			case CustomColor.Purple:
				SetColor = Purple;
				break;
			case CustomColor.Orange:
				SetColor = Orange;
				break;
			case CustomColor.White:
				SetColor = White;
				break;
			case CustomColor.Black:
				SetColor = Black;
				break;
			default:
				break;
			}
			return SetColor;
		}
		
		/// <summary>
		/// Like the other text overloads, but it picks a random clip from m_randomAmimation.
		/// </summary>
		public void SetNummberEffect(string str,float size,CustomColor color,float OffTime)
		{
		
				Color SetColor = Color.white;
				switch (color)
				{
				case CustomColor.Red:
					SetColor = Red;
						break;
				case CustomColor.Yellow:
					SetColor = Yellow;
						break;
				case CustomColor.Blue:
					SetColor = Blue;
						break;
				case CustomColor.Green:
					SetColor = Green;
						break;
				case CustomColor.Pink:
					SetColor = Pink;
						break;
				case CustomColor.Purple:
					SetColor = Purple;
						break;
				case CustomColor.Orange:
					SetColor = Orange;
						break;
				case CustomColor.White:
					SetColor = White;
						break;
				case CustomColor.Black:
					SetColor = Black;
						break;
				default:
						break;
				}

				m_TextMesh.text = str;
				m_TextMesh.characterSize = size;
				m_MeshRenderer.material.color = new Color(SetColor.r,SetColor.g,SetColor.b, m_TextMesh.font.material.color.a);

				// Rounding the scaled value is uneven; with 3 clips, (3-1)*value gives index 0
				// below 0.25, index 2 from 0.75, and index 1 otherwise. The end clips therefore
				// get half the chance of the middle one.
				int index = (int)System.Math.Round((double)((m_randomAmimation.Length-1)*Random.value));

				m_Animation.animation.Play(m_randomAmimation[index].name);

				m_alpha = 1.0f;
				InvokeRepeating ("NummberAlphaOff", OffTime - 0.5f,0.1f);
				Spawner_c.Destroy(m_Parent,OffTime);
			
		}

		/// <summary>
		/// 增加一个浮动的效果 
		/// </summary>
		/// <param name="str"></param>
		/// <param name="size"></param>
		/// <param name="color"></param>
		/// <param name="OffTime"></param>
		/// <param name="ani"></param>
		public void SetNummberEffect(string str,float size,CustomColor color,float OffTime, string ani)
		{
			// A null or empty clip name falls back to the random-clip overload.
			if (string.IsNullOrEmpty(ani))
			{
				SetNummberEffect( str,  size,  color,  OffTime);
				return;
			}
			
			Color SetColor = Color.white;
			switch (color)
			{
			case CustomColor.Red:
				SetColor = Red;
				break;
			case CustomColor.Yellow:
				SetColor = Yellow;
				break;
			case CustomColor.Blue:
				SetColor = Blue;
				break;
			case CustomColor.Green:
				SetColor = Green;
				break;
			case CustomColor.Pink:
				SetColor = Pink;
				break;
			case CustomColor.Purple:
				SetColor = Purple;
				break;
			case CustomColor.Orange:
				SetColor = Orange;
				break;
			case CustomColor.White:
				SetColor = White;
				break;
			case CustomColor.Black:
				SetColor = Black;
				break;
			default:
				break;
			}
			
			m_TextMesh.text = str;
			m_TextMesh.characterSize = size;
			m_MeshRenderer.material.color = new Color(SetColor.r,SetColor.g,SetColor.b, m_TextMesh.font.material.color.a);
			
			
			m_Animation.animation.Play(ani);
			
			m_alpha = 1.0f;
			InvokeRepeating ("NummberAlphaOff", OffTime - 0.5f,0.1f);
			Spawner_c.Destroy(m_Parent,OffTime);
			
		}
		
		/// <summary>
		/// Each tick raises the divisor by 1, and the tick after it reaches 11 stops repeating.
		/// With OffTime 1, ticks begin at 0.5 s, every 0.1 s, and by the 1 s release the alpha is
		/// about a sixth of the font alpha.
		/// </summary>
		private void NummberAlphaOff()
		{
			m_alpha ++;
			m_MeshRenderer.material.color = new Color(m_MeshRenderer.material.color.r,m_MeshRenderer.material.color.g,m_MeshRenderer.material.color.b, m_TextMesh.font.material.color.a / m_alpha);
			if (m_alpha > 10)
			{
				CancelInvoke("NummberAlphaOff");
			}
		}

}
