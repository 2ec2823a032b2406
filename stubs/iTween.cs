// Stand-in of the iTween tween plug-in: MoveTo and ShakeScale, each a component that tweens its
// GameObject frame by frame and then removes itself. Ease types are ignored: moves are linear.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Hashtable args;
    bool shake;
    Vector3 from, to;
    float time = 1, elapsed;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    /// <summary>Moves x and/or y to the target over "time" seconds, replacing a running move.</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        foreach (var previo in target.GetComponents<iTween>().Where(t => !t.shake)) Destroy(previo);
        var tween = target.AddComponent<iTween>();
        tween.args = args;
        if (args.ContainsKey("time")) tween.time = Convert.ToSingle(args["time"]);
    }

    /// <summary>Shakes the scale by up to x and y for 1 s, then puts it back; never stacks.</summary>
    public static void ShakeScale(GameObject target, Hashtable args)
    {
        if (target.GetComponents<iTween>().Any(t => t.shake)) return;
        var tween = target.AddComponent<iTween>();
        tween.args = args;
        tween.shake = true;
    }

    void Start()
    {
        from = shake ? transform.localScale : transform.position;
        to = shake ? new Vector3(0, 0) : from;
        if (args.ContainsKey("x")) to.x = Convert.ToSingle(args["x"]);
        if (args.ContainsKey("y")) to.y = Convert.ToSingle(args["y"]);
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float k = Math.Min(elapsed / time, 1);
        if (shake)
        {
            transform.localScale = k < 1 ? from + new Vector3(to.x * UnityEngine.Random.Range(-1f, 1f), to.y * UnityEngine.Random.Range(-1f, 1f)) : from;
        }
        else
        {
            transform.position = from + (to - from) * k;
        }
        if (k >= 1) Destroy(this);
    }
}
