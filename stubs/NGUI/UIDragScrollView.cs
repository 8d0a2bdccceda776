// Stand-in for NGUI's UIDragScrollView (NGUI not available here): names the scroll view a drag on this object would move.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}
