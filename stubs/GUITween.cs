// Replacement for the outside tween library that the scripts call: a small working tween that
// moves, scales and turns a transform over "time" seconds, frame by frame. The stand-in engine has
// no world space, so every tween works on the local values ("islocal" is taken as given).
using System;
using System.Collections;
using UnityEngine;

public static class GUITween
{
    public enum EaseType { linear, spring, easeInBack }
    public enum LoopType { none, pingPong }

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Vector3 now = target.transform.localPosition;
        Run(target, args, GUITweenRunner.Kind.Position, now, Goal(now, args));
    }

    /// <summary>Starts at the given position and ends at the current one.</summary>
    public static void MoveFrom(GameObject target, Hashtable args)
    {
        Vector3 now = target.transform.localPosition;
        Run(target, args, GUITweenRunner.Kind.Position, Goal(now, args), now);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Vector3 now = target.transform.localScale;
        Run(target, args, GUITweenRunner.Kind.Scale, now, Goal(now, args));
    }

    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        Vector3 now = target.transform.localScale;
        Run(target, args, GUITweenRunner.Kind.Scale, Goal(now, args), now);
    }

    /// <summary>Each unit of x, y or z is one whole turn.</summary>
    public static void RotateBy(GameObject target, Hashtable args)
    {
        Vector3 now = target.transform.localEulerAngles;
        Vector3 turns = Goal(Vector3.zero, args);
        Run(target, args, GUITweenRunner.Kind.Rotation, now, now + turns * 360f);
    }

    static Vector3 Goal(Vector3 now, Hashtable args)
    {
        if (args.ContainsKey("position")) return (Vector3)args["position"];
        return new Vector3(Number(args, "x", now.x), Number(args, "y", now.y), Number(args, "z", now.z));
    }

    static float Number(Hashtable args, string key, float fallback)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
    }

    static void Run(GameObject target, Hashtable args, GUITweenRunner.Kind kind, Vector3 from, Vector3 to)
    {
        GUITweenRunner runner = target.AddComponent<GUITweenRunner>();
        runner.kind = kind;
        runner.from = from;
        runner.to = to;
        runner.duration = Number(args, "time", 1f);
        runner.ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
        runner.pingPong = args.ContainsKey("looptype") && (LoopType)args["looptype"] == LoopType.pingPong;
        runner.Apply(0);
    }
}

public class GUITweenRunner : MonoBehaviour
{
    public enum Kind { Position, Scale, Rotation }
    public Kind kind;
    public Vector3 from, to;
    public float duration, elapsed;
    public GUITween.EaseType ease;
    public bool pingPong;

    void Update()
    {
        elapsed += Time.deltaTime;
        float phase = duration <= 0 ? 1 : elapsed / duration;
        if (pingPong)
        {
            phase %= 2;
            Apply(phase <= 1 ? phase : 2 - phase);
        }
        else if (phase >= 1)
        {
            Apply(1);
            Destroy(this);
        }
        else Apply(phase);
    }

    internal void Apply(float t)
    {
        float k = Ease(t);
        Vector3 value = from + (to - from) * k;
        if (kind == Kind.Position) transform.localPosition = value;
        else if (kind == Kind.Scale) transform.localScale = value;
        else transform.localEulerAngles = value;
    }

    float Ease(float t)
    {
        switch (ease)
        {
            case GUITween.EaseType.spring:
                // Overshoots, swings back and settles exactly on the goal at t = 1.
                return t >= 1 ? 1 : (float)(1 - Math.Cos(t * 4.5 * Math.PI) * Math.Exp(-6 * t));
            case GUITween.EaseType.easeInBack:
                const float back = 1.70158f;
                return t * t * ((back + 1) * t - back);
            default:
                return t;
        }
    }
}
