/*
 * A skill compose window. SetData loads the compose recipe and the skill for an id, then shows the
 * icon, name, comment, and owned/required count of the recipe's first material. Getting the skill
 * checks that count and whether the skill is already owned, then runs Effect. Effect plays three
 * half-second effects, calls SetItemCount for the material, adds the skill, calls the callback and
 * closes. m_isPlaying blocks Close while this runs.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class UI_SkillCompose : UIWindow
{
	public UI_EquipItem m_item;
	public UITexture m_textureSkillIcon;
	public UILabel m_labelSkillName;
	public UILabel m_labelSkillComment;
	public UILabel m_labelCount;

	public UI2DSpriteAnimation m_fxLeft;
	public UI2DSpriteAnimation m_fxRight;
	public UI2DSpriteAnimation m_fxArrow;

	private DelegateVoid m_callBack;
	private COMPOSE_DATA m_composeData;
	private int m_itemCount;
	private bool m_isPlaying;

	public void SetData(int _skillId, DelegateVoid _callBack)
	{
		m_isPlaying = false;

		m_callBack = _callBack;

		// The recipe and the skill are both matched on the same id, so ComposeID and the skill
		// Index must agree.
		m_composeData = DataManager.ComposeDB.COMPOSE_DATA.Find(I => I.ComposeID == _skillId);
		SKILL_DATA skillData = DataManager.SkillDB.SKILL_DATA.Find(I => I.Index == _skillId);
		m_itemCount = UserData.Instance.GetItemCount((int)m_composeData.MaterialID[0]);

		m_textureSkillIcon.mainTexture = Resources.Load<Texture>(ResourcePath.PATH_RESOURCE_SKILL_ICON + skillData.TextureName);
		m_labelSkillName.text = skillData.Name;
		m_labelSkillComment.text = skillData.Comment;
		// For example, 3 owned of 5 required shows "3/5".
		m_labelCount.text = string.Format("{0}/{1}", m_itemCount, m_composeData.MaterialCount[0]);

		m_item.SetData((int)m_composeData.MaterialID[0], 0, null);
	}

	public void OnClickGetSkill()
	{
		// Only the first material is checked, against the count read in SetData.
		if ((int)m_composeData.MaterialCount[0] > m_itemCount)
		{
			MonoSingleton<NoticeManager>.Instance.ShowMessage("아이템 개수가 부족합니다.", "UI");
			return;
		}

        if (UserData.Instance.Skill.Contains(m_composeData.ComposeID))
		{
			MonoSingleton<NoticeManager>.Instance.ShowMessage("이미 스킬을 획득하였습니다.", "UI");
			return;
		}

		StartCoroutine("Effect");
	}

	private IEnumerator Effect()
	{
		m_isPlaying = true;

		m_fxLeft.gameObject.SetActive(true);

		// The left effect is shown, then the arrow, then the right, with each replacing the one
		// before after 0.5 s, about 1.5 s in total.
		yield return new WaitForSeconds(0.5f);

		m_fxArrow.gameObject.SetActive(true);
		m_fxLeft.gameObject.SetActive(false);

		yield return new WaitForSeconds(0.5f);

		m_fxRight.gameObject.SetActive(true);
		m_fxArrow.gameObject.SetActive(false);

		yield return new WaitForSeconds(0.5f);

		m_fxRight.gameObject.SetActive(false);

		UserData.Instance.SetItemCount((int)m_composeData.MaterialID[0], (int)m_composeData.MaterialCount[0], false);
		UserData.Instance.Skill.Add(m_composeData.ComposeID);

		if (m_callBack != null)
		{
			// The callback runs before the window hides, so the caller can refresh while the skill
			// is already in the list.
			m_callBack();
		}

		UIManager.Instance.HideWindow();

		m_isPlaying = false;
	}

	public void OnClickClose()
	{
		if (m_isPlaying)
		{
			return;
		}

		UIManager.Instance.HideWindow();
	}
}
