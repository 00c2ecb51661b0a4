/*
 * Swaps this object's renderer texture between its day and its night texture.
 */
using UnityEngine;

public class Solar_TextureHolder : MonoBehaviour
{
    public Texture dayTexture, nightTexture;

    public void ToggleTexture(bool _night)
    {
        GetComponent<Renderer>().material.mainTexture = _night ? nightTexture : dayTexture;
    }
}
