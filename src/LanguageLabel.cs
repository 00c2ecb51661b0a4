/*
 * Fills a UILabel with the translation of its key, and registers itself while enabled so that
 * LanguageAssets.SetLanguage can refresh it.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(UILabel))]
public class LanguageLabel : MonoBehaviour {

    public static List<LanguageLabel> activeLabels;
    UILabel mLabel;
    public string key;

    void Awake()
    {
        mLabel = GetComponent<UILabel>();
    }

    void Start()
    {
        UpdateLabel();
    }

    void OnEnable()
    {
        if (activeLabels == null)
            activeLabels = new List<LanguageLabel>();
        activeLabels.Add(this);
        UpdateLabel();
    }

    void OnDisable()
    {
        activeLabels.Remove(this);
    }

    string ParentPath(Transform t)
    {
        if (t.parent == null)
            return t.name;
        return ParentPath(t.parent) + "/" + t.name;
    }

    public void UpdateLabel()
    {
        string text = LanguageAssets.GetText(key);
        // When no text is found the label keeps its current text, and the warning names its full
        // hierarchy path, such as Root/Menu/Title.
        if (text == string.Empty)
        {
            Debug.LogWarning("No text found for Key '" + key + "': " + ParentPath(transform));
            return;
        }
        mLabel.text = LanguageAssets.GetText(key);
    }
}
