using UnityEngine;

/// <summary>
/// Sprite is a textured element in the UI hierarchy.
/// </summary>

[ExecuteInEditMode]
public class UISlicedSprite : UISprite
{
	/// <summary>
	/// This always reports Sliced, whatever type is stored.
	/// </summary>
	public override UIBasicSprite.Type type { get { return UIBasicSprite.Type.Sliced; } }
}
