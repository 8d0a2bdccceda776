/*
 * A skill browser panel. A collapsible dropdown of job names (JobName entries 2 to 4) picks a job,
 * and that job's level-1 skills fill a list of UI_SkillItem rows. Picking a row shows its name,
 * comment and icon and records its index. Get Skill hands that index to the compose window, with
 * Refresh as the callback so the grey-out updates afterwards. Sell Skill opens the sell window.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class UI_SkillInfo : MonoBehaviour
{
	public UILabel m_labelJobName;

	public GameObject m_objJobListBorder;
	public GameObject m_objLabelItem;

	public UIScrollView m_scrollView;
	public GameObject m_objSkillItem;

	public UILabel m_labelSkillName;
	public UILabel m_labelComment;
    public UITexture m_textureIcon;

	private int m_index;
	private JOB_TYPE m_jobType;
	private bool m_jobChangeEnable;

	private CUIListView m_cuiListView = new CUIListView();

	private List<SKILL_DATA> m_skillList = new List<SKILL_DATA>();

	// Use this for initialization
	void Start ()
	{
		// This starts as true so that the OnClickJobChange(2) call at the end of Start flips it to
		// false, which collapses the dropdown.
		m_jobChangeEnable = true;

		for (int i = 2; i < 5; i++)
		{
			GameObject item = Instantiate(m_objLabelItem);
			item.SetActive(true);
			item.transform.parent = m_objJobListBorder.transform;
			item.transform.localScale = Vector3.one;
			// Labels are stacked 40 units apart: i=2 sits at -90, 3 at -130 and 4 at -170.
			item.transform.localPosition = new Vector3(0.0f, -90.0f + (i - 2) * (-40.0f), 0.0f);

			item.GetComponent<UILabel>().text = GlobalValue.JobName[i];
			// Each label's click calls OnClickJobChange by name, with its own i as the int
			// argument.
			EventDelegate ev = new EventDelegate(this, "OnClickJobChange");
            EventDelegate.Parameter param = new EventDelegate.Parameter();
            param.value = i;
            param.expectedType = typeof(int);
            ev.parameters[0] = param;
			EventDelegate.Add(item.GetComponent<UIButton>().onClick, ev);
		}

		OnClickJobChange(2);
	}

	void OnClickJobChange(int _index)
	{
		m_labelJobName.text = GlobalValue.JobName[_index];

		// The job index is cast directly to JOB_TYPE, so the enum values must match the JobName
		// positions.
		m_jobType = (JOB_TYPE)_index;

		SetSkill();

		OnClickJobChangeEnable();
	}

	public void OnClickJobChangeEnable()
	{
		m_jobChangeEnable = !m_jobChangeEnable;

		if (m_jobChangeEnable)
		{
			// Scaling y to 1 opens the dropdown and 0 collapses it, over 0.2 s.
			iTween.ScaleTo(m_objJobListBorder, iTween.Hash("y", 1.0f, "islocal", true, "time", 0.2f));
		}
		else
		{
			iTween.ScaleTo(m_objJobListBorder, iTween.Hash("y", 0.0f, "islocal", true, "time", 0.2f));
		}
	}

	public void SetSkill()
	{
		m_skillList.Clear();

		for (int i = 0, count = DataManager.SkillDB.SKILL_DATA.Count; i < count; i++)
		{
			if (DataManager.SkillDB.SKILL_DATA[i].JobType == m_jobType && (int)DataManager.SkillDB.SKILL_DATA[i].Level == 1)
			{
				m_skillList.Add(DataManager.SkillDB.SKILL_DATA[i]);
			}
		}

		m_cuiListView.m_Item = m_objSkillItem;
		m_cuiListView.m_ItemList = m_scrollView.gameObject;
		m_cuiListView.OnGetItemCount = OnGetItemCount;
		m_cuiListView.OnUpdateItem = OnUpdateItem;

		m_cuiListView.Init();

		// The first matching skill is shown by default, so the job must have at least one level-1
		// skill.
		OnUpdateSkill((int)m_skillList[0].Index);
	}

	private void OnUpdateItem(int _index, GameObject _go)
	{
		_go.GetComponent<UI_SkillItem>().SetData(m_skillList[_index], m_index, OnUpdateSkill);
	}

	private int OnGetItemCount()
	{
		return m_skillList.Count;
	}

	private void OnUpdateSkill(int _index)
	{
		m_index = _index;

		// The skill's Index is used as a list position, so each SKILL_DATA entry's Index must
		// equal its position.
		SKILL_DATA data = DataManager.SkillDB.SKILL_DATA[_index];
		m_labelSkillName.text = data.Name;
		m_labelComment.text = data.Comment;

		m_textureIcon.mainTexture = Resources.Load<Texture>(ResourcePath.PATH_RESOURCE_SKILL_ICON + data.TextureName);

		m_cuiListView.Refresh();
	}

	public void OnClickGetSkill()
	{
        // The compose window opens only for skills the user does not own yet.
        if (!UserData.Instance.Skill.Contains(m_index))
		{
			UIWindow uiSkillCompose = UIManager.Instance.ShowWindow(UIManager.WindowState.SkillCompose);
            uiSkillCompose.GetComponent<UI_SkillCompose>().SetData(m_index, Refresh);
		}
	}

	public void OnClickSellSkill()
	{
		UIWindow uiSellSkill = UIManager.Instance.ShowWindow(UIManager.WindowState.SellSkill);
		uiSellSkill.GetComponent<UI_SellSkill>().SetData(UI_SellSkill.BUTTON_TYPE.SELL);
	}

	private void Refresh()
	{
		m_cuiListView.Refresh();
	}
}
