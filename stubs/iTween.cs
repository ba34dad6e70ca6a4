// Small working replacement for iTween: eases a position or a turn to its target, then sends oncomplete.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { easeInOutSine }

    bool turn;
    Vector3 from, to;
    float time;
    int frames;
    string oncomplete;

    public static void MoveTo(GameObject target, Hashtable args) => Add(target, args, false);
    public static void RotateTo(GameObject target, Hashtable args) => Add(target, args, true);

    static void Add(GameObject target, Hashtable args, bool turn)
    {
        var tween = target.AddComponent<iTween>();
        tween.turn = turn;
        tween.from = turn ? target.transform.rotation.eulerAngles : target.transform.position;
        tween.to = (Vector3)args[turn ? "rotation" : "position"];
        tween.time = (float)args["time"];
        tween.oncomplete = (string)args["oncomplete"];
    }

    void Update()
    {
        float done = Math.Min(++frames * Time.deltaTime / time, 1);
        // Always eases as a sine in and out and never reads an easetype argument, unlike iTween,
        // which defaults to easeOutExpo.
        var now = done < 1 ? from + (to - from) * ((1 - MathF.Cos(MathF.PI * done)) / 2) : to;
        if (turn) transform.rotation = new(now.y);
        else transform.position = now;
        if (done < 1) return;
        Destroy(this);
        gameObject.SendMessage(oncomplete);
    }
}
