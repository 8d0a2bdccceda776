/*
 * One entry in the skill picker list: it shows a skill icon, marks itself when its skill is the
 * selected one, and hands its skill back through the callback on click.
 */
using UnityEngine;

public class UI_SkillSelectItem : MonoBehaviour 
{
    public UITexture        m_textureIcon;
    public GameObject       m_fxSelect;

    SKILL_DATA              m_skillData;
    DelegateSkillData       m_callBack;

    public void SetData(SKILL_DATA _skillData, int _index, DelegateSkillData _callBack)
    {
        m_skillData = _skillData;
        m_callBack = _callBack;

        m_textureIcon.mainTexture = Resources.Load<Texture>(ResourcePath.PATH_RESOURCE_SKILL_ICON + _skillData.TextureName);

        // Checked on every SetData, so a list refresh moves the mark.
        m_fxSelect.SetActive( _skillData.Index == _index );
    }

    public void OnClick()
    {
        if(m_callBack == null)
        {
            return;
        }

        m_callBack( m_skillData );
    }
}
