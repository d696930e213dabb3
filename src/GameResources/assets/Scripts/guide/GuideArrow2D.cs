using UnityEngine;

/// <summary>
/// 新手指引--界面2D箭头
/// </summary>
public class GuideArrow2D : MonoBehaviour {
	/// <summary>
	/// 箭头图片对象
	/// </summary>
	public Transform arrow;
	/// <summary>
	/// 箭头提示UILabel
	/// </summary>
	public UILabel tips;
	
	public UISprite tipBG;
	
	/// <summary>
	/// 箭头旋转方向
	/// </summary>
	public Transform arrowRotation;
	
	[HideInInspector]
	/// <summary>
	/// 箭头类型名称
	/// </summary>
	public string arrowName;
	
	/// <summary>
	/// 设置提示内容
	/// </summary>
	/// <param name='tip'>
	/// 需要显示的提示内容
	/// </param>
	public void SetTip(string tip,int fontSize = 0)
	{
		// A fontSize of 0 or below keeps the label's current scale. A positive value becomes its x
		// and y scale.
		tips.text = tip;
		Transform tf = tips.transform;
		
		if (fontSize > 0){
			tf.localScale = new Vector3(fontSize, fontSize, 1);
		}

		Vector3 offset1 = tf.localPosition;
		Vector3 scale = tf.localScale;
		// The printed size is in unscaled font units, so it is multiplied by the label scale. It
		// is then padded with fixed margins and twice the label's local offset.
		Vector3 size = tips.font.CalculatePrintedSize(tips.processedText, true, UIFont.SymbolStyle.None);
		size.x *= scale.x;
		size.y *= scale.y;
		size.y += 15;
		size.x += offset1.x*2;
		size.x += 20;
		size.y -= offset1.y*2;
		size.z = 1;
		
		tipBG.transform.localScale = size;
	}
}
