// Stand-in for the iTween library: MoveTo, RotateTo and ScaleTo as linear tweens on the frame clock.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    enum Kind
    {
        Move,
        Rotate,
        Scale
    }

    Kind kind;
    bool local;
    double startTime;
    float duration = 1f;
    bool[] named = new bool[3];
    float[] from = new float[3];
    float[] to = new float[3];
    float[] exact = new float[3];

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i].ToString()] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Move);
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Rotate);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Scale);
    }

    // A new tween replaces a running one of the same kind; "x", "y", "z", "time" and "islocal" are read, any case.
    static void Launch(GameObject go, Hashtable args, Kind kind)
    {
        foreach (Component c in go.components.ToArray())
        {
            if (c is iTween running && running.kind == kind)
            {
                Destroy(running);
            }
        }
        iTween tween = go.AddComponent<iTween>();
        tween.kind = kind;
        tween.startTime = EngineLoop.time;
        // Keys other than these are ignored here, such as "position", "easetype", "delay" and
        // callbacks, which iTween honours.
        foreach (DictionaryEntry entry in args)
        {
            string key = entry.Key.ToString().ToLowerInvariant();
            int axis = Array.IndexOf(new[] { "x", "y", "z" }, key);
            if (axis >= 0)
            {
                tween.named[axis] = true;
                tween.exact[axis] = Convert.ToSingle(entry.Value);
            }
            else if (key == "islocal")
            {
                tween.local = Convert.ToBoolean(entry.Value);
            }
            else if (key == "time")
            {
                tween.duration = Convert.ToSingle(entry.Value);
            }
        }
        Vector3 start = tween.Read();
        tween.from = new[] { start.x, start.y, start.z };
        for (int i = 0; i < 3; i++)
        {
            float turn = (tween.exact[i] - tween.from[i]) % 360f;
            // Angles take the short way round.
            turn = turn > 180f ? turn - 360f : turn < -180f ? turn + 360f : turn;
            tween.to[i] = kind == Kind.Rotate ? tween.from[i] + turn : tween.exact[i];
        }
    }

    Vector3 Read()
    {
        if (kind == Kind.Move)
        {
            return local ? transform.localPosition : transform.position;
        }
        if (kind == Kind.Rotate)
        {
            return local ? transform.localEulerAngles : transform.eulerAngles;
        }
        return transform.localScale;
    }

    void Update()
    {
        float t = duration > 0f ? (float)((EngineLoop.time - startTime) / duration) : 1f;
        bool done = t >= 1f - 1e-5f;
        Vector3 now = Read();
        float[] v = { now.x, now.y, now.z };
        for (int i = 0; i < 3; i++)
        {
            if (named[i])
            {
                // Linear here, while iTween eases with easeOutExpo by default.
                v[i] = done ? exact[i] : Mathf.Lerp(from[i], to[i], t);
            }
        }
        var value = new Vector3(v[0], v[1], v[2]);
        if (kind == Kind.Move && local)
        {
            transform.localPosition = value;
        }
        else if (kind == Kind.Move)
        {
            transform.position = value;
        }
        else if (kind == Kind.Rotate && local)
        {
            transform.localEulerAngles = value;
        }
        else if (kind == Kind.Rotate)
        {
            transform.eulerAngles = value;
        }
        else
        {
            transform.localScale = value;
        }
        if (done)
        {
            Destroy(this);
        }
    }
}
