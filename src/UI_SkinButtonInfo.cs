/*
 * One skin slot button: its label is the 1-based slot number (index 0 shows "1"), its sprite is
 * orange for the selected skin and gray otherwise, and a click sends its index.
 */
using UnityEngine;

public class UI_SkinButtonInfo : MonoBehaviour
{
	public UISprite m_spriteBtnIcon;
	public UIButton m_buttonIcon;
	public UILabel m_labelName;

	private int m_index;

	private DelegateInt m_callback;

	public void SetData(int _index, DelegateInt _callback)
	{
		m_index = _index;
		m_callback = _callback;

		m_labelName.text = (_index + 1).ToString();

		if (UserData.Instance.SelectSkinIndex == m_index)
		{
			m_spriteBtnIcon.spriteName = "button_orange";
			m_buttonIcon.normalSprite = "button_orange";
		}
		else
		{
			m_spriteBtnIcon.spriteName = "button_gray";
			m_buttonIcon.normalSprite = "button_gray";
		}
	}

	private void OnClick()
	{
		// There is no null check, so SetData must have supplied a callback before any click.
		m_callback(m_index);
	}
}
