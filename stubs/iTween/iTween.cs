// Small working replacement for the iTween tweening add-on: only what the game calls, linear,
// over the stand-in's simulated time. Each running tween is an iTween component on its target.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear }
    public enum LoopType { none, loop }

    enum Kind { Move, Scale, Color, Rotate }

    Kind kind;
    string tweenName;
    float time, elapsed;
    bool loop, stopped;
    Vector3 from, to;
    Color fromColor, toColor;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    /// <summary>Moves to "position" (world) over "time".</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        var position = target.transform.position;
        Launch(target, args, Kind.Move, position, (Vector3)args["position"]);
    }

    /// <summary>Jumps to "scale" and returns to the current scale over "time".</summary>
    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        var current = target.transform.localScale;
        target.transform.localScale = (Vector3)args["scale"];
        Launch(target, args, Kind.Scale, (Vector3)args["scale"], current);
    }

    /// <summary>Jumps to "color" and returns to the current colour over "time".</summary>
    public static void ColorFrom(GameObject target, Hashtable args)
    {
        var tween = Launch(target, args, Kind.Color, Vector3.zero, Vector3.zero);
        tween.fromColor = (Color)args["color"];
        tween.toColor = GetColor(target);
        SetColor(target, tween.fromColor);
    }

    /// <summary>Turns by "amount" whole turns (per axis) over "time".</summary>
    public static void RotateBy(GameObject target, Hashtable args)
    {
        var start = target.transform.rotation.eulerAngles;
        Launch(target, args, Kind.Rotate, start, start + (Vector3)args["amount"] * 360);
    }

    /// <summary>Turns by "amount" degrees over "time".</summary>
    public static void RotateAdd(GameObject target, Hashtable args)
    {
        var start = target.transform.rotation.eulerAngles;
        Launch(target, args, Kind.Rotate, start, start + (Vector3)args["amount"]);
    }

    /// <summary>Stops the target's tweens of that name where they are.</summary>
    public static void StopByName(GameObject target, string name)
    {
        foreach (var tween in target.GetComponents<iTween>())
            if (tween.tweenName == name) tween.Stop();
    }

    static iTween Launch(GameObject target, Hashtable args, Kind kind, Vector3 from, Vector3 to)
    {
        var tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.from = from;
        tween.to = to;
        tween.time = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
        tween.tweenName = args["name"] as string;
        tween.loop = args["looptype"] is LoopType l && l == LoopType.loop;
        return tween;
    }

    void Stop()
    {
        stopped = true;
        Destroy(this);
    }

    void Update()
    {
        if (stopped) return;
        elapsed += Time.deltaTime;
        float t = time <= 0 ? 1 : Mathf.Clamp01(elapsed / time);
        var value = Vector3.Lerp(from, to, t);
        switch (kind)
        {
            case Kind.Move: transform.position = value; break;
            case Kind.Scale: transform.localScale = value; break;
            case Kind.Rotate: transform.rotation = Quaternion.Euler(value.x, value.y, value.z); break;
            case Kind.Color: SetColor(gameObject, Color.Lerp(fromColor, toColor, t)); break;
        }
        if (t < 1) return;
        if (loop) elapsed = 0;
        else Stop();
    }

    static Color GetColor(GameObject target)
    {
        var sprite = target.GetComponent<SpriteRenderer>();
        if (sprite != null) return sprite.color;
        var renderer = target.GetComponent<Renderer>();
        return renderer != null && renderer.material != null ? renderer.material.color : Color.white;
    }

    static void SetColor(GameObject target, Color color)
    {
        var sprite = target.GetComponent<SpriteRenderer>();
        if (sprite != null) sprite.color = color;
        else
        {
            var renderer = target.GetComponent<Renderer>();
            if (renderer != null && renderer.material != null) renderer.material.color = color;
        }
    }
}
