// Stand-in for NGUI's UIProgressBar (NGUI not available here): keeps its value, clamped to 0..1, and moves its thumb along the foreground widget (left edge at 0, right edge at the widget's width).
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    public Transform thumb;
    public UIWidget foregroundWidget;

    [SerializeField] float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            mValue = value < 0f ? 0f : (value > 1f ? 1f : value);
            if (thumb != null && foregroundWidget != null)
                thumb.position = foregroundWidget.transform.TransformPoint(new Vector3(mValue * foregroundWidget.width, 0f, 0f));
        }
    }
}
