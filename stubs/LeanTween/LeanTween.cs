// Stand-in for LeanTween (not rebuilt): the static tween API, driven each frame by a hidden object in the engine stand-in.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LeanTween
{
    /// <summary>
    /// This list has no cap, unlike LeanTween, which keeps a fixed-size pool of tweens and logs an
    /// error when that pool is full.
    /// </summary>
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static LeanTweenRunner runner;

    static LeanTween() { UnityEngine.StandIn.Player.OnReset += () => { tweens.Clear(); runner = null; }; }

    static LTDescr Add(GameObject target, float time, Action<float> apply)
    {
        if (runner == null)
        {
            var go = new GameObject("~LeanTween");
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<LeanTweenRunner>();
        }
        var d = new LTDescr { target = target, hasTarget = !ReferenceEquals(target, null), duration = time, apply = apply };
        tweens.Add(d);
        return d;
    }

    internal static void Update()
    {
        foreach (var d in tweens.ToArray())
        {
            if (d.done) continue;
            bool alive;
            // A step that throws is logged and its tween is dropped here. LeanTween itself does
            // not catch exceptions thrown in its update.
            try { alive = d.Step(); }
            catch (Exception e) { Debug.LogException(e); alive = false; }
            if (!alive) { d.done = true; tweens.Remove(d); }
        }
    }

    public static void cancel(GameObject gameObject)
    {
        foreach (var d in tweens.ToArray())
            if (d.hasTarget && d.target == gameObject) { d.done = true; tweens.Remove(d); }
    }

    static float Lerp(float a, float b, float t) { return a + (b - a) * t; }
    static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t)); }
    static float ClosestRot(float from, float to)
    {
        float d = to - from;
        while (d > 180f) d -= 360f;
        while (d < -180f) d += 360f;
        return from + d;
    }
    static Vector3 ClosestRot(Vector3 from, Vector3 to) { return new Vector3(ClosestRot(from.x, to.x), ClosestRot(from.y, to.y), ClosestRot(from.z, to.z)); }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        var tr = gameObject.transform; var from = tr.position;
        return Add(gameObject, time, t => tr.position = Lerp(from, to, t));
    }

    public static LTDescr moveX(GameObject gameObject, float to, float time)
    {
        var tr = gameObject.transform; float from = tr.position.x;
        return Add(gameObject, time, t => { var p = tr.position; p.x = Lerp(from, to, t); tr.position = p; });
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        var tr = gameObject.transform; var from = tr.localPosition;
        return Add(gameObject, time, t => tr.localPosition = Lerp(from, to, t));
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time) { return MoveLocalAxis(gameObject, 0, to, time); }
    public static LTDescr moveLocalY(GameObject gameObject, float to, float time) { return MoveLocalAxis(gameObject, 1, to, time); }
    public static LTDescr moveLocalZ(GameObject gameObject, float to, float time) { return MoveLocalAxis(gameObject, 2, to, time); }

    static LTDescr MoveLocalAxis(GameObject gameObject, int axis, float to, float time)
    {
        var tr = gameObject.transform; float from = tr.localPosition[axis];
        return Add(gameObject, time, t => { var p = tr.localPosition; p[axis] = Lerp(from, to, t); tr.localPosition = p; });
    }

    public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time)
    {
        var tr = gameObject.transform; var from = tr.localEulerAngles; to = ClosestRot(from, to);
        return Add(gameObject, time, t => tr.localEulerAngles = Lerp(from, to, t));
    }

    public static LTDescr rotateY(GameObject gameObject, float to, float time) { return RotateAxis(gameObject, 1, to, time); }
    public static LTDescr rotateZ(GameObject gameObject, float to, float time) { return RotateAxis(gameObject, 2, to, time); }

    static LTDescr RotateAxis(GameObject gameObject, int axis, float to, float time)
    {
        var tr = gameObject.transform; float from = tr.eulerAngles[axis]; to = ClosestRot(from, to);
        return Add(gameObject, time, t => { var e = tr.eulerAngles; e[axis] = Lerp(from, to, t); tr.eulerAngles = e; });
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        var tr = gameObject.transform; var from = tr.localScale;
        return Add(gameObject, time, t => tr.localScale = Lerp(from, to, t));
    }

    public static LTDescr scaleX(GameObject gameObject, float to, float time)
    {
        var tr = gameObject.transform; float from = tr.localScale.x;
        return Add(gameObject, time, t => { var s = tr.localScale; s.x = Lerp(from, to, t); tr.localScale = s; });
    }

    // UI alpha and colour: every Graphic on the object and below it.
    public static LTDescr alpha(RectTransform rectTrans, float to, float time)
    {
        var gs = rectTrans.gameObject.GetComponentsInChildren<Graphic>();
        float from = gs.Length > 0 ? gs[0].color.a : 1f;
        return Add(rectTrans.gameObject, time, t =>
        {
            foreach (var g in gs) { var c = g.color; c.a = Lerp(from, to, t); g.color = c; }
        });
    }

    public static LTDescr color(RectTransform rectTrans, Color to, float time)
    {
        var gs = rectTrans.gameObject.GetComponentsInChildren<Graphic>();
        var from = gs.Length > 0 ? gs[0].color : Color.white;
        return Add(rectTrans.gameObject, time, t =>
        {
            var c = new Color(Lerp(from.r, to.r, t), Lerp(from.g, to.g, t), Lerp(from.b, to.b, t), Lerp(from.a, to.a, t));
            foreach (var g in gs) g.color = c;
        });
    }

    // Value tweens: the current value goes to the callback and to setOnUpdate.
    public static LTDescr value(float from, float to, float time) { return value(null, null, from, to, time); }
    public static LTDescr value(GameObject gameObject, float from, float to, float time) { return value(gameObject, null, from, to, time); }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        LTDescr d = null;
        d = Add(gameObject, time, t => { d.lastValue = Lerp(from, to, t); callOnUpdate?.Invoke(d.lastValue); });
        return d;
    }

    public static LTDescr value(GameObject gameObject, Action<Vector3> callOnUpdate, Vector3 from, Vector3 to, float time)
    {
        return Add(gameObject, time, t => callOnUpdate(Lerp(from, to, t)));
    }
}

class LeanTweenRunner : MonoBehaviour
{
    void Update() { LeanTween.Update(); }
}
