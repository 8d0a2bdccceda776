/*
 * One skill icon in the list: shows the icon, greys it when the skill isn't owned, shows the
 * select effect when its index equals the selected one, and sends its skill index on click.
 */
using UnityEngine;

public class UI_SkillItem : MonoBehaviour
{
	public UITexture m_textureIcon;

	public GameObject m_fxSelect;

	private DelegateInt m_callBack;
	private int m_index;

	public void SetData(SKILL_DATA _skillData, int _index, DelegateInt _callBack)
	{
        m_callBack = _callBack;
        m_index = _skillData.Index;
        m_textureIcon.mainTexture = Resources.Load<Texture>(ResourcePath.PATH_RESOURCE_SKILL_ICON + _skillData.TextureName);
        m_textureIcon.GrayScale(!UserData.Instance.Skill.Contains(_skillData.Index));
        m_fxSelect.SetActive(m_index == _index);
    }

    private void OnClick()
	{
		if (m_callBack != null)
		{
			m_callBack(m_index);
		}
	}
}
