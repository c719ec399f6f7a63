// Small working replacement for iTween: MoveTo, MoveBy and RotateAdd tweens that really move the object over
// time (a component on the moved object, as in iTween), onstart/oncomplete callbacks sent as messages to their
// target, and Stop() for every running tween. Keys are case-insensitive; axes not given stay. Not iTween's code.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Hashtable args;
    bool rotate, relative, started;
    float delay, time = 1f, elapsed;
    Vector3 from, to;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, false, false); }
    public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, false, true); }
    public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, args, true, true); }

    /// <summary>Ends every running tween, without callbacks.</summary>
    public static void Stop()
    {
        foreach (iTween tween in Host.SceneObjects.SelectMany(o => o.GetComponents<iTween>()).ToList()) tween.End();
    }

    static void Launch(GameObject target, Hashtable args, bool rotate, bool relative)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.args = args;
        tween.rotate = rotate;
        tween.relative = relative;
        if (args.ContainsKey("delay")) tween.delay = Convert.ToSingle(args["delay"]);
        if (args.ContainsKey("time")) tween.time = Convert.ToSingle(args["time"]);
    }

    void End()
    {
        enabled = false;
        Destroy(this);
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        if (!started) Begin();
        float p = time <= 0 ? 1 : Mathf.Clamp01((elapsed - delay) / time);
        Vector3 v = from + (to - from) * Ease(p);
        if (rotate) transform.rotation = Quaternion.Euler(v);
        else transform.position = v;
        if (p < 1) return;
        End();
        Callback("oncomplete");
    }

    void Begin()
    {
        started = true;
        // as iTween does, a tween that starts ends the running one of its kind on the same object
        foreach (iTween other in GetComponents<iTween>())
            if (other != this && other.enabled && other.started && other.rotate == rotate) other.End();
        from = rotate ? transform.rotation.eulerAngles : transform.position;
        to = from;
        if (args.ContainsKey("x")) to.x = Convert.ToSingle(args["x"]) + (relative ? from.x : 0);
        if (args.ContainsKey("y")) to.y = Convert.ToSingle(args["y"]) + (relative ? from.y : 0);
        if (args.ContainsKey("z")) to.z = Convert.ToSingle(args["z"]) + (relative ? from.z : 0);
        Callback("onstart");
    }

    float Ease(float p)
    {
        switch ((args["easetype"] as string ?? "").ToLowerInvariant())
        {
            case "linear": return p;
            case "easeinquad": return p * p;
            case "easeoutquad": return -p * (p - 2);
            default: return p >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * p); // iTween's default, easeOutExpo
        }
    }

    void Callback(string key)
    {
        if (!(args[key] is string method)) return;
        GameObject target = args[key + "target"] as GameObject ?? gameObject;
        target.SendMessage(method, args[key + "params"]);
    }
}
