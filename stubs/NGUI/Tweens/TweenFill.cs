// Stand-in for NGUI's TweenFill (NGUI not available here): changes the fill amount of the sprite on its object from `from` to `to`.
using UnityEngine;

public class TweenFill : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIBasicSprite mSprite;
    float mValue = 1f;

    UIBasicSprite sprite
    {
        get
        {
            if (mSprite == null) mSprite = GetComponent<UIBasicSprite>();
            return mSprite;
        }
    }

    public float value
    {
        get { return sprite != null ? sprite.fillAmount : mValue; }
        set { mValue = value; if (sprite != null) sprite.fillAmount = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = from + (to - from) * factor; }
}
