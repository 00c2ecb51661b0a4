// Stand-in for NGUI 3 (Tasharen's UI kit, not available here): widgets keep their text, colour,
// sprite and texture; buttons, toggles, sliders and inputs fire their EventDelegates as NGUI does.
// Nothing is drawn: the console player prints the active widgets.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    [Serializable]
    public class Parameter
    {
        public UnityEngine.Object obj;
        public string field;
        public object value;
        public Parameter() { }
        public Parameter(UnityEngine.Object obj, string field) { this.obj = obj; this.field = field; }
        public object Value
        {
            get
            {
                if (value != null) return value;
                if (obj == null || string.IsNullOrEmpty(this.field)) return obj;
                var f = obj.GetType().GetField(this.field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                return f != null ? f.GetValue(obj) : obj.GetType().GetProperty(this.field).GetValue(obj);
            }
        }
    }

    public MonoBehaviour target;
    public string methodName;
    public Parameter[] parameters = new Parameter[0];
    Action callback;

    public EventDelegate() { }
    public EventDelegate(Action call) { callback = call; }
    public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

    public bool Execute()
    {
        if (callback != null) { callback(); return true; }
        if (target == null) return false;
        var m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == parameters.Length);
        if (m == null) { Debug.LogError("EventDelegate: no method " + methodName + " on " + target.GetType().Name); return false; }
        m.Invoke(target, parameters.Select(p => p.Value).ToArray());
        return true;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (var d in list.ToList()) d.Execute();
    }
    public static EventDelegate Add(List<EventDelegate> list, Action callback) { var d = new EventDelegate(callback); list.Add(d); return d; }
    public static void Add(List<EventDelegate> list, EventDelegate d) { list.Add(d); }
    public static void Set(List<EventDelegate> list, Action callback) { list.Clear(); Add(list, callback); }
}

public class UIRect : MonoBehaviour
{
    public float alpha = 1f;
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
    public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

    public Color color = Color.white;
    public int depth;
    public int width = 100, height = 100;
    public Pivot pivot = Pivot.Center;
    public AspectRatioSource keepAspectRatio;
    /// <summary>
    /// These three do nothing here; in NGUI they flag the widget for a geometry rebuild, fit its
    /// box collider to its size and snap its size to whole pixels.
    /// </summary>
    public void MarkAsChanged() { }
    public void ResizeCollider() { }
    public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
    string mText = "";
    public Vector2 effectDistance = new Vector2(1, 1);
    public Vector3 relativeSize { get { return new Vector3(text.Length, 1, 1); } }
    public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UIBasicSprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
    Type mType = Type.Simple;
    public virtual Type type { get { return mType; } set { mType = value; } }
    public float fillAmount = 1f;
}

public class UISprite : UIBasicSprite
{
    public string spriteName = "";
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
    public Material material;
    public Rect uvRect = new Rect(0, 0, 1, 1);
}

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping { None, TextureMask, SoftClip, ConstrainButDontClip }
}

public class UIPanel : UIRect
{
    public int depth;
    public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
    public Vector4 clipRange;
    public Vector4 baseClipRegion;
    /// <summary>
    /// Empty here; NGUI's panel rebuilds its draw calls on Refresh.
    /// </summary>
    public void Refresh() { }
}

public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;
    /// <summary>
    /// Always the manual height here; NGUI derives it from the root's scaling style and the screen
    /// height.
    /// </summary>
    public int activeHeight { get { return manualHeight; } }
}

public class UIButton : MonoBehaviour
{
    public static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();
    bool buttonEnabled = true;
    public bool isEnabled { get { return buttonEnabled && enabled; } set { buttonEnabled = value; } }
    protected virtual void OnClick()
    {
        if (!isEnabled) return;
        current = this;
        EventDelegate.Execute(onClick);
        current = null;
    }
}

public class UIToggle : MonoBehaviour
{
    public static UIToggle current;
    public int group;
    public bool startsActive;
    public bool optionCanBeNone;
    public UIWidget activeSprite;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    bool mValue;
    bool started;

    public bool value { get { return started ? mValue : startsActive; } set { Set(value); } }
    public bool isChecked { get { return value; } set { this.value = value; } }

    void Start()
    {
        started = true;
        mValue = !startsActive;
        Set(startsActive);
    }

