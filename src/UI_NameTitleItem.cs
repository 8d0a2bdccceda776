/*
 * One row in the title list: shows a title's name, highlights it when its index equals the
 * selected index, and sends its title index on click.
 */
using UnityEngine;

public class UI_NameTitleItem : MonoBehaviour
{
	public UILabel m_labelName;
	public GameObject m_objSelect;

	private int m_index;

	private DelegateInt m_callback;

	public void SetData(NAME_TITLE_DATA _nameTitle, int _index, DelegateInt _callback)
	{
		m_labelName.text = _nameTitle.Name;

		m_index = (int)_nameTitle.Index;

		m_callback = _callback;

		m_objSelect.SetActive((int)_nameTitle.Index == _index);
	}

	public void OnClickItem()
	{
		if (m_callback == null)
		{
			return;
		}

		m_callback(m_index);
	}
}
