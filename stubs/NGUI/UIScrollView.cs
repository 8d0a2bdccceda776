// Stand-in for NGUI's UIScrollView (NGUI not available here): ResetPosition scrolls back to where the view started.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    Vector3 mStart;
    bool mStartKept;

    void Awake() { KeepStart(); }

    void KeepStart()
    {
        if (mStartKept) return;
        mStart = transform.localPosition;
        mStartKept = true;
    }

    public void ResetPosition()
    {
        KeepStart();
        transform.localPosition = mStart;
    }
}
