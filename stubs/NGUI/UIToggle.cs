// Stand-in for NGUI's UIToggle (NGUI not available here): keeps whether it is checked.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    public bool value;
}
