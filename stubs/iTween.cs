// Stand-in for iTween: real tweening of position and scale over the engine's frames in scaled time,
// with the arguments the game's scripts pass ("position" or "y", "scale", "time", "delay",
// "easetype", "looptype" pingPong, "oncomplete"). Written from those callers alone.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween
{
    public enum EaseType { linear, easeOutBounce }

    class Tween
    {
        public GameObject target;
        public bool scale, loop, begun;
        public float? y;
        public Vector3 from, to;
        public float time, delay, elapsed;
        public EaseType ease;
        public string oncomplete;
    }

    static List<Tween> tweens = new List<Tween>();

    public static Hashtable Hash(params object[] args) {
        Hashtable hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Add(target, args, false); }

    public static void ScaleTo(GameObject target, Hashtable args) { Add(target, args, true); }

    /// <summary>A new tween replaces the one of its kind still running on the object, unless that one loops.</summary>
    static void Add(GameObject target, Hashtable args, bool scale) {
        if (tweens.Exists(t => t.target == target && t.scale == scale && t.loop)) return;
        tweens.RemoveAll(t => t.target == target && t.scale == scale);
        tweens.Add(new Tween {
            target = target, scale = scale,
            to = (Vector3)(args[scale ? "scale" : "position"] ?? Vector3.zero),
            y = args["y"] == null ? null : Convert.ToSingle(args["y"]),
            time = Convert.ToSingle(args["time"] ?? 1f),
            delay = Convert.ToSingle(args["delay"] ?? 0f),
            ease = (EaseType)(args["easetype"] ?? EaseType.linear),
            loop = (string)args["looptype"] == "pingPong",
            oncomplete = (string)args["oncomplete"]
        });
    }

    /// <summary>Advances every tween by the frame's scaled time; the engine calls it after the coroutines.</summary>
    internal static void Step() {
        foreach (Tween t in tweens.ToArray()) {
            if (!tweens.Contains(t)) continue;
            if (t.target.dead) {
                tweens.Remove(t);
                continue;
            }
            t.elapsed += Time.deltaTime;
            if (t.elapsed < t.delay) continue;
            Transform place = t.target.transform;
            if (!t.begun) {
                t.begun = true;
                t.from = t.scale ? place.localScale : place.position;
                if (t.y != null) t.to = new Vector3(t.from.x, t.y.Value, t.from.z);
            }
            float p = t.time <= 0f ? 1f : (t.elapsed - t.delay) / t.time;
            if (t.loop) {
                p %= 2f;
                if (p > 1f) p = 2f - p;
            } else if (p >= 1f) {
                tweens.Remove(t);
            }
            Vector3 value = tweens.Contains(t) ? t.from + (t.to - t.from) * Ease(t.ease, p) : t.to;
            if (t.scale) place.localScale = value; else place.position = value;
            if (!tweens.Contains(t) && t.oncomplete != null) t.target.SendMessage(t.oncomplete);
        }
    }

    static float Ease(EaseType ease, float p) {
        if (ease == EaseType.linear) return p;
        if (p < 1f / 2.75f) return 7.5625f * p * p;
        if (p < 2f / 2.75f) return 7.5625f * (p -= 1.5f / 2.75f) * p + 0.75f;
        if (p < 2.5f / 2.75f) return 7.5625f * (p -= 2.25f / 2.75f) * p + 0.9375f;
        return 7.5625f * (p -= 2.625f / 2.75f) * p + 0.984375f;
    }
}
