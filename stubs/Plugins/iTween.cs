// Stand-in for the iTween tweening plug-in: only the calls, Hash keys and ease types the game uses.
// Each call adds one iTween component to the target GameObject; it waits out its delay, runs over
// frames with Time.deltaTime, sends onupdate/oncomplete by name (SendMessage) and then removes
// itself. Hash keys are case-insensitive.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Each call adds an iTween component configured by Launch from lower-cased keys; Update waits out
/// the delay, calls Begin once for start values, then Apply each frame until Finish removes it.
/// </summary>
public class iTween : MonoBehaviour {
    public enum EaseType {
        linear,
        easeInCubic,
        easeOutCirc,
        easeOutCubic,
        easeOutQuad
    }

    private enum Kind {
        MoveTo,
        MoveBy,
        ScaleBy,
        PunchScale,
        ValueTo
    }

    private Kind kind;
    private Hashtable args;
    private float time;
    private float delay;
    private float elapsed;
    private EaseType easeType;
    private bool isLocal;
    private bool started;
    private bool done;

    private bool valueIsFloat;
    private float startFloat;
    private float endFloat;
    private Vector3 startVector;
    private Vector3 endVector;

    /// <summary>
    /// Builds the argument table from name/value pairs; names are lower-cased so any spelling works.
    /// </summary>
    public static Hashtable Hash(params object[] args) {
        var table = new Hashtable();
        // A trailing name with no value is dropped here, while iTween logs an error and returns
        // null for an odd count.
        for (int i = 0; i + 1 < args.Length; i += 2) {
            table[((string)args[i]).ToLowerInvariant()] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) {
        Launch(target, Kind.MoveTo, args);
    }

    public static void MoveBy(GameObject target, Hashtable args) {
        Launch(target, Kind.MoveBy, args);
    }

    public static void ScaleBy(GameObject target, Hashtable args) {
        Launch(target, Kind.ScaleBy, args);
    }

    public static void PunchScale(GameObject target, Hashtable args) {
        Launch(target, Kind.PunchScale, args);
    }

    public static void PunchScale(GameObject target, Vector3 amount, float time) {
        Launch(target, Kind.PunchScale, Hash("amount", amount, "time", time));
    }

    public static void ValueTo(GameObject target, Hashtable args) {
        Launch(target, Kind.ValueTo, args);
    }

    /// <summary>
    /// Stops every tween on the target where it stands; no oncomplete is sent.
    /// </summary>
    public static void Stop(GameObject target) {
        foreach (var tween in target.GetComponents<iTween>()) {
            tween.Finish();
        }
    }

    private static void Launch(GameObject target, Kind kind, Hashtable args) {
        var cleaned = new Hashtable();
        foreach (DictionaryEntry entry in args) {
            cleaned[((string)entry.Key).ToLowerInvariant()] = entry.Value;
        }
        var tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = cleaned;
        tween.time = cleaned.Contains("time") ? Convert.ToSingle(cleaned["time"]) : 1f;
        tween.delay = cleaned.Contains("delay") ? Convert.ToSingle(cleaned["delay"]) : 0f;
        // The ease must be an EaseType value, so a name given as a string fails this cast, though
        // iTween accepts both; the default here is linear, where iTween's is easeOutExpo.
        tween.easeType = cleaned.Contains("easetype") ? (EaseType)cleaned["easetype"] : EaseType.linear;
        tween.isLocal = cleaned.Contains("islocal") && (bool)cleaned["islocal"];
    }

    private void Update() {
        if (done) {
            return;
        }
        elapsed += Time.deltaTime;
        if (elapsed < delay) {
            return;
        }
        if (!started) {
            Begin();
            started = true;
        }
        float t = time > 0f ? Mathf.Clamp01((elapsed - delay) / time) : 1f;
        Apply(t);
        if (t >= 1f) {
            Finish();
            if (args.Contains("oncomplete")) {
                var completeTarget = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
                completeTarget.SendMessage((string)args["oncomplete"], args["oncompleteparams"]);
            }
        }
    }

    /// <summary>
    /// Takes the start values when the delay is over, and the time from the speed if one was given.
    /// </summary>
    private void Begin() {
        float distance = 0f;
        switch (kind) {
            case Kind.MoveTo:
                startVector = isLocal ? transform.localPosition : transform.position;
                endVector = (Vector3)args["position"];
                distance = Vector3.Distance(startVector, endVector);
                break;
            case Kind.MoveBy:
                // No "space" key is read, so the offset is always added in world space, unlike
                // iTween's MoveBy.
                startVector = transform.position;
                endVector = startVector + Amount(0f);
                break;
            case Kind.ScaleBy:
                startVector = transform.localScale;
                var by = Amount(1f);
                endVector = new Vector3(startVector.x * by.x, startVector.y * by.y, startVector.z * by.z);
                break;
            case Kind.PunchScale:
                startVector = transform.localScale;
                endVector = (Vector3)args["amount"];
                break;
            case Kind.ValueTo:
                valueIsFloat = !(args["from"] is Vector3);
                if (valueIsFloat) {
                    startFloat = Convert.ToSingle(args["from"]);
                    endFloat = Convert.ToSingle(args["to"]);
                    distance = Mathf.Abs(endFloat - startFloat);
                } else {
                    startVector = (Vector3)args["from"];
                    endVector = (Vector3)args["to"];
                    distance = Vector3.Distance(startVector, endVector);
                }
                break;
        }
        // Only MoveTo and ValueTo set distance, so speed on any other kind gives time 0 and the
        // tween jumps to its end, where iTween measures that distance too.
        if (args.Contains("speed")) {
            time = distance / Convert.ToSingle(args["speed"]);
        }
    }

    /// <summary>
    /// The "amount" vector, or the separate x/y/z values with the given default for missing axes.
    /// </summary>
    private Vector3 Amount(float missing) {
        if (args.Contains("amount")) {
            return (Vector3)args["amount"];
        }
        return new Vector3(
            args.Contains("x") ? Convert.ToSingle(args["x"]) : missing,
            args.Contains("y") ? Convert.ToSingle(args["y"]) : missing,
            args.Contains("z") ? Convert.ToSingle(args["z"]) : missing);
    }

    private void Apply(float t) {
        if (kind == Kind.PunchScale) {
            // Reaches start + amount a quarter of the way through, then settles back to the start
            // scale at t = 1.
            transform.localScale = t < 1f ? startVector + endVector * Mathf.Sin(Mathf.PI * (float)Math.Sqrt(t)) : startVector;
            return;
        }
        float e = Ease(t);
        switch (kind) {
            case Kind.MoveTo:
                if (isLocal) {
                    transform.localPosition = startVector + (endVector - startVector) * e;
                } else {
                    transform.position = startVector + (endVector - startVector) * e;
                }
                break;
            case Kind.MoveBy:
                transform.position = startVector + (endVector - startVector) * e;
                break;
            case Kind.ScaleBy:
                transform.localScale = startVector + (endVector - startVector) * e;
                break;
            case Kind.ValueTo:
                // Only ValueTo sends onupdate here; iTween sends it from every kind of tween.
                if (args.Contains("onupdate")) {
                    var updateTarget = args.Contains("onupdatetarget") ? (GameObject)args["onupdatetarget"] : gameObject;
                    object value = valueIsFloat
                        ? (object)(startFloat + (endFloat - startFloat) * e)
                        : startVector + (endVector - startVector) * e;
                    updateTarget.SendMessage((string)args["onupdate"], value);
                }
                break;
        }
    }

    private float Ease(float t) {
        switch (easeType) {
            case EaseType.easeInCubic:
                return t * t * t;
            case EaseType.easeOutCirc:
                return (float)Math.Sqrt(1f - (1f - t) * (1f - t));
            case EaseType.easeOutCubic:
                return 1f - (1f - t) * (1f - t) * (1f - t);
            case EaseType.easeOutQuad:
                return 1f - (1f - t) * (1f - t);
            default:
                return t;
        }
    }

    /// <summary>
    /// Ends this tween and removes the component (at the end of the frame).
    /// </summary>
    private void Finish() {
        if (done) {
            return;
        }
        done = true;
        Destroy(this);
    }
}
