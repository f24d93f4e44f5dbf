// Working replacement of the iTween tweening library, written from the game's calls: MoveTo, FadeTo,
// ColorTo and ValueTo tween linearly over their time (after their delay) with Time.deltaTime, send
// "onupdate" with the value each frame and "oncomplete" with its params at the end, to the tweened
// object by SendMessage. Each running tween is a component on the tweened object.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear
    }

    private enum Kind
    {
        Move,
        Fade,
        Color,
        Value
    }

    private Kind kind;
    private Hashtable args;
    private float elapsed;
    private bool begun;
    private Vector3 fromPosition;
    private Vector3 toPosition;
    private SpriteRenderer[] renderers;
    private Color[] fromColors;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Move, args);
    }

    /// <summary>
    /// Fades the alpha of the SpriteRenderers of the object and its children.
    /// </summary>
    public static void FadeTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Fade, args);
    }

    public static void ColorTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Color, args);
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Value, args);
    }

    /// <summary>
    /// Ends every tween on the object, without completing it.
    /// </summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.enabled = false;
            Destroy(tween);
        }
    }

    private static void Launch(GameObject target, Kind kind, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
    }

    private float Number(string key, float otherwise)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float delay = Number("delay", 0f);
        if (elapsed < delay)
        {
            return;
        }
        if (!begun)
        {
            Begin();
        }
        float time = Number("time", 1f);
        float t = time <= 0f ? 1f : Mathf.Clamp((elapsed - delay) / time, 0f, 1f);
        Apply(t);
        if (t >= 1f)
        {
            enabled = false;
            Destroy(this);
            if (args.ContainsKey("oncomplete"))
            {
                gameObject.SendMessage((string)args["oncomplete"], args["oncompleteparams"]);
            }
        }
    }

    private void Begin()
    {
        begun = true;
        fromPosition = transform.position;
        toPosition = new Vector3(fromPosition.x, Number("y", fromPosition.y), fromPosition.z);
        renderers = gameObject.GetComponentsInChildren<SpriteRenderer>();
        fromColors = Array.ConvertAll(renderers, r => r.color);
    }

    private static float Lerp(float from, float to, float t)
    {
        return from + (to - from) * t;
    }

    private void Apply(float t)
    {
        if (kind == Kind.Move)
        {
            transform.position = new Vector3(Lerp(fromPosition.x, toPosition.x, t), Lerp(fromPosition.y, toPosition.y, t), fromPosition.z);
        }
        else if (kind == Kind.Value)
        {
            gameObject.SendMessage((string)args["onupdate"], Lerp(Number("from", 0f), Number("to", 0f), t));
        }
        else
        {
            for (int i = 0; i < renderers.Length; i++)
            {
                Color from = fromColors[i];
                Color to = kind == Kind.Fade ? new Color(from.r, from.g, from.b, Number("alpha", from.a)) : (Color)args["color"];
                renderers[i].color = new Color(Lerp(from.r, to.r, t), Lerp(from.g, to.g, t), Lerp(from.b, to.b, t), Lerp(from.a, to.a, t));
            }
        }
    }
}
