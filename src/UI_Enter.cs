/*
 * A floating prompt that follows a world transform and runs the caller's callback when clicked.
 * SetData stores the two label texts, the target and the callback. Until a target is set, Update
 * does nothing.
 */
using UnityEngine;

public class UI_Enter : MonoBehaviour
{
    public UILabel m_labelComment;
    public UILabel m_labelBtnName;

    Transform m_transform;
    DelegateVoid m_callBack;

	void Update ()
    {
		if(m_transform == null)
        {
            return;
        }

        // The target is projected to screen space by the main camera, raised 30 pixels, and mapped
        // back through the UI camera with z forced to 0.
        Vector3 worldPos = Camera.main.WorldToScreenPoint(m_transform.position);

        worldPos = UICamera.mainCamera.ScreenToWorldPoint(new Vector3(worldPos.x, worldPos.y + 30f, 0f));

        worldPos = new Vector3(worldPos.x, worldPos.y, 0f);

        transform.position = worldPos;
    }

    public void SetData(string _comment, string _btnName, Transform _tr, DelegateVoid _callBack)
    {
        m_labelComment.text = _comment;
        m_labelBtnName.text = _btnName;
        m_transform = _tr;
        m_callBack = _callBack;
    }

    public void OnClickEnter()
    {
        // The callback is invoked with no null check, so SetData must have supplied one before the
        // button is clicked.
        m_callBack();
    }
}
