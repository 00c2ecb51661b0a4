/*
 * Editor context-menu action that sets textures[i] as the main texture of materials[i]; textures
 * needs at least materials.Count entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class ElementMaterialSwap : MonoBehaviour {
	public List<Material> materials;
	public List<Texture> textures;
	
	[ContextMenu("Execute")]
	public void ExecuteOrderSixtySix()
	{
		for(int i = 0; i < materials.Count; i++)
		{
			materials[i].mainTexture = textures[i];
		}
	}
}
