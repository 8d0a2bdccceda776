// Stand-in for NGUI's UIProgressBar (NGUI not available here): keeps its value, clamped to 0..1.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    [SerializeField] float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set { mValue = value < 0f ? 0f : (value > 1f ? 1f : value); }
    }
}
