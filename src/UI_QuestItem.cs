/*
 * Draws one row of the quest list for UI_Quest. SetData fills the row from the quest DB entry
 * keyed by the quest Index it is given and builds its reward icons. It lights the selection effect
 * when that Index matches the selected one. Clicking the row passes the same Index back through
 * the callback given in SetData.
 */
using UnityEngine;
using DB;

/***********************************************************************************
 * Parent		: UI_QuestWindow
 * FileName     : UI_QuestItem.cs
 * Created Date : 2019.04.25
 * Description  : 퀘스트 UI에 사용되는 퀘스트 버튼 관리
 ***********************************************************************************/

public class UI_QuestItem : MonoBehaviour
{
	public GameObject m_objClear;			// 클리어 표시용
	public GameObject m_objFxSelect;
	public UILabel m_labelName;
	public UILabel m_labelCount;
	public UIGrid m_grid;
	public GameObject m_objItem;

	/// <summary>
	/// Quest Index of this row, returned to the parent on click.
	/// </summary>
	private int m_index;
	private DelegateInt m_callBack;

	public void SetData(QUEST_TYPE _type, int _index, int _selectIndex, DelegateInt _callBack)
	{
		m_index = _index;

		// SetActive only runs when the selection state changes.
		if (m_objFxSelect.activeSelf != (_index == _selectIndex))
			m_objFxSelect.SetActive((_index == _selectIndex));

		m_callBack = _callBack;

		switch (_type)
		{
			case QUEST_TYPE.DAILY:	// 일일 퀘스트
				QUEST_DATA data = DataManager.QuestDB.QUEST_DATA[m_index];
				// FINISH mission names take no count. The others have the required count formatted
				// in.
				if (data.MissionType != MISSION_TYPE.FINISH)
				{
					m_labelName.text = string.Format(GlobalValue.DailyQuestName[(int)data.Index], data.Count);
				}
				else
				{
					m_labelName.text = GlobalValue.DailyQuestName[(int)data.Index];
				}

				// 클리어
				USER_DAILY_QUEST userDailyQuest = UserData.Instance.DailyQuest.Find((USER_DAILY_QUEST I) => { return (int)I.Index == _index; });
				// Progress and the clear mark come from the user's daily record. If there is no
				// record, progress is 0 and no mark is shown.
				if (userDailyQuest == null)
				{
					m_labelCount.text = string.Format("0/{0}", data.Count);
					if (m_objClear.activeSelf)
						m_objClear.SetActive(false);
				}
				else
				{
					m_labelCount.text = string.Format("{0}/{1}", userDailyQuest.Count, data.Count);
					if (m_objClear.activeSelf != userDailyQuest.Finish)
						m_objClear.SetActive(userDailyQuest.Finish);
				}

				// Old icons are destroyed first so repeated updates of this row do not stack
				// icons. Entry i of the three reward lists makes one icon.
				NGUITools.DestroyChildren(m_grid.transform);
				for (int i = 0; i < data.RewardType.Count; ++i)
				{
					GameObject obj = Instantiate(m_objItem);
					obj.transform.parent = m_grid.transform;
					obj.transform.localPosition = Vector3.zero;
					obj.transform.localScale = Vector3.one;
					obj.SetActive(true);
					obj.GetComponent<UI_EquipItem>().SetData(data.RewardType[i], (int)data.RewardIndex[i], (int)data.RewardCount[i], OnClickItemDetail);
				}
				m_grid.Reposition();
				m_grid.GetComponentInParent<UIScrollView>().ResetPosition();
				break;
			case QUEST_TYPE.NORMAL:	// 일반 퀘스트
				{
					QUEST_DATA _data = DataManager.QuestDB.QUEST_DATA[m_index];

					ITEM_DATA itemData = DataManager.ItemDB.ITEM_DATA[(int)_data.ItemIndex];

					m_labelName.text =
						$"[BFFF76FF]{itemData.Name}[-]아이템을 [BFFF76FF]{_data.Count}[-]개 구하라!";

					// Normal progress is the held count of the required item. For example, 2 held
					// of 5 needed shows 2/5.
					int currentItemCount = UserData.Instance.GetItemCount((int)itemData.Index);

					m_labelCount.text = string.Format("{0}/{1}", currentItemCount, _data.Count);

					NGUITools.DestroyChildren(m_grid.transform);
					for (int i = 0; i < _data.RewardType.Count; ++i)
					{
						GameObject obj = Instantiate(m_objItem);
						obj.transform.parent = m_grid.transform;
						obj.transform.localPosition = Vector3.zero;
						obj.transform.localScale = Vector3.one;
						obj.SetActive(true);
						obj.GetComponent<UI_EquipItem>().SetData(_data.RewardType[i], (int)_data.RewardIndex[i], (int)_data.RewardCount[i], OnClickItemDetail);
					}
					m_grid.Reposition();
					m_grid.GetComponentInParent<UIScrollView>().ResetPosition();
					break;
				}
			default: break;
		}
	}

	// 아이템 상세 정보
	private void OnClickItemDetail(REWARD_TYPE _rewardType, int _index)
	{
		var window = UIManager.Instance.ShowWindow(UIManager.WindowState.ItemDetail);
		window.GetComponent<UI_ItemDetail>().SetData(_rewardType, _index);
	}

	public void OnClickItem()
	{
		// m_callBack is only set by SetData, so the row must be set before it is clicked.
		m_callBack(m_index);
	}
}
