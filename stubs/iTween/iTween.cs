// Stand-in for iTween (the free tweening library): MoveTo and ValueTo tween over time and call back by method name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>One running tween; MoveTo/ValueTo add one to the GameObject, and it removes itself when done.</summary>
public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only these easings exist in this stub; iTween also has spring, back, bounce, elastic and
    /// punch. Such a name given as a string fails Enum.TryParse in Launch, so the tween keeps
    /// easeOutExpo.
    /// </summary>
    public enum EaseType
    {
        linear,
        easeInQuad, easeOutQuad, easeInOutQuad,
        easeInCubic, easeOutCubic, easeInOutCubic,
        easeInQuart, easeOutQuart, easeInOutQuart,
        easeInSine, easeOutSine, easeInOutSine,
        easeInExpo, easeOutExpo, easeInOutExpo,
        easeInCirc, easeOutCirc, easeInOutCirc,
    }

    // Live tweens, so Stop can find them without searching every object.
    private static readonly List<iTween> running = new List<iTween>();

    private string type; // "move" or "value"
    private float time = 1f;
    private float delay;
    private EaseType easeType = EaseType.easeOutExpo;
    private float elapsed;

    private Hashtable args;
    private bool begun;
    private bool stopped;

    // move
    private Vector3 fromPosition;
    private Vector3 toPosition;
    private bool isLocal;

    // value
    private object fromValue;
    private object toValue;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        // iTween logs an error and returns null for an odd count; this stub keeps the pairs before
        // the last argument and returns the table.
        if (args.Length % 2 != 0)
        {
            Debug.Log("iTween.Hash: odd number of arguments, the last one is ignored");
        }
        return table;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        MoveTo(target, Hash("position", position, "time", time));
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        // One movement at a time: a new MoveTo replaces the one running on the object.
        Stop(target, "move");
        Launch(target, "move", args);
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        Launch(target, "value", args);
    }

    public static void Stop(GameObject target)
    {
        Stop(target, null);
    }

    /// <summary>Stops the object's tweens of that type ("move", "value"), or all of them when type is null.</summary>
    public static void Stop(GameObject target, string type)
    {
        running.RemoveAll(t => t == null);
        if (target == null)
        {
            return;
        }
        foreach (iTween tween in running.ToArray())
        {
            if (tween.gameObject == target && (type == null || string.Equals(tween.type, type, StringComparison.OrdinalIgnoreCase)))
            {
                tween.Finish(false);
            }
        }
    }

    private static void Launch(GameObject target, string type, Hashtable args)
    {
        if (target == null)
        {
            return;
        }
        iTween tween = target.AddComponent<iTween>();
        tween.type = type;
        tween.args = args ?? new Hashtable();
        object value = tween.Arg("time");
        if (value != null)
        {
            tween.time = ToFloat(value);
        }
        value = tween.Arg("delay");
        if (value != null)
        {
            tween.delay = ToFloat(value);
        }
        value = tween.Arg("easetype");
        if (value is EaseType)
        {
            tween.easeType = (EaseType)value;
        }
        else if (value != null)
        {
            EaseType parsed;
            if (Enum.TryParse(value.ToString(), true, out parsed))
            {
                tween.easeType = parsed;
            }
        }
        tween.isLocal = tween.Arg("islocal") != null && Convert.ToBoolean(tween.Arg("islocal"), CultureInfo.InvariantCulture);
        tween.fromValue = tween.Arg("from");
        tween.toValue = tween.Arg("to");
        running.Add(tween);
    }

    private void Update()
    {
        if (stopped)
        {
            return;
        }
        elapsed += Time.deltaTime;
        if (elapsed < delay)
        {
            return;
        }
        if (!begun)
        {
            begun = true;
            Begin();
        }
        float t = time <= 0f ? 1f : Mathf.Clamp01((elapsed - delay) / time);
        Apply(Ease(easeType, t));
        if (t >= 1f)
        {
            Finish(true);
        }
    }

    /// <summary>Reads the start state when the delay is over.</summary>
    private void Begin()
    {
        if (type != "move")
        {
            return;
        }
        fromPosition = isLocal ? transform.localPosition : transform.position;
        // Only a "position" given as a Transform or a Vector3 sets the end point here. iTween's
        // "x", "y", "z" and "path" keys are ignored, so such a move ends where it started.
        object position = Arg("position");
        if (position is Transform)
        {
            toPosition = isLocal ? ((Transform)position).localPosition : ((Transform)position).position;
        }
        else if (position is Vector3)
        {
            toPosition = (Vector3)position;
        }
        else
        {
            toPosition = fromPosition;
        }
        object speed = Arg("speed");
        if (speed != null && ToFloat(speed) > 0f)
        {
            time = (toPosition - fromPosition).magnitude / ToFloat(speed);
        }
    }

    private void Apply(float e)
    {
        if (type == "move")
        {
            Vector3 previous = isLocal ? transform.localPosition : transform.position;
            Vector3 next = fromPosition + (toPosition - fromPosition) * e;
            if (isLocal)
            {
                transform.localPosition = next;
            }
            else
            {
                transform.position = next;
            }
            object orient = Arg("orienttopath");
            if (orient != null && Convert.ToBoolean(orient, CultureInfo.InvariantCulture) && (next - previous).sqrMagnitude > 0f)
            {
                transform.rotation = Quaternion.LookRotation(next - previous);
            }
            object look = Arg("looktarget");
            if (look is Transform)
            {
                transform.LookAt(((Transform)look).position, Vector3.up);
            }
            else if (look is Vector3)
            {
                transform.LookAt((Vector3)look, Vector3.up);
            }
        }
        else
        {
            string onUpdate = Arg("onupdate") as string;
            if (string.IsNullOrEmpty(onUpdate))
            {
                return;
            }
            GameObject receiver = Arg("onupdatetarget") as GameObject;
            if (receiver == null)
            {
                receiver = gameObject;
            }
            receiver.SendMessage(onUpdate, Interpolate(fromValue, toValue, e));
        }
    }

    /// <summary>The value between from and to, of their type (float, int, Vector3 or Color).</summary>
    private static object Interpolate(object from, object to, float e)
    {
        // iTween's ValueTo also tweens Vector2 and Rect; here those fall through to ToFloat, where
        // Convert.ToSingle throws because they are not IConvertible.
        if (from is Vector3 && to is Vector3)
        {
            Vector3 a = (Vector3)from;
            return a + ((Vector3)to - a) * e;
        }
        if (from is Color && to is Color)
        {
            Color a = (Color)from;
            Color b = (Color)to;
            return new Color(a.r + (b.r - a.r) * e, a.g + (b.g - a.g) * e, a.b + (b.b - a.b) * e, a.a + (b.a - a.a) * e);
        }
        float x = from == null ? 0f : ToFloat(from);
        float y = to == null ? 0f : ToFloat(to);
        float v = x + (y - x) * e;
        if (from is int && to is int)
        {
            return (int)Math.Round(v);
        }
        return v;
    }

    private void Finish(bool complete)
    {
        stopped = true;
        running.Remove(this);
        Destroy(this);
        if (!complete)
        {
            return;
        }
        string onComplete = Arg("oncomplete") as string;
        if (string.IsNullOrEmpty(onComplete))
        {
            return;
        }
        GameObject receiver = Arg("oncompletetarget") as GameObject;
        if (receiver == null)
        {
            receiver = gameObject;
        }
        receiver.SendMessage(onComplete, Arg("oncompleteparams"));
    }

    private object Arg(string key)
    {
        if (args == null)
        {
            return null;
        }
        foreach (DictionaryEntry entry in args)
        {
            if (entry.Key is string && string.Equals((string)entry.Key, key, StringComparison.OrdinalIgnoreCase))
            {
                return entry.Value;
            }
        }
        return null;
    }

    private static float ToFloat(object value)
    {
        return Convert.ToSingle(value, CultureInfo.InvariantCulture);
    }

    /// <summary>Maps linear progress t (0..1) to eased progress.</summary>
    private static float Ease(EaseType ease, float t)
    {
        switch (ease)
        {
            case EaseType.easeInQuad: return In(t, 2);
            case EaseType.easeOutQuad: return Out(t, 2);
            case EaseType.easeInOutQuad: return InOut(t, 2);
            case EaseType.easeInCubic: return In(t, 3);
            case EaseType.easeOutCubic: return Out(t, 3);
            case EaseType.easeInOutCubic: return InOut(t, 3);
            case EaseType.easeInQuart: return In(t, 4);
            case EaseType.easeOutQuart: return Out(t, 4);
            case EaseType.easeInOutQuart: return InOut(t, 4);
            case EaseType.easeInSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
            case EaseType.easeOutSine: return (float)Math.Sin(t * Math.PI / 2);
            case EaseType.easeInOutSine: return (1f - (float)Math.Cos(t * Math.PI)) / 2f;
            case EaseType.easeInExpo: return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
            case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
            case EaseType.easeInOutExpo:
                if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
                return t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2f : (2f - (float)Math.Pow(2, 10 - 20 * t)) / 2f;
            case EaseType.easeInCirc: return 1f - (float)Math.Sqrt(1 - t * t);
            case EaseType.easeOutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
            case EaseType.easeInOutCirc:
                return t < 0.5f
                    ? (1f - (float)Math.Sqrt(1 - 4 * t * t)) / 2f
                    : ((float)Math.Sqrt(1 - (2 - 2 * t) * (2 - 2 * t)) + 1f) / 2f;
            default: return t;
        }
    }

    private static float In(float t, int power)
    {
        return (float)Math.Pow(t, power);
    }

    private static float Out(float t, int power)
    {
        return 1f - (float)Math.Pow(1 - t, power);
    }

    private static float InOut(float t, int power)
    {
        return t < 0.5f ? (float)Math.Pow(2 * t, power) / 2f : 1f - (float)Math.Pow(2 - 2 * t, power) / 2f;
    }
}
