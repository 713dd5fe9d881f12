// Stand-in for iTween: ValueTo and MoveTo tweens that a component on the target steps each frame
// by Time.deltaTime and then removes, and a camera fade that is an overlay's alpha.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInCubic, easeInOutSine }

    static tk2dSprite fade;
    Hashtable args;
    float from, to, time, elapsed;
    bool move;

    public static Hashtable Hash(params object[] pairs)
    {
        Hashtable h = new Hashtable();
        for (int i = 0; i < pairs.Length; i += 2) h[pairs[i]] = pairs[i + 1];
        return h;
    }

    public static void ValueTo(GameObject target, Hashtable args) =>
        Add(target, args, Convert.ToSingle(args["from"]), Convert.ToSingle(args["to"]), false);

    // Along local x, the one axis the scripts move.
    public static void MoveTo(GameObject target, Hashtable args) =>
        Add(target, args, target.transform.localPosition.x, Convert.ToSingle(args["x"]), true);

    static void Add(GameObject target, Hashtable args, float from, float to, bool move)
    {
        iTween t = target.AddComponent<iTween>();
        t.args = args;
        t.from = from;
        t.to = to;
        t.move = move;
        t.time = Convert.ToSingle(args["time"]);
    }

    public static void CameraFadeAdd()
    {
        if (fade == null || !fade.gameObject.activeInHierarchy)
            fade = new GameObject("CameraFade").AddComponent<tk2dSprite>();
        fade.color = new Color(0, 0, 0, 0);
    }

    public static void CameraFadeFrom(Hashtable args) =>
        ValueTo(fade.gameObject, Hash("from", args["amount"], "to", 0, "time", args["time"], "onupdate", "Fade"));

    void Fade(float alpha) => fade.color = new Color(0, 0, 0, alpha);

    void Update()
    {
        elapsed += Time.deltaTime;
        float k = Math.Min(elapsed / time, 1);
        object ease = args["easeType"];
        float value = from + (to - from) * (ease is EaseType.easeInCubic ? k * k * k
            : ease is EaseType.easeInOutSine ? (1 - MathF.Cos(MathF.PI * k)) / 2 : k);
        if (move) transform.localPosition.x = value;
        else Send("onupdate", value);
        if (k < 1) return;
        Send("oncomplete", null);
        Destroy(this);
    }

    // To the named target, else to the tweened object itself.
    void Send(string key, object arg)
    {
        if (args[key] is string method)
            (args[key + "target"] as GameObject ?? gameObject).SendMessage(method, arg);
    }
}
