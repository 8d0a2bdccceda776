/*
 * Casting progress bar that moves under a world transform and shows _cur/_max on each Casting
 * call; SetTransform must be called first.
 */
using UnityEngine;

public class CastingUI : MonoBehaviour
{
    private UIProgressBar m_progress;
    private Transform m_transform;

    void Awake()
    {
        m_progress = GetComponent<UIProgressBar>();
    }


    public void SetTransform(Transform _transform)
    {
        m_transform = _transform;
    }

    public void Casting(float _cur, float _max)
    {
        Vector3 pos = Camera.main.WorldToScreenPoint(m_transform.position);
        pos = UICamera.mainCamera.ScreenToWorldPoint(new Vector3(pos.x, pos.y + 30f, 0));

        // The offsets are in UI world units and nudge the bar left and down from the point 30
        // pixels above the target.
        transform.position = new Vector3(pos.x - 0.15f, pos.y - 0.3f, 0f);
        m_progress.value = _cur / _max;
    }
}
