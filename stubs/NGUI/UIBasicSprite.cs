// Stand-in for NGUI's UIBasicSprite (NGUI not available here): the fill amount shared by sprites and textures, and the gray state the game's NGUI added.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
    [SerializeField] float mFillAmount = 1f;
    [SerializeField] bool mGray;

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = value < 0f ? 0f : (value > 1f ? 1f : value); }
    }

    /// <summary>True while drawn in gray (the game's own NGUI addition).</summary>
    public bool isGray { get { return mGray; } }

    public void GrayScale(bool gray) { mGray = gray; }
}
