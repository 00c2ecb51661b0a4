/*
 * A colour swatch button for the dress-up doll. Clicking it applies the sprite's colour to the
 * hair, primary dress, secondary dress or skin on DressupHandler.Instance, then highlights the
 * swatch. A static list holds the highlighted button for each colour type, so selecting one swatch
 * clears the earlier highlight of the same type. On Start and on later enables, each button
 * compares its colour with the doll's current colour to restore its highlight.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColorButtonPicker : MonoBehaviour
{
    public enum ColorType
    {
        Hair, DressPrimary, DressSecondary, Skin,
    }

    public DressupHandler doll;
    public ColorType mColorType;

    public UISprite mHighlightBox;

    UISprite mColorSprite;
    /// <summary>
    /// Effectively read-only: the setter discards any value, and the colour always comes from the
    /// UISprite cached in Awake.
    /// </summary>
    public Color myColor
    {
        get { return mColorSprite.color; }
        set { }
    }


    /// <summary>
    /// Shared by all instances, it lazily fills in SetHighlight and keeps at most one button per
    /// ColorType.
    /// </summary>
    public static List<ColorButtonPicker> selectedButtons;
    void Awake()
    {
        mColorSprite = GetComponent<UISprite>();
    }
    void Start()
    {
        doll = DressupHandler.Instance;

        if (mHighlightBox == null)
        {
            mHighlightBox = transform.Find("Sprite (border)").GetComponent<UISprite>();
        }

        CheckColors();
    }

    /// <summary>
    /// doll stays null until Start runs. The first enable therefore skips this check, and Start
    /// does it instead.
    /// </summary>
    void OnEnable()
    {
        if (doll)
        {
            CheckColors();
        }
    }

    /// <summary>
    /// Only highlights on an exact colour match and never clears a highlight; clearing happens only
    /// in SetHighlight.
    /// </summary>
    void CheckColors()
    {
        switch (mColorType)
        {
            case ColorType.Hair:
                if (myColor == doll.activeHairColor)
                {
                    SetHighlight();
                }
                break;
            case ColorType.DressPrimary:
                if (myColor == doll.activeDressColor)
                {
                    SetHighlight();
                }
                break;
            case ColorType.DressSecondary:
                if (myColor == doll.activeDress2Color)
                {
                    SetHighlight();
                }
                break;
            case ColorType.Skin:
                if (myColor == doll.activeSkinTone)
                {
                    SetHighlight();
                }
                break;
        }
    }

    void OnClick()
    {
        switch (mColorType)
        {
            case ColorType.Hair:
                doll.SetHairColor(myColor);
                break;
            case ColorType.DressPrimary:
                doll.SetDressColor(myColor);
                break;
            case ColorType.DressSecondary:
                doll.SetDress2Color(myColor);
                break;
            case ColorType.Skin:
                doll.SetSkinTone(myColor);
                break;
        }
        SetHighlight();
    }

    void SetHighlight()
    {
        if (selectedButtons == null)
        {
            selectedButtons = new List<ColorButtonPicker>();
        }
        // Walks backwards so RemoveAt does not shift entries that have not been checked yet.
        for (int i = selectedButtons.Count - 1; i >= 0; i--)
        {
            if (selectedButtons[i].mColorType == mColorType)
            {
                // Returns the previous selection's border to the near-white unselected tint.
                selectedButtons[i].mHighlightBox.color = new Color(1, 1, 1, 0.85f);
                selectedButtons.RemoveAt(i);
            }
        }

        // A yellow tint marks the current selection for this colour type.
        mHighlightBox.color = new Color(1, 1f, 0, 0.85f);
        selectedButtons.Add(this);
    }
}
