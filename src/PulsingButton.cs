using UnityEngine;

# region Description
/// <summary>
/// Pulsing button interactvity - typically attached to a root game object that has a collider. This will scale so it looks like it's 'breating'. Also handles color pulsing (to a third color), letting the designer (acyually, programmer) feed in the color and whether or not this is turned on with a checkbox. 
/// </summary>
#endregion
public class PulsingButton : MonoBehaviour
{

    #region Public pulsing data properties

    public bool pulseColor=false; //public bool member to tell us to pulse color on this object
    public Color pulseColorColor = new Color(1f, 0.5f, 1f); //this public stores the value of the max that the color will read to when pulsing (and so we don't have to recreate this variable at all)

    public bool alwaysPulse = false; //public bool member to tell us to keep pulsing after this object is clicked

    #endregion

    #region Private sprite data properties

    private UIWidget mSprite; //can be either sprite or widget 
    private Vector3 startScale = Vector3.one; //for scaling properties

    #endregion  

    #region Unity callbacks (waking, start, updating and disabling)

    void OnEnable()
    {
        // Captured on enable and restored on disable, so any scale set by others while pulsing is
        // overwritten.
        startScale = transform.localScale;
        mSprite = GetComponentInChildren<UISprite>();
        if (mSprite == null)
            mSprite = GetComponentInChildren<UITexture>();
    }

    /// <summary>
    /// Scale swings 5% either way with a period of pi seconds, e.g. 1 ranges from 0.95 to 1.05.
    /// realtimeSinceStartup keeps it moving when Time.timeScale is 0. Lerp clamps its factor to
    /// 0..1, so the colour stays white for the half of each cycle where the cosine is negative.
    /// </summary>
    void Update()
    {

        if (mSprite && mSprite.color.a == 0) //if we have a mSprite and that mSprite is fully transparent, don't pulse it
            return;

        //pulsing scaling
        transform.localScale = startScale * (1f + 0.05f * Mathf.Cos(2 * Time.realtimeSinceStartup));

        //pulsing color (of the sprite or texture label)
        if (pulseColor && mSprite)
            mSprite.color = Color.Lerp(Color.white, pulseColorColor, Mathf.Cos(2 * Time.realtimeSinceStartup));
        

    }

    void OnClick()
    {
        if (mSprite && mSprite.color.a == 0) //don't make interactive buttons that are hidden (at all)
            return;

        // Disabling runs OnDisable, which restores the scale and the colour.
        if (!alwaysPulse)
            enabled = false;
    }

    void OnDisable()
    {
        transform.localScale = startScale;
        if (pulseColor && mSprite)
            mSprite.color = Color.white; //dispose of changes to this texture (let tweens door their thing after we disable this script
    }

    #endregion
}
