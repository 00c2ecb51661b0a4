/*
 * Holds major and minor version strings and a version label; Update does nothing.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AppVersionController : MonoBehaviour
{
    public string majorVersion = string.Empty;
    public string minorVersion = string.Empty;
    public UILabel label_VersionNumber;

    private void Update()
    {
    }
}
