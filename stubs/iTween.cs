// Stand-in for the iTween plug-in: each call adds an iTween component to the target that, after
// "delay" seconds of game time, moves, scales or shakes it over "time" seconds (along a "path" of
// Transforms where given), loops as "looptype" asks (none, pingPong), and at the end of a tween
// that does not loop calls "oncomplete" by name (SendMessage) on "oncompletetarget" (default: the
// target), then removes itself. Argument names are read without regard to case ("easeType" and "easetype" are the same).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInOutSine, easeOutBack, spring }

    public enum LoopType { none, pingPong }

    enum Kind { MoveTo, MoveAdd, MoveFrom, ShakePosition, ScaleFrom, ScaleAdd }

    Kind kind;
    Hashtable args;
    float time = 1f;
    float delay;
    EaseType ease = EaseType.linear;
    LoopType loop = LoopType.none;
    bool isLocal;

    bool started;
    float elapsed;
    int direction = 1;
    List<Vector3> points;   // moves and scales: start .. end
    Vector3 shakeOrigin;
    Vector3 shakeAmount;

    /// <summary>The arguments as name/value pairs: Hash("time", 1f, "x", 2f, ...).</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            h[((string)args[i]).ToLowerInvariant()] = args[i + 1];
        return h;
    }

    /// <summary>Moves to "position" (a Transform), to "x"/"y", or along "path".</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.MoveTo);
    }

    /// <summary>Moves by "amount" or by "x"/"y".</summary>
    public static void MoveAdd(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.MoveAdd);
    }

    /// <summary>Puts the target at once at "position" or "x"/"y" and moves it back to where it was.</summary>
    public static void MoveFrom(GameObject target, Hashtable args)
    {
        iTween t = Launch(target, args, Kind.MoveFrom);
        Vector3 here = t.Position;
        t.Position = t.Destination(here);
        t.points = new List<Vector3> { t.Position, here };
    }

    /// <summary>Shakes the position by up to "amount", fading out, and puts it back.</summary>
    public static void ShakePosition(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.ShakePosition);
    }

    /// <summary>Sets the scale at once to "scale" and grows it back to what it was.</summary>
    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        iTween t = Launch(target, args, Kind.ScaleFrom);
        Vector3 here = target.transform.localScale;
        target.transform.localScale = (Vector3)args["scale"];
        t.points = new List<Vector3> { target.transform.localScale, here };
    }

    /// <summary>Scales by adding "amount" to the scale.</summary>
    public static void ScaleAdd(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.ScaleAdd);
    }

    static iTween Launch(GameObject target, Hashtable args, Kind kind)
    {
        iTween t = target.AddComponent<iTween>();
        t.kind = kind;
        t.args = args;
        if (args.Contains("time"))
            t.time = Convert.ToSingle(args["time"]);
        if (args.Contains("delay"))
            t.delay = Convert.ToSingle(args["delay"]);
        if (args.Contains("easetype"))
            t.ease = (EaseType)args["easetype"];
        if (args.Contains("looptype"))
            t.loop = (LoopType)args["looptype"];
        if (args.Contains("islocal"))
            t.isLocal = (bool)args["islocal"];
        return t;
    }

    Vector3 Position
    {
        get { return isLocal ? transform.localPosition : transform.position; }
        set
        {
            if (isLocal)
                transform.localPosition = value;
            else
                transform.position = value;
        }
    }

    /// <summary>"position", else the given point with "x"/"y" put in.</summary>
    Vector3 Destination(Vector3 from)
    {
        if (args.Contains("position"))
        {
            Transform p = (Transform)args["position"];
            return isLocal ? p.localPosition : p.position;
        }
        return WithXY(from);
    }

    /// <summary>"amount", else a vector of "x"/"y" (0 where not given).</summary>
    Vector3 Amount()
    {
        if (args.Contains("amount"))
            return (Vector3)args["amount"];
        return WithXY(Vector3.zero);
    }

    Vector3 WithXY(Vector3 v)
    {
        if (args.Contains("x")) v.x = Convert.ToSingle(args["x"]);
        if (args.Contains("y")) v.y = Convert.ToSingle(args["y"]);
        return v;
    }

    /// <summary>Reads the starting values once the delay has passed.</summary>
    void Begin()
    {
        started = true;
        switch (kind)
        {
            case Kind.MoveTo:
                points = new List<Vector3> { Position };
                if (args.Contains("path"))
                {
                    foreach (Transform p in (IEnumerable)args["path"])
                        points.Add(p.position);
                }
                else
                    points.Add(Destination(Position));
                break;
            case Kind.MoveAdd:
                points = new List<Vector3> { Position, Position + Amount() };
                break;
            case Kind.ShakePosition:
                shakeOrigin = Position;
                shakeAmount = Amount();
                break;
            case Kind.ScaleAdd:
                points = new List<Vector3> { transform.localScale, transform.localScale + Amount() };
                break;
        }
    }

    void Update()
    {
        if (!started)
        {
            delay -= Time.deltaTime;
            if (delay > 0f)
                return;
            Begin();
        }

        elapsed += Time.deltaTime * direction;
        bool ended = false;
        if (elapsed >= time || elapsed <= 0f)
        {
            if (loop == LoopType.none)
            {
                elapsed = time;
                ended = true;
            }
            else
            {
                elapsed = Mathf.Clamp(elapsed, 0f, time);
                direction = -direction;
            }
        }
        float f = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        Apply(f);

        if (ended)
        {
            Destroy(this);
            if (args.Contains("oncomplete"))
            {
                GameObject receiver = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
                receiver.SendMessage((string)args["oncomplete"]);
            }
        }
    }

    void Apply(float f)
    {
        if (kind == Kind.ShakePosition)
        {
            if (f >= 1f)
            {
                Position = shakeOrigin;
                return;
            }
            float left = 1f - f;
            Position = shakeOrigin + new Vector3(
                UnityEngine.Random.Range(-1f, 1f) * shakeAmount.x * left,
                UnityEngine.Random.Range(-1f, 1f) * shakeAmount.y * left,
                UnityEngine.Random.Range(-1f, 1f) * shakeAmount.z * left);
            return;
        }

        Vector3 v = Along(Eased(f));
        if (kind == Kind.ScaleFrom || kind == Kind.ScaleAdd)
            transform.localScale = v;
        else
            Position = v;
    }

    /// <summary>The point at fraction s of the way; a two-point way follows an overshooting ease past its ends.</summary>
    Vector3 Along(float s)
    {
        if (points.Count == 2)
            return points[0] + (points[1] - points[0]) * s;
        float length = 0f;
        for (int i = 1; i < points.Count; i++)
            length += Vector3.Distance(points[i - 1], points[i]);
        float d = Mathf.Clamp01(s) * length;
        for (int i = 1; i < points.Count; i++)
        {
            float seg = Vector3.Distance(points[i - 1], points[i]);
            if (d <= seg && seg > 0f)
                return points[i - 1] + (points[i] - points[i - 1]) * (d / seg);
            d -= seg;
        }
        return points[points.Count - 1];
    }

    float Eased(float t)
    {
        switch (ease)
        {
            case EaseType.easeInOutSine:
                return 0.5f * (1f - Mathf.Cos(Mathf.PI * t));
            case EaseType.easeOutBack:
                {
                    const float s = 1.70158f;
                    float u = t - 1f;
                    return u * u * ((s + 1f) * u + s) + 1f;
                }
            case EaseType.spring:
                return 1f - Mathf.Cos(2.5f * Mathf.PI * t) * (1f - t) * (1f - t);
            default:
                return t;
        }
    }
}
