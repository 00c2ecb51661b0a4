using UnityEngine;

/// <summary>
/// Sprite is a textured element in the UI hierarchy.
/// </summary>

[ExecuteInEditMode]
public class UIFilledSprite : UISprite
{
	/// <summary>
	/// This always reports Filled, whatever type is stored.
	/// </summary>
	public override UIBasicSprite.Type type { get { return UIBasicSprite.Type.Filled; } }
}
