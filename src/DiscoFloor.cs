/*
 * Paints a small texture with random palette colours on a timer and assigns it to a UITexture
 * and/or a renderer's shared material. The texture is created on enable and destroyed along with
 * the component. Update counts time only during play. It repaints whenever the interval elapses or
 * updateColor is set by hand, which also works in edit mode. It tries to keep each pixel different
 * from its left neighbour and from the pixel below it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[ExecuteInEditMode]

//This generates a channging pixel texture on the floor by
//grabbing the UITexture or Renderer's material that has this code
//attached, then picks random colors to fill the texture with every
//timeBetweenUpdates (if the game is playing). It also will resize the
//texture as necessary.
public class DiscoFloor : MonoBehaviour
{
    public int dimX = 16;
    public int dimY = 16;
    public float timeBetweenUpdates = 1.0f;
    /// <summary>
    /// Keeps the remainder after each interval so the timing does not drift. For example, with a
    /// 1.0 s interval, reaching 1.2 triggers a repaint and leaves 0.2.
    /// </summary>
    private float timeElapsed = 0.0f;
    public Color[] possColors;

    public UITexture colorLayer;
    public Renderer colorLayerRend;

    public bool updateColor = false;

    Texture2D floor;

    void OnEnable()
    {
        if (floor == null)
        {
            floor = new Texture2D(dimX, dimY);
        }

        // Point filtering keeps each pixel a hard-edged square when stretched across the floor.
        floor.filterMode = FilterMode.Point;
    }

    void OnDestroy()
    {
        DestroyImmediate(floor);
    }

    void Update()
    {
        if (Application.isPlaying)
        {
            timeElapsed += Time.deltaTime;
            if (timeElapsed > timeBetweenUpdates)
            {
                timeElapsed -= timeBetweenUpdates;
                updateColor = true;
            }
        }
        if (updateColor)
        {
            // Applies any change to dimX or dimY before repainting.
            if (dimX != floor.width || dimY != floor.height)
            {
                floor.Resize(dimX, dimY);
            }

            if (colorLayer != null)
            {
                colorLayer.mainTexture = floor;
            }
            if (colorLayerRend != null)
            {
                colorLayerRend.sharedMaterial.mainTexture = floor;
            }
            // GetPixels runs row by row from the bottom, so colors[i - 1] is the left neighbour
            // and colors[i - dimX] is the pixel below. Both have already been repainted in this
            // pass.
            Color[] colors = floor.GetPixels();
            List<Color> neighbors = new List<Color>();

            for (int i = 0; i < colors.Length; i++)
            {
                neighbors.Clear();
                // The first column has no left neighbour and the bottom row has no neighbour
                // below. For example, with dimX 16, index 16 is checked only against index 0.
                if ((i % dimX) != 0)
                {
                    neighbors.Add(colors[i - 1]);
                }
                if (i > (dimX - 1))
                {
                    neighbors.Add(colors[i - dimX]);
                }

                // Re-rolls while the colour matches a neighbour, but stops once every palette
                // colour is taken by a neighbour. This means one- or two-colour palettes still
                // finish.
                do
                {
                    colors[i] = possColors[UnityEngine.Random.Range(0, possColors.Length)];
                }
                while (neighbors.Contains(colors[i]) && possColors.Any(c => !neighbors.Contains(c)));

            }
            floor.SetPixels(colors);
            // Apply uploads the changed pixels so the new colours appear on screen.
            floor.Apply();
            updateColor = false;
        }
    }
}
