// Stand-in for iTween (Bob Berkebile's tween library, not available here): MoveTo, ScaleTo and
// ValueTo move their value linearly over "time" (default 1 s) in frames and call back by name.
using System.Collections;
using UnityEngine;

/// <summary>
/// Each MoveTo, ScaleTo or ValueTo adds an iTween component whose Update lerps from the start to
/// the target over "time" seconds, then destroys itself and sends the oncomplete message.
/// </summary>
public class iTween : MonoBehaviour
{
    Hashtable args;
    string kind;
    float elapsed, duration;
    Vector3 fromVector, toVector;
    float fromValue, toValue;
    bool local;

    public static Hashtable Hash(params object[] pairs)
    {
        var h = new Hashtable();
        for (int i = 0; i + 1 < pairs.Length; i += 2) h[pairs[i]] = pairs[i + 1];
        return h;
    }

    static float Float(object o) { return System.Convert.ToSingle(o); }

    static void Launch(GameObject target, Hashtable args, string kind)
    {
        var t = target.AddComponent<iTween>();
        t.args = args;
        t.kind = kind;
        t.duration = args.ContainsKey("time") ? Float(args["time"]) : 1f;
        t.local = args.ContainsKey("islocal") && (bool)args["islocal"] || args.ContainsKey("local") && (bool)args["local"];
        var tr = target.transform;
        if (kind == "value")
        {
            t.fromValue = Float(args["from"]);
            t.toValue = Float(args["to"]);
            return;
        }
        t.fromVector = kind == "scale" ? tr.localScale : t.local ? tr.localPosition : tr.position;
        t.toVector = t.fromVector;
        var key = kind == "scale" ? "scale" : "position";
        if (args.ContainsKey(key)) t.toVector = args[key] is Transform ? (kind == "scale" ? ((Transform)args[key]).localScale : ((Transform)args[key]).position) : (Vector3)args[key];
        if (args.ContainsKey("x")) t.toVector.x = Float(args["x"]);
        if (args.ContainsKey("y")) t.toVector.y = Float(args["y"]);
        if (args.ContainsKey("z")) t.toVector.z = Float(args["z"]);
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move"); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale"); }
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value"); }
    public static void Stop(GameObject target) { foreach (var t in target.GetComponents<iTween>()) Destroy(t); }
    public static void Stop(GameObject target, bool includeChildren)
    {
        foreach (var t in includeChildren ? target.GetComponentsInChildren<iTween>(true) : target.GetComponents<iTween>()) Destroy(t);
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        // Progress is linear and "easetype" and "delay" are ignored, unlike iTween, which eases by
        // default.
        float p = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
        if (kind == "value")
        {
            var target = args.ContainsKey("onupdatetarget") ? (GameObject)args["onupdatetarget"] : gameObject;
            if (args.ContainsKey("onupdate")) target.SendMessage((string)args["onupdate"], Mathf.Lerp(fromValue, toValue, p), SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            var v = Vector3.Lerp(fromVector, toVector, p);
            if (kind == "scale") transform.localScale = v;
            else if (local) transform.localPosition = v;
            else transform.position = v;
        }
        if (p < 1) return;
        Destroy(this);
        if (args.ContainsKey("oncomplete"))
        {
            var target = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
            target.SendMessage((string)args["oncomplete"], args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
        }
    }
}
