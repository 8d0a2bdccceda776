// Stand-in for NGUI's UIWidget (NGUI not available here): keeps color, alpha, size and depth; draws nothing.
using UnityEngine;

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;
    public int depth;

    public override float alpha
    {
        get { return color.a; }
        set { color = new Color(color.r, color.g, color.b, value); }
    }
}