    public void Set(bool state)
    {
        if (!started) { startsActive = state; return; }
        if (!state && group != 0 && !optionCanBeNone && mValue && !Switching) return;
        if (mValue == state) return;
        if (state && group != 0)
            foreach (var other in FindObjectsOfType<UIToggle>().Where(t => t != this && t.group == group && t.mValue))
            {
                Switching = true;
                other.Set(false);
                Switching = false;
            }
        mValue = state;
        if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
        var previous = current;
        current = this;
        EventDelegate.Execute(onChange);
        current = previous;
    }
    static bool Switching;

    void OnClick() { if (enabled) value = !value; }
}

public class UIProgressBar : MonoBehaviour
{
    public static UIProgressBar current;
    public int numberOfSteps;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    float mValue = 1f;

    public float value
    {
        get
        {
            if (numberOfSteps > 1) return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
            return mValue;
        }
        set
        {
            float before = this.value;
            mValue = Mathf.Clamp01(value);
            if (before != this.value)
            {
                var previous = current;
                current = this;
                EventDelegate.Execute(onChange);
                current = previous;
            }
        }
    }
    public float sliderValue { get { return value; } set { this.value = value; } }
}

public class UISlider : UIProgressBar { }

public class UIInput : MonoBehaviour
{
    public static UIInput current;
    public UILabel label;
    public string defaultText = "";
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    string mValue = "";

    public string value
    {
        get { return mValue; }
        set
        {
            if (mValue == value) return;
            mValue = value ?? "";
            if (label != null) label.text = mValue.Length > 0 ? mValue : defaultText;
            var previous = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = previous;
        }
    }
    public string text { get { return value; } set { this.value = value; } }
    public void UpdateLabel() { if (label != null) label.text = mValue.Length > 0 ? mValue : defaultText; }

    public void Submit()
    {
        var previous = current;
        current = this;
        EventDelegate.Execute(onSubmit);
        current = previous;
    }
}

public class UIPopupList : MonoBehaviour
{
    public static UIPopupList current;
    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    string mSelection;
    public string value
    {
        get { return mSelection; }
        set
        {
            if (mSelection == value) return;
            mSelection = value;
            var previous = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = previous;
        }
    }
    public string selection { get { return value; } set { this.value = value; } }
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    /// <summary>
    /// Setting this does nothing here; NGUI's grid repositions its children on its next update and
    /// then clears the flag.
    /// </summary>
    public bool repositionNow;
}

public class UIScrollView : MonoBehaviour
{
    /// <summary>
    /// Empty here; NGUI moves the scroll view back to its start position.
    /// </summary>
    public void ResetPosition() { }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}

public class UICamera : MonoBehaviour
{
    public static Camera mainCamera { get { var c = Cameras().FirstOrDefault(); return c != null ? c.GetComponent<Camera>() : null; } }
    public static GameObject hoveredObject;
    static GameObject pressed;

    /// The live event cameras, the deepest first: the order in which they are asked for the touched collider.
    static IEnumerable<UICamera> Cameras() { return FindObjectsOfType<UICamera>().OrderByDescending(u => u.GetComponent<Camera>().depth); }

    /// A touch that goes up on the collider it went down on clicks that object; the first camera whose ray meets a collider takes the touch.
    void Update()
    {
        bool down = Input.GetMouseButtonDown(0);
        if (!down && !Input.GetMouseButtonUp(0)) return;
        var cameras = Cameras().ToList();
        if (cameras[0] != this) return;
        GameObject touched = null;
        foreach (var cam in cameras.Select(u => u.GetComponent<Camera>()).Where(c => c.enabled))
        {
            RaycastHit hit;
            if (Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, cam.farClipPlane - cam.nearClipPlane)) { touched = hit.collider.gameObject; break; }
        }
        if (down) pressed = touched;
        else if (touched != null && touched == pressed)
        {
            hoveredObject = touched;
            // Only OnClick is sent here, and only for the left mouse button; NGUI's UICamera also
            // sends OnPress, OnHover, OnDrag and other events.
            touched.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }
    }
}

public static class NGUITools
{
    public static float soundVolume = 1f;
    public static AudioSource PlaySound(AudioClip clip) { return PlaySound(clip, 1f, 1f); }
    public static AudioSource PlaySound(AudioClip clip, float volume) { return PlaySound(clip, volume, 1f); }
    public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
    {
        // Unlike NGUI, which plays the clip through an AudioSource and returns that source, this
        // stub only logs the clip's name and always returns null, so callers get no source to
        // adjust or stop.
        if (clip != null && soundVolume * volume > 0.01f) Debug.Log("[sound] " + clip.name);
        return null;
    }
    public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }
}

public static class RealTime
{
    public static float time { get { return Time.realtimeSinceStartup; } }
    public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
