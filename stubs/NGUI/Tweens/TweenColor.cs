// Stand-in for NGUI's TweenColor (NGUI not available here): blends the color of the widget on its object (or below it) from `from` to `to`.
using UnityEngine;

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    UIWidget mWidget;
    Color mValue = Color.white;

    UIWidget widget
    {
        get
        {
            if (mWidget == null) mWidget = GetComponent<UIWidget>();
            if (mWidget == null) mWidget = GetComponentInChildren<UIWidget>();
            return mWidget;
        }
    }

    public Color value
    {
        get { return widget != null ? widget.color : mValue; }
        set { mValue = value; if (widget != null) widget.color = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = Color.Lerp(from, to, factor); }
}
