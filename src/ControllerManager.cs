using UnityEngine;

/// <summary>
/// The on-screen joystick. A press and drag on it becomes a direction in JoyStick (x and z, at
/// most length 1); TouchCallback hears true when the touch starts and false when it ends.
/// </summary>
public class ControllerManager : MonoBehaviour
{
    public DelegateBool TouchCallback = null;

    /// <summary>
    /// Set while a lobby emote plays; the lobby hero does not walk then.
    /// </summary>
    public bool m_animation = false;

    /// <summary>
    /// How far a drag goes, in screen units, for the full direction.
    /// </summary>
    public float m_radius = 100.0f;

    private Vector3 m_joyStick = Vector3.zero;
    private Vector2 m_drag = Vector2.zero;
    private bool m_press = false;

    /// <summary>
    /// Setting it, as a drag does, starts the touch; setting zero ends it.
    /// </summary>
    public Vector3 JoyStick
    {
        get { return m_joyStick; }
        set
        {
            m_joyStick = Vector3.ClampMagnitude(new Vector3(value.x, 0, value.z), 1.0f);
            SetPress(m_joyStick != Vector3.zero);
        }
    }

    void OnPress(bool _press)
    {
        m_drag = Vector2.zero;
        if (!_press)
        {
            m_joyStick = Vector3.zero;
        }
        SetPress(_press);
    }

    void OnDrag(Vector2 _delta)
    {
        m_drag += _delta;
        m_joyStick = Vector3.ClampMagnitude(new Vector3(m_drag.x, 0, m_drag.y) / m_radius, 1.0f);
    }

    private void SetPress(bool _press)
    {
        if (m_press == _press)
        {
            return;
        }
        m_press = _press;
        if (TouchCallback != null)
        {
            TouchCallback(_press);
        }
    }
}
