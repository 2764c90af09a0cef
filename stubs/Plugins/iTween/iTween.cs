// Stand-in for the iTween plug-in (not available here): hashtable-driven tweens run by an iTween
// component added to the target, advanced each frame. Only MoveTo (to a position, or along a
// Catmull-Rom path through given points), PathLength, Pause and Resume are used by the game; when a
// move ends, "oncomplete" is sent by name to "oncompletetarget" (or the moved object) with
// "oncompleteparams".
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
        easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint,
        easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
        easeInCirc, easeOutCirc, easeInOutCirc, linear, spring, easeInBounce, easeOutBounce,
        easeInOutBounce, easeInBack, easeOutBack, easeInOutBack, easeInElastic, easeOutElastic,
        easeInOutElastic
    }

    public enum LoopType { none, loop, pingPong }

    public string type;
    public string method;
    public float time;
    public float delay;
    public EaseType easeType = EaseType.easeOutExpo;
    public LoopType loopType = LoopType.none;
    public bool isPaused;

    Hashtable args;
    bool started;
    bool done;
    bool isLocal;
    float runningTime;
    float delayLeft;
    bool reverse;
    Vector3 from, to;
    Vector3[] path;          // padded control points of a path move, or null
    bool hasLookTarget;
    Vector3 lookTarget;
    Transform lookTransform;

    // ----- the calls the game makes -----

    /// <summary>Moves target to "position" or along "path" (Vector3[] or Transform[]), taking "time"
    /// seconds (or going at "speed" units a second) after "delay", eased by "easetype".</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        if (target == null || args == null) return;
        Hashtable clean = CleanArgs(args);
        // A new move replaces the moves already on the object.
        foreach (iTween other in target.GetComponents<iTween>())
        {
            if (other.type == "move" && !other.done)
            {
                other.done = true;
                // iTween checks only moves that are already running with the same method, and when
                // every argument matches it drops the new move instead; here every unfinished move
                // on the object is removed, even one still waiting out its delay.
                Destroy(other);
            }
        }
        iTween tween = target.AddComponent<iTween>();
        tween.Launch("move", clean.Contains("path") ? "path" : "to", clean);
    }

    /// <summary>Length of the Catmull-Rom curve through the points.</summary>
    public static float PathLength(Vector3[] path)
    {
        if (path == null || path.Length < 2) return 0f;
        Vector3[] pts = PathControlPointGenerator(path);
        Vector3 prev = Interp(pts, 0f);
        int smoothAmount = path.Length * 20;
        float length = 0f;
        for (int i = 1; i <= smoothAmount; i++)
        {
            Vector3 curr = Interp(pts, (float)i / smoothAmount);
            length += Vector3.Distance(prev, curr);
            prev = curr;
        }
        return length;
    }

    /// <summary>Holds the tweens on target (and its children) where they are.</summary>
    public static void Pause(GameObject target, bool includechildren)
    {
        if (target == null) return;
        foreach (iTween item in target.GetComponents<iTween>())
        {
            item.isPaused = true;
            item.enabled = false;
        }
        if (includechildren)
            foreach (Transform child in target.transform) Pause(child.gameObject, true);
    }

    /// <summary>Lets paused tweens on target (and its children) go on.</summary>
    public static void Resume(GameObject target, bool includechildren)
    {
        if (target == null) return;
        foreach (iTween item in target.GetComponents<iTween>())
        {
            item.isPaused = false;
            item.enabled = true;
        }
        if (includechildren)
            foreach (Transform child in target.transform) Resume(child.gameObject, true);
    }

    /// <summary>Editor gizmo of a path: gizmos are not drawn here.</summary>
    public static void DrawPath(Vector3[] path) { }

    /// <summary>Editor gizmo of a path: gizmos are not drawn here.</summary>
    public static void DrawPath(Transform[] path, Color color) { }

    /// <summary>Editor gizmo of a line: gizmos are not drawn here.</summary>
    public static void DrawLine(Transform[] line, Color color) { }

    // ----- the tween itself -----

    static Hashtable CleanArgs(Hashtable args)
    {
        // Keys are matched without regard to case ("easeType" and "easetype" are the same);
        // whole numbers given for times and speeds are floats.
        Hashtable clean = new Hashtable(args.Count);
        foreach (DictionaryEntry item in args)
        {
            object value = item.Value;
            if (value is int) value = (float)(int)value;
            else if (value is double) value = (float)(double)value;
            clean[item.Key.ToString().ToLowerInvariant()] = value;
        }
        return clean;
    }

    void Launch(string type, string method, Hashtable args)
    {
        this.type = type;
        this.method = method;
        this.args = args;
        time = args.Contains("time") ? (float)args["time"] : 1f;
        delay = args.Contains("delay") ? (float)args["delay"] : 0f;
        if (args.Contains("easetype"))
        {
            object e = args["easetype"];
            // An unknown ease or loop name makes Enum.Parse throw here; iTween catches it, logs a
            // warning and keeps the default.
            easeType = e is EaseType ? (EaseType)e : (EaseType)System.Enum.Parse(typeof(EaseType), e.ToString(), true);
        }
        if (args.Contains("looptype"))
        {
            object l = args["looptype"];
            loopType = l is LoopType ? (LoopType)l : (LoopType)System.Enum.Parse(typeof(LoopType), l.ToString(), true);
        }
        isLocal = args.Contains("islocal") && (bool)args["islocal"];
        delayLeft = delay;
        if (delayLeft <= 0f) TweenStart();
    }

    Vector3 Position
    {
        get { return isLocal ? transform.localPosition : transform.position; }
        set { if (isLocal) transform.localPosition = value; else transform.position = value; }
    }

    static Vector3 PointOf(object o, bool local)
    {
        Transform t = o as Transform;
        if (t != null) return local ? t.localPosition : t.position;
        return (Vector3)o;
    }

    void TweenStart()
    {
        started = true;
        runningTime = 0f;
        from = Position;
        if (method == "path")
        {
            object p = args["path"];
            Vector3[] points;
            if (p is Transform[])
            {
                Transform[] ts = (Transform[])p;
                points = new Vector3[ts.Length];
                // Points come from local positions when islocal is set; iTween takes the world
                // positions of the Transforms.
                for (int i = 0; i < ts.Length; i++) points[i] = PointOf(ts[i], isLocal);
            }
            else points = (Vector3[])((Vector3[])p).Clone();

            // The path starts where the object is unless "movetopath" is false.
            bool plotStart = points.Length > 0 && Position != points[0]
                && !(args.Contains("movetopath") && !(bool)args["movetopath"]);
            if (plotStart)
            {
                Vector3[] withStart = new Vector3[points.Length + 1];
                withStart[0] = Position;
                points.CopyTo(withStart, 1);
                points = withStart;
            }
            if (points.Length < 2)
            {
                path = null;
                to = points.Length == 1 ? points[0] : from;
            }
            else
            {
                path = PathControlPointGenerator(points);
                to = points[points.Length - 1];
            }
            if (args.Contains("speed")) time = PathLength(points) / (float)args["speed"];
        }
        else
        {
            // A Transform given as position is read here only when the move starts, and as a local
            // position when islocal is set; iTween reads its world position as soon as MoveTo is
            // called.
            to = args.Contains("position") ? PointOf(args["position"], isLocal) : from;
            // Here x, y and z override single axes of position; iTween uses them only when no
            // position is given.
            if (args.Contains("x")) to.x = (float)args["x"];
            if (args.Contains("y")) to.y = (float)args["y"];
            if (args.Contains("z")) to.z = (float)args["z"];
            if (args.Contains("speed")) time = Vector3.Distance(from, to) / (float)args["speed"];
        }
        if (args.Contains("looktarget"))
        {
            hasLookTarget = true;
            object lt = args["looktarget"];
            lookTransform = lt as Transform;
            if (lookTransform == null) lookTarget = (Vector3)lt;
        }
        if (float.IsNaN(time) || float.IsInfinity(time) || time < 0f) time = 0f;
        SendCallback("onstart");
    }

    void Update()
    {
        if (done || isPaused) return;
        if (!started)
        {
            delayLeft -= Time.deltaTime;
            if (delayLeft > 0f) return;
            TweenStart();
        }
        // The ignoretimescale argument is not read, so both the delay and the run follow
        // Time.deltaTime; iTween counts real time when that argument is true.
        runningTime += Time.deltaTime;
        float percentage = time > 0f ? runningTime / time : 1f;
        if (percentage >= 1f)
        {
            Apply(reverse ? 0f : 1f);
            // iTween sends onupdate on the final frame only for value tweens, so a move there gets
            // no onupdate when it ends.
            SendCallback("onupdate");
            TweenComplete();
            return;
        }
        Apply(reverse ? 1f - percentage : percentage);
        SendCallback("onupdate");
    }

    void Apply(float percentage)
    {
        float eased = Ease(easeType, 0f, 1f, percentage);
        // Position is set directly, even on an object with a Rigidbody, which iTween moves through
        // Rigidbody.MovePosition instead.
        if (path != null) Position = Interp(path, Mathf.Clamp01(eased));
        else Position = new Vector3(from.x + (to.x - from.x) * eased, from.y + (to.y - from.y) * eased, from.z + (to.z - from.z) * eased);
        if (hasLookTarget) transform.LookAt(lookTransform != null ? lookTransform.position : lookTarget);
    }

    void TweenComplete()
    {
        if (loopType == LoopType.loop)
        {
            runningTime = 0f;
            Position = from;
        }
        else if (loopType == LoopType.pingPong)
        {
            runningTime = 0f;
            reverse = !reverse;
        }
        else
        {
            done = true;
            Destroy(this);
        }
        SendCallback("oncomplete");
    }

    void SendCallback(string key)
    {
        if (!args.Contains(key)) return;
        object callback = args[key];
        string name = callback as string;
        if (string.IsNullOrEmpty(name)) return;
        GameObject target = args.Contains(key + "target") ? args[key + "target"] as GameObject : null;
        if (target == null) target = gameObject;
        object param = args.Contains(key + "params") ? args[key + "params"] : null;
        if (param != null) target.SendMessage(name, param, SendMessageOptions.DontRequireReceiver);
        else target.SendMessage(name, SendMessageOptions.DontRequireReceiver);
    }

    // ----- path maths (Catmull-Rom through the points, with a mirrored point added at each end) -----

    static Vector3[] PathControlPointGenerator(Vector3[] path)
    {
        Vector3[] pts = new Vector3[path.Length + 2];
        System.Array.Copy(path, 0, pts, 1, path.Length);
        pts[0] = pts[1] + (pts[1] - pts[2]);
        int last = pts.Length - 1;
        pts[last] = pts[last - 1] + (pts[last - 1] - pts[last - 2]);
        if (pts[1] == pts[last - 1])
        {
            // A closed path continues smoothly through its start.
            Vector3[] loop = new Vector3[pts.Length];
            System.Array.Copy(pts, loop, pts.Length);
            loop[0] = loop[last - 2];
            loop[last] = loop[2];
            pts = loop;
        }
        return pts;
    }

    static Vector3 Interp(Vector3[] pts, float t)
    {
        int numSections = pts.Length - 3;
        int currPt = Mathf.Min(Mathf.FloorToInt(t * numSections), numSections - 1);
        float u = t * numSections - currPt;
        Vector3 a = pts[currPt];
        Vector3 b = pts[currPt + 1];
        Vector3 c = pts[currPt + 2];
        Vector3 d = pts[currPt + 3];
        return .5f * ((-a + 3f * b - 3f * c + d) * (u * u * u)
            + (2f * a - 5f * b + 4f * c - d) * (u * u)
            + (-a + c) * u
            + 2f * b);
    }

    // ----- easing (value from start to end at v, 0..1) -----

    static float Ease(EaseType type, float start, float end, float v)
    {
        float d = end - start;
        switch (type)
        {
            case EaseType.linear: return start + d * v;
            case EaseType.easeInQuad: return d * v * v + start;
            case EaseType.easeOutQuad: return -d * v * (v - 2) + start;
            case EaseType.easeInOutQuad: v *= 2; if (v < 1) return d / 2 * v * v + start; v--; return -d / 2 * (v * (v - 2) - 1) + start;
            case EaseType.easeInCubic: return d * v * v * v + start;
            case EaseType.easeOutCubic: v--; return d * (v * v * v + 1) + start;
            case EaseType.easeInOutCubic: v *= 2; if (v < 1) return d / 2 * v * v * v + start; v -= 2; return d / 2 * (v * v * v + 2) + start;
            case EaseType.easeInQuart: return d * v * v * v * v + start;
            case EaseType.easeOutQuart: v--; return -d * (v * v * v * v - 1) + start;
            case EaseType.easeInOutQuart: v *= 2; if (v < 1) return d / 2 * v * v * v * v + start; v -= 2; return -d / 2 * (v * v * v * v - 2) + start;
            case EaseType.easeInQuint: return d * v * v * v * v * v + start;
            case EaseType.easeOutQuint: v--; return d * (v * v * v * v * v + 1) + start;
            case EaseType.easeInOutQuint: v *= 2; if (v < 1) return d / 2 * v * v * v * v * v + start; v -= 2; return d / 2 * (v * v * v * v * v + 2) + start;
            case EaseType.easeInSine: return -d * Mathf.Cos(v * (Mathf.PI / 2)) + d + start;
            case EaseType.easeOutSine: return d * Mathf.Sin(v * (Mathf.PI / 2)) + start;
            case EaseType.easeInOutSine: return -d / 2 * (Mathf.Cos(Mathf.PI * v) - 1) + start;
            case EaseType.easeInExpo: return d * Mathf.Pow(2, 10 * (v - 1)) + start;
            case EaseType.easeOutExpo: return d * (-Mathf.Pow(2, -10 * v) + 1) + start;
            case EaseType.easeInOutExpo: v *= 2; if (v < 1) return d / 2 * Mathf.Pow(2, 10 * (v - 1)) + start; v--; return d / 2 * (-Mathf.Pow(2, -10 * v) + 2) + start;
            case EaseType.easeInCirc: return -d * (Mathf.Sqrt(1 - v * v) - 1) + start;
            case EaseType.easeOutCirc: v--; return d * Mathf.Sqrt(1 - v * v) + start;
            case EaseType.easeInOutCirc: v *= 2; if (v < 1) return -d / 2 * (Mathf.Sqrt(1 - v * v) - 1) + start; v -= 2; return d / 2 * (Mathf.Sqrt(1 - v * v) + 1) + start;
            case EaseType.spring:
                v = Mathf.Clamp01(v);
                v = (Mathf.Sin(v * Mathf.PI * (0.2f + 2.5f * v * v * v)) * Mathf.Pow(1f - v, 2.2f) + v) * (1f + (1.2f * (1f - v)));
                return start + d * v;
            case EaseType.easeInBounce: return d - Ease(EaseType.easeOutBounce, 0, d, 1f - v) + start;
            case EaseType.easeOutBounce:
                if (v < 1 / 2.75f) return d * (7.5625f * v * v) + start;
                if (v < 2 / 2.75f) { v -= 1.5f / 2.75f; return d * (7.5625f * v * v + .75f) + start; }
                if (v < 2.5 / 2.75) { v -= 2.25f / 2.75f; return d * (7.5625f * v * v + .9375f) + start; }
                v -= 2.625f / 2.75f; return d * (7.5625f * v * v + .984375f) + start;
            case EaseType.easeInOutBounce:
                if (v < 0.5f) return Ease(EaseType.easeInBounce, 0, d, v * 2) * 0.5f + start;
                return Ease(EaseType.easeOutBounce, 0, d, v * 2 - 1) * 0.5f + d * 0.5f + start;
            case EaseType.easeInBack: { float s = 1.70158f; return d * v * v * ((s + 1) * v - s) + start; }
            case EaseType.easeOutBack: { float s = 1.70158f; v -= 1; return d * (v * v * ((s + 1) * v + s) + 1) + start; }
            case EaseType.easeInOutBack:
                {
                    float s = 1.70158f * 1.525f;
                    v *= 2;
                    if (v < 1) return d / 2 * (v * v * ((s + 1) * v - s)) + start;
                    v -= 2;
                    return d / 2 * (v * v * ((s + 1) * v + s) + 2) + start;
                }
            case EaseType.easeInElastic:
            case EaseType.easeOutElastic:
            case EaseType.easeInOutElastic:
                return Elastic(type, start, d, v);
        }
        return start + d * v;
    }

    static float Elastic(EaseType type, float start, float d, float v)
    {
        if (v <= 0f) return start;
        if (v >= 1f) return start + d;
        float p = type == EaseType.easeInOutElastic ? 0.45f : 0.3f;
        float s = p / 4f;
        if (type == EaseType.easeInElastic)
        {
            v -= 1f;
            return -(d * Mathf.Pow(2, 10 * v) * Mathf.Sin((v - s) * (2 * Mathf.PI) / p)) + start;
        }
        if (type == EaseType.easeOutElastic)
            return d * Mathf.Pow(2, -10 * v) * Mathf.Sin((v - s) * (2 * Mathf.PI) / p) + d + start;
        v = v * 2f - 1f;
        if (v < 0f) return -0.5f * (d * Mathf.Pow(2, 10 * v) * Mathf.Sin((v - s) * (2 * Mathf.PI) / p)) + start;
        return d * Mathf.Pow(2, -10 * v) * Mathf.Sin((v - s) * (2 * Mathf.PI) / p) * 0.5f + d + start;
    }
}
