/*
 * One level-up choice button. SetData shows a status entry's sprite and comment and stores the
 * entry with a callback; OnClick passes the entry back to that callback.
 */
using UnityEngine;

public class SkillUpgradeItem : MonoBehaviour
{
    public UISprite m_spriteIcon;
    public UILabel m_labelComment;
    private STATUS_DATA m_statusData;
    private DelegateStatusData m_callback;

    public void SetData(STATUS_DATA _statusData, DelegateStatusData _callback)
    {
        m_statusData = _statusData;
        m_callback = _callback;

        m_spriteIcon.spriteName = _statusData.SpriteName;
        m_labelComment.text = _statusData.Comment;
    }

    public void OnClick()
    {        
        m_callback(m_statusData);
    }
}
