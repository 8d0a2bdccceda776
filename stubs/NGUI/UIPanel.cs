// Stand-in for NGUI's UIPanel (NGUI not available here): keeps its depth and alpha; draws nothing.
using UnityEngine;

public class UIPanel : UIRect
{
    public int depth;

    [SerializeField] float mAlpha = 1f;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = value < 0f ? 0f : (value > 1f ? 1f : value); }
    }
}
