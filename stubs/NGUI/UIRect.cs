// Stand-in for NGUI's UIRect (NGUI not available here): the common base of widgets and panels, which carries an alpha.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}
