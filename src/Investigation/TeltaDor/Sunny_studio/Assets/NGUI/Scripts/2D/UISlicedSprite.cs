using UnityEngine;

/// <summary>
/// Sliced sprite has the ability to work with specific corners of the sprite being stretched differently
/// than other corners. This allows for 2D "quads" that look good no matter what dimensions you use.
/// </summary>

[ExecuteInEditMode]
public class UISlicedSprite : UISprite
{
	/// <summary>
	/// Always reports Sliced, whatever the base class would otherwise return.
	/// </summary>
	public override Type type { get { return Type.Sliced; } }
}
