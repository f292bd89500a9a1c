// Replacement for iTween, written from MenuAnim's calls (not iTween's code): ScaleTo eases a
// target's scale after a delay and then sends the "oncomplete" message to the target.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutBack }

    float delay;
    float time;
    float elapsed;
    Vector3 from;
    Vector3 to;
    EaseType easeType;
    string oncomplete;

    /// <summary>
    /// Builds the table from key, value pairs.
    /// </summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    /// <summary>
    /// Takes "scale", "delay", "time", "easetype" and "oncomplete"; replaces the tween under way on
    /// the target.
    /// </summary>
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        foreach (Component c in target.components)
        {
            if (c is iTween running && running.enabled)
            {
                running.enabled = false;
                Destroy(running);
            }
        }
        iTween tween = target.AddComponent<iTween>();
        tween.from = target.transform.localScale;
        tween.to = (Vector3)args["scale"];
        tween.delay = (float)args["delay"];
        tween.time = (float)args["time"];
        tween.easeType = (EaseType)args["easetype"];
        tween.oncomplete = (string)args["oncomplete"];
    }

    void Update()
    {
        if (delay > 0)
        {
            delay -= Time.deltaTime;
            return;
        }
        elapsed += Time.deltaTime;
        float t = time > 0 && elapsed < time ? elapsed / time : 1.0f;
        if (easeType == EaseType.easeOutBack)
        {
            t -= 1.0f;
            t = t * t * (2.70158f * t + 1.70158f) + 1.0f;
        }
        transform.localScale = from + (to - from) * t;
        if (elapsed >= time)
        {
            enabled = false;
            Destroy(this);
            gameObject.SendMessage(oncomplete);
        }
    }
}
