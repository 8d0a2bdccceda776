// Stand-in for NGUI's UI2DSpriteAnimation (NGUI not available here): steps through its frames at the frame rate; plays while enabled.
using UnityEngine;

public class UI2DSpriteAnimation : MonoBehaviour
{
    public int framerate = 20;
    public bool loop = true;
    public bool ignoreTimeScale = true;
    public Sprite[] frames;

    int mIndex;
    float mElapsed;

    public bool isPlaying { get { return enabled; } }

    /// <summary>Index of the frame on show.</summary>
    public int frameIndex { get { return mIndex; } }

    public void Play()
    {
        if (frames == null || frames.Length == 0) return;
        if (!enabled && !loop && mIndex >= frames.Length - 1) mIndex = 0;
        mElapsed = 0f;
        enabled = true;
    }

    void Update()
    {
        if (frames == null || frames.Length == 0 || framerate <= 0) { enabled = false; return; }
        mElapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        float frameTime = 1f / framerate;
        while (mElapsed >= frameTime)
        {
            mElapsed -= frameTime;
            if (mIndex + 1 < frames.Length) mIndex++;
            else if (loop) mIndex = 0;
            else { enabled = false; return; }
        }
    }
}
