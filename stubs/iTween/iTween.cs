// Stand-in for iTween (not available here): MoveTo / RotateTo / ScaleTo / ShakeRotation as a component that animates its object over simulated time, then sends "oncomplete".
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutExpo, easeInBack, easeOutBounce, easeOutElastic }

    enum Kind { Move, Rotate, Scale, ShakeRotation }

    Kind mKind;
    Hashtable mArgs;
    bool mLocal;
    float mTime;
    float mDelayLeft;
    float mElapsed;
    EaseType mEase;
    bool mRunning;
    Vector3 mFrom, mTo;

    /// <summary>A table from alternating keys and values; keys are matched without regard to case.</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        if (args.Length % 2 != 0)
        {
            Debug.LogError("iTween.Hash: an odd number of arguments");
            return null;
        }
        for (int i = 0; i < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }
    public static void ShakeRotation(GameObject target, Hashtable args) { Launch(target, args, Kind.ShakeRotation); }

    static void Launch(GameObject target, Hashtable args, Kind kind)
    {
        if (target == null || args == null) return;
        // Keys read without regard to case, whoever built the table.
        Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        foreach (DictionaryEntry e in args) table[e.Key] = e.Value;

        iTween tween = target.AddComponent<iTween>();
        tween.mKind = kind;
        tween.mArgs = table;
        tween.mLocal = table.Contains("islocal") && (bool)table["islocal"];
        tween.mTime = table.Contains("time") ? Convert.ToSingle(table["time"]) : 1f;
        tween.mDelayLeft = table.Contains("delay") ? Convert.ToSingle(table["delay"]) : 0f;
        tween.mEase = ReadEase(table["easetype"]);
    }

    static EaseType ReadEase(object value)
    {
        if (value is EaseType) return (EaseType)value;
        EaseType ease;
        if (value is string && Enum.TryParse((string)value, true, out ease)) return ease;
        return EaseType.easeOutExpo;
    }

    void Update()
    {
        if (mArgs == null) { Destroy(this); return; }   // copied along with a cloned object: nothing to play
        float delta = Time.deltaTime;
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= delta;
            if (mDelayLeft > 0f) return;
            delta = -mDelayLeft;
        }
        if (!mRunning) Begin();

        mElapsed += delta;
        float t = mTime > 0f ? Mathf.Clamp01(mElapsed / mTime) : 1f;
        Apply(t);
        if (t >= 1f) Complete();
    }

    // Takes the starting values, and stops the running tween of the same kind on this object (the newer one wins).
    void Begin()
    {
        mRunning = true;
        foreach (iTween other in GetComponents<iTween>())
            if (other != this && other.mRunning && other.mKind == mKind) { other.mRunning = false; other.enabled = false; Destroy(other); }

        mFrom = Current();
        if (mKind == Kind.ShakeRotation)
        {
            mTo = mArgs["amount"] is Vector3 ? (Vector3)mArgs["amount"] : Vector3.zero;
        }
        else
        {
            mTo = mFrom;
            object whole = mArgs[mKind == Kind.Move ? "position" : mKind == Kind.Rotate ? "rotation" : "scale"];
            if (whole is Vector3) mTo = (Vector3)whole;
            else if (whole is Transform)
            {
                Transform t = (Transform)whole;
                mTo = mKind == Kind.Move ? (mLocal ? t.localPosition : t.position)
                    : mKind == Kind.Rotate ? (mLocal ? t.localEulerAngles : t.eulerAngles) : t.localScale;
            }
        }
        if (mArgs.Contains("x")) mTo.x = Convert.ToSingle(mArgs["x"]);
        if (mArgs.Contains("y")) mTo.y = Convert.ToSingle(mArgs["y"]);
        if (mArgs.Contains("z")) mTo.z = Convert.ToSingle(mArgs["z"]);
    }

    Vector3 Current()
    {
        switch (mKind)
        {
            case Kind.Move: return mLocal ? transform.localPosition : transform.position;
            case Kind.Scale: return transform.localScale;
            case Kind.ShakeRotation: return transform.localEulerAngles;
            default: return mLocal ? transform.localEulerAngles : transform.eulerAngles;
        }
    }

    void Apply(float t)
    {
        float e = Ease(mEase, t);
        switch (mKind)
        {
            case Kind.Move:
                Vector3 p = mFrom + (mTo - mFrom) * e;
                if (mLocal) transform.localPosition = p; else transform.position = p;
                break;
            case Kind.Scale:
                transform.localScale = mFrom + (mTo - mFrom) * e;
                break;
            case Kind.Rotate:
                // Each angle turns the short way round.
                Vector3 r = new Vector3(mFrom.x + Mathf.DeltaAngle(mFrom.x, mTo.x) * e,
                                        mFrom.y + Mathf.DeltaAngle(mFrom.y, mTo.y) * e,
                                        mFrom.z + Mathf.DeltaAngle(mFrom.z, mTo.z) * e);
                if (mLocal) transform.localEulerAngles = r; else transform.eulerAngles = r;
                break;
            case Kind.ShakeRotation:
                // Random turns within amount, dying away linearly; back to the start at the end.
                float left = 1f - t;
                transform.localEulerAngles = t >= 1f ? mFrom : new Vector3(
                    mFrom.x + UnityEngine.Random.Range(-mTo.x, mTo.x) * left,
                    mFrom.y + UnityEngine.Random.Range(-mTo.y, mTo.y) * left,
                    mFrom.z + UnityEngine.Random.Range(-mTo.z, mTo.z) * left);
                break;
        }
    }

    void Complete()
    {
        mRunning = false;
        enabled = false;
        Destroy(this);
        string message = mArgs["oncomplete"] as string;
        if (string.IsNullOrEmpty(message)) return;
        GameObject target = mArgs["oncompletetarget"] as GameObject;
        if (target == null) target = gameObject;
        target.SendMessage(message, mArgs["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
    }

    // The easing curves (Robert Penner's equations) for the types the game names, plus iTween's default.
    static float Ease(EaseType type, float t)
    {
        if (t >= 1f) return 1f;
        if (t <= 0f) return 0f;
        switch (type)
        {
            case EaseType.linear: return t;
            case EaseType.easeInBack: { const float s = 1.70158f; return t * t * ((s + 1f) * t - s); }
            case EaseType.easeOutBounce:
                if (t < 1f / 2.75f) return 7.5625f * t * t;
                if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
            case EaseType.easeOutElastic:
                { const float period = 0.3f; return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - period / 4f) * 2 * Math.PI / period)) + 1f; }
            default: return 1f - (float)Math.Pow(2, -10 * t);
        }
    }
}
