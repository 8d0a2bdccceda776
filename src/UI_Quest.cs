/*
 * Drives the quest window, which has a daily tab and a normal tab. SetData picks the tab, fills
 * the shared CUIListView with UI_QuestItem rows and selects a quest. Each row's click reaches
 * OnClickItem, which shows that quest's details and reward icons and sets m_finish, which decides
 * whether the finish button can be used. OnClickFinish grants the rewards and updates UserData,
 * then resets the list and calls SetData again so rows, selection and counts are rebuilt from the
 * new state. m_questType, m_index, m_questData and m_userDailyQuest hold the current selection
 * between these calls.
 */
using System.Collections.Generic;
using DB;
using P31;
using UnityEngine;

/***********************************************************************************
 * Parent		: 
 * FileName     : UI_Quest.cs
 * Created Date : 2019.04.26
 * Description  : 퀘스트 관련 UI
 ***********************************************************************************/

public class UI_Quest : UIWindow
{
	public UIScrollView m_scrollView;

	public GameObject m_objItem;			// 퀘스트 버튼
	public GameObject m_objEnable;
	public UILabel m_labelType;				// 타입
	public UILabel m_labelReqeust;			// 요청자
	public UILabel m_labelName;				// 퀘스트 내용
	public UILabel m_labelCount;			// 수량
	public UIGrid m_grid;					// 보상 나오는 그리드

	public GameObject m_objClear;
	public GameObject m_objGetItem;			// 아이템 표시용

	public UISprite[] m_spriteBtn;
	public UISprite m_spriteFinishBtn;

	/// <summary>
	/// List view shared by both tabs. SetData swaps its item-count and row-update delegates on
	/// every tab change, so the delegates read the list of the current tab.
	/// </summary>
	private CUIListView m_cuiListView = new CUIListView();
	private QUEST_TYPE m_questType;
	/// <summary>
	/// Quest Index of the selected quest, not its row position. It is passed to each row so the row
	/// can light its selection effect. In the normal tab, 0 means no quest.
	/// </summary>
	private int m_index;

	/// <summary>
	/// True only while the selected quest can be claimed. OnClickFinish does nothing while it is
	/// false, and the finish button is greyed from it.
	/// </summary>
	private bool m_finish;								// 퀘스트 완료 체크용

	/// <summary>
	/// Daily quests read from the quest DB when the daily tab opens. The normal tab reads
	/// UserData.NormalQuest instead.
	/// </summary>
	private List<QUEST_DATA> m_questList = new List<QUEST_DATA>();	// 퀘스트 저장 리스트
	private QUEST_DATA m_questData;
	/// <summary>
	/// User progress record for the selected daily quest. It is null when the user has no progress
	/// entry for it.
	/// </summary>
	private USER_DAILY_QUEST m_userDailyQuest;

	public void SetData(QUEST_TYPE _questType)
	{
		m_questType = _questType;

		// Highlights the tab button whose position plus one equals the quest type value, for
		// example button 0 for a type of value 1, and greys the others. Both UIButton.normalSprite
		// and spriteName are set so the button keeps its color across its press states.
		for (int i = 0; i < m_spriteBtn.Length; ++i)
		{
			if (i + 1 == (int)m_questType)
			{
				m_spriteBtn[i].GetComponent<UIButton>().normalSprite = "button_orange";
				m_spriteBtn[i].spriteName = "button_orange";
			}
			else
			{
				m_spriteBtn[i].GetComponent<UIButton>().normalSprite = "button_gray";
				m_spriteBtn[i].spriteName = "button_gray";
			}
		}

		switch (m_questType)
		{
			case QUEST_TYPE.DAILY:		// 일일 퀘스트
				// Rows come from the quest DB filtered to daily quests, in DB order.
				m_questList = DataManager.QuestDB.QUEST_DATA.FindAll((QUEST_DATA I) => { return I.QuestType == QUEST_TYPE.DAILY; });
				m_cuiListView.m_Item = m_objItem;
				m_cuiListView.m_ItemList = m_scrollView.gameObject;
				m_cuiListView.OnGetItemCount = () => { return m_questList.Count; };
				m_cuiListView.OnUpdateItem = (int _index, GameObject _go) =>
				{
					// The row gets the quest Index, not the row position, and the current
					// selection to compare against.
					_go.GetComponent<UI_QuestItem>().SetData(QUEST_TYPE.DAILY, (int)m_questList[_index].Index, m_index, OnClickItem);
				};
				m_cuiListView.Init();
				// Selects the daily quest whose Index is 1, or passes 0 when the list is empty.
				if (m_questList.Count > 0)
					OnClickItem(1);
				else
					OnClickItem(0);
				break;
			case QUEST_TYPE.NORMAL:		// 일반 퀘스트
				m_cuiListView.m_Item = m_objItem;
				m_cuiListView.m_ItemList = m_scrollView.gameObject;
				// Normal quests are the ones the user currently holds, so the row count shrinks as
				// quests are finished.
				m_cuiListView.OnGetItemCount = () => { return UserData.Instance.NormalQuest.Count; };
				m_cuiListView.OnUpdateItem = (int _index, GameObject _go) =>
				{
					_go.GetComponent<UI_QuestItem>().SetData(QUEST_TYPE.NORMAL, (int)UserData.Instance.NormalQuest[_index].Index, m_index, OnClickItem);
				};
				m_cuiListView.Init();
				// Selects the first held normal quest by its Index, or clears the detail panel
				// with 0 when none are held.
				if (UserData.Instance.NormalQuest.Count > 0)
					OnClickItem((int)UserData.Instance.NormalQuest[0].Index);
				else
					OnClickItem(0);
				break;

			default: break;
		}
	}

	/// <summary>
	/// Shared click target of every row. It stores the selection, redraws the detail panel for the
	/// current tab, then refreshes the list so the rows redraw their selection effect against the
	/// new m_index.
	/// </summary>
	private void OnClickItem(int _index)
	{
		m_index = _index;
		switch (m_questType)
		{
			case QUEST_TYPE.DAILY:	// 일일 퀘스트
				OnClickDailyItem(_index);
				break;
			case QUEST_TYPE.NORMAL:	// 일반 퀘스트
				OnClickNormalItem(_index);
				break;
		}

		m_cuiListView.Refresh();
	}

	private void OnClickDailyItem(int _index)
	{
		m_finish = false;

		// Looks the quest up by Index in the daily list, not by position.
		m_questData = m_questList.Find((QUEST_DATA I) => { return (int)I.Index == _index; });

		m_labelType.text = "퀘스트 타입 : 일일 퀘스트";
		m_labelReqeust.text = "퀘스트 요청 : 왕국";

		// The name text is a format string that takes the required count. The FINISH mission is
		// the exception: its name is shown as is.
		if (m_questData.MissionType != MISSION_TYPE.FINISH)
		{
			m_labelName.text = string.Format(GlobalValue.DailyQuestName[(int)m_questData.Index], m_questData.Count);
		}
		else
		{
			m_labelName.text = GlobalValue.DailyQuestName[(int)m_questData.Index];
		}

		// Old reward icons are destroyed before new ones are made, so switching quests does not
		// stack icons.
		NGUITools.DestroyChildren(m_grid.transform);

		// RewardType, RewardIndex and RewardCount are parallel lists. Entry i of each describes
		// one reward icon made from the m_objGetItem template.
		for (int i = 0; i < m_questData.RewardType.Count; ++i)
		{
			GameObject obj = Instantiate(m_objGetItem);
			obj.transform.parent = m_grid.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			obj.SetActive(true);
			obj.GetComponent<UI_EquipItem>().SetData(m_questData.RewardType[i], (int)m_questData.RewardIndex[i], (int)m_questData.RewardCount[i], OnClickItemDetail);
		}

		// Reposition lays out the new icons, and ResetPosition scrolls the enclosing view back to
		// its start.
		m_grid.Reposition();
		m_grid.GetComponentInParent<UIScrollView>().ResetPosition();

		m_userDailyQuest = UserData.Instance.DailyQuest.Find((USER_DAILY_QUEST I) => { return (int)I.Index == _index; });

		// No progress record means nothing done yet. It is shown as 0 over the required count,
		// with the clear mark hidden.
		if (m_userDailyQuest == null)
		{
			m_labelCount.text = string.Format("0/{0}", m_questData.Count);
			if (m_objClear.activeSelf)
				m_objClear.SetActive(false);
		}
		else
		{
			// Claimable only when progress has reached the requirement and the reward has not been
			// taken. Example: 5/5 with Finish false sets m_finish, while 3/5, or 5/5 already
			// finished, leaves it false.
			if (m_userDailyQuest.Count >= m_questData.Count)
			{
				if (m_userDailyQuest.Finish == false)
				{
					m_finish = true;
				}
			}

			m_labelCount.text = string.Format("{0}/{1}", m_userDailyQuest.Count, m_questData.Count);
			if (m_objClear.activeSelf != m_userDailyQuest.Finish)
				m_objClear.SetActive(m_userDailyQuest.Finish);
		}

		// The finish button is greyed whenever m_finish is false.
		m_spriteFinishBtn.GrayScale(!m_finish);
	}

	private void OnClickNormalItem(int _index)
	{
		// Index 0 stands for no normal quest. Every label is blanked, the rewards are removed and
		// the button is greyed.
		if (_index == 0)
		{
			m_finish = false;
			m_labelType.text = string.Empty;
			m_labelReqeust.text = string.Empty;
			m_labelName.text = string.Empty;
			m_labelCount.text = string.Empty;
			m_spriteFinishBtn.GrayScale(true);
			NGUITools.DestroyChildren(m_grid.transform);
			return;
		}

		// The held quest is found by Index, and the same Index keys the quest DB. Its NpcIndex
		// gives the requester.
		USER_NORMAL_QUEST userNormalQuest = UserData.Instance.NormalQuest.Find((USER_NORMAL_QUEST I) => { return (int)I.Index == _index; });
		m_questData = DataManager.QuestDB.QUEST_DATA[(int)userNormalQuest.Index];

		// 아이템
		ITEM_DATA itemData = DataManager.ItemDB.ITEM_DATA[(int)m_questData.ItemIndex];

		// 요청인
		NPC_DATA npcData = DataManager.NpcDB.NPC_DATA[(int)userNormalQuest.NpcIndex];

		m_labelType.text = "퀘스트 타입 : 일반 퀘스트";
		var npcName = (string)npcData.NpcName;
		// Line breaks in the NPC name become spaces so the requester fits on one line.
		m_labelReqeust.text = string.Format("요청인 : {0}", npcName.Replace('\n',' '));
		m_finish = false;
		// The [BFFF76FF]...[-] pairs are NGUI color tags around the item name and the required
		// count.
		m_labelName.text =
			$"[BFFF76FF]{itemData.Name}[-]아이템을 [BFFF76FF]{m_questData.Count}[-]개 구하라!";

		// 보상 리스트
		NGUITools.DestroyChildren(m_grid.transform);

		for (int i = 0; i < m_questData.RewardType.Count; ++i)
		{
			GameObject obj = Instantiate(m_objGetItem);
			obj.transform.parent = m_grid.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			obj.SetActive(true);
			obj.GetComponent<UI_EquipItem>().SetData(m_questData.RewardType[i], (int)m_questData.RewardIndex[i], (int)m_questData.RewardCount[i], OnClickItemDetail);
		}

		m_grid.Reposition();
		m_grid.GetComponentInParent<UIScrollView>().ResetPosition();

		// 현재 수량
		int currentItemCount = UserData.Instance.GetItemCount((int)itemData.Index);

		// Progress is the number of the required item the user holds now, not a stored counter.
		// Example: holding 4 of 5 shows 4/5 and leaves the button greyed, while holding 6 shows
		// 6/5 and allows finishing.
		m_labelCount.text = string.Format("{0}/{1}", currentItemCount, m_questData.Count);

		if (currentItemCount >= m_questData.Count)
		{
			m_finish = true;
		}

		m_spriteFinishBtn.GrayScale(!m_finish);
	}

	// 아이템 상세 정보
	private void OnClickItemDetail(REWARD_TYPE _rewardType, int _index)
	{
		// Reward icon callback that opens the item detail window for the clicked reward type and
		// index.
		var window = UIManager.Instance.ShowWindow(UIManager.WindowState.ItemDetail);
		window.GetComponent<UI_ItemDetail>().SetData(_rewardType, _index);
	}

	/// <summary>
	/// Tab button handlers. Each one rebuilds the window for its quest type.
	/// </summary>
	public void OnClickDailyQuest()
	{
		SetData(QUEST_TYPE.DAILY);
	}

	public void OnClickNormalQuest()
	{
		SetData(QUEST_TYPE.NORMAL);
	}

	// 완료 버튼 클릭시
	public void OnClickFinish()
	{
		// 완료 가능한 상태가 아니라면
		if (m_finish == false)
			return;

		if (m_questType == QUEST_TYPE.DAILY)
		{
			// 퀘스트 데이터 - m_questData
			// 유저 퀘스트 데이터 - m_userDailyQuest

			if (m_questData == null || m_userDailyQuest == null)
				return;

			// 최종 보상 체크
			m_finish = true;
			// Setting Finish on the user record is what stops a second claim. When SetData
			// reselects this quest, OnClickDailyItem sees Finish and leaves m_finish false.
			m_userDailyQuest.Finish = true;

			MonoSingleton<NoticeManager>.Instance.ShowMessage("퀘스트 보상을 얻었습니다.");

			// Each reward is granted by its type. CASH and GOLD add to the matching currency, and
			// EXP and STAMINA add their count. ITEM adds RewardCount of the item at RewardIndex.
			// Any other type is skipped.
			for (int i = 0; i < m_questData.RewardType.Count; i++)
			{
				REWARD_TYPE type = m_questData.RewardType[i];

				switch (type)
				{
					case REWARD_TYPE.CASH:
						UserData.Instance.SetCash(CASH_TYPE.CASH, (int)m_questData.RewardCount[i], true);
						break;
					case REWARD_TYPE.GOLD:
						UserData.Instance.SetCash(CASH_TYPE.GOLD, (int)m_questData.RewardCount[i], true);
						break;
					case REWARD_TYPE.EXP:
						UserData.Instance.AddExp((int)m_questData.RewardCount[i]);
						break;
					case REWARD_TYPE.STAMINA:
						UserData.Instance.SetStamina((int)m_questData.RewardCount[i], true);
						break;
					case REWARD_TYPE.ITEM:
						UserData.Instance.SetItemCount((int)m_questData.RewardIndex[i], (int)m_questData.RewardCount[i], true);
						break;
				}
			}

			// When every other daily quest has been claimed, one progress is added to the FINISH
			// mission.
			bool finishCheck = true;
			// FINISH missions are left out of the check. A quest with no user record, or one not
			// yet claimed, stops the loop with finishCheck false.
			for (int i = 0; i < m_questList.Count; i++)
			{
				if (m_questList[i].MissionType == MISSION_TYPE.FINISH)
					continue;
				USER_DAILY_QUEST userDailyQuest = UserData.Instance.DailyQuest.Find((USER_DAILY_QUEST I) => { return (int)I.Index == (int)m_questList[i].Index; });
				if (userDailyQuest == null)
				{
					finishCheck = false;
					break;
				}

				if (!userDailyQuest.Finish)
				{
					finishCheck = false;
					break;
				}
			}

			// 모든 일일 퀘스트 완료
			if (finishCheck)
			{
				// Adds one progress to the FINISH mission record.
				UserData.Instance.SetDailyQuest(MISSION_TYPE.FINISH, 1);
			}
		}
		else
		{
			m_finish = true;

			// 퀘스트에 필요한 아이템 갯수 차감
			// 퀘스트 제거
			// 보상 획득
			USER_NORMAL_QUEST userNormalQuest = UserData.Instance.NormalQuest.Find((USER_NORMAL_QUEST I) => { return (int)I.Index == (int)m_questData.Index; });
			// The held quest, its required items and the matching NPC quest entry are all removed
			// before rewards are granted. The item amount removed is m_questData.Count, the same
			// amount shown as required.
			UserData.Instance.NormalQuest.Remove(userNormalQuest);
			UserData.Instance.SetItemCount((int)m_questData.ItemIndex, (int)m_questData.Count, false);
			USER_NPC_QUEST userNpcQuest = UserData.Instance.NpcQuest.Find((USER_NPC_QUEST I) => { return (int)I.QuestIndex == (int)m_questData.Index; });
			UserData.Instance.NpcQuest.Remove(userNpcQuest);
			MonoSingleton<NoticeManager>.Instance.ShowMessage("퀘스트 보상을 얻었습니다.");
			// Same reward grant as the daily branch.
			for (int i = 0; i < m_questData.RewardType.Count; i++)
			{
				REWARD_TYPE type = m_questData.RewardType[i];

				switch (type)
				{
					case REWARD_TYPE.CASH:
						UserData.Instance.SetCash(CASH_TYPE.CASH, (int)m_questData.RewardCount[i], true);
						break;
					case REWARD_TYPE.GOLD:
						UserData.Instance.SetCash(CASH_TYPE.GOLD, (int)m_questData.RewardCount[i], true);
						break;
					case REWARD_TYPE.EXP:
						UserData.Instance.AddExp((int)m_questData.RewardCount[i]);
						break;
					case REWARD_TYPE.STAMINA:
						UserData.Instance.SetStamina((int)m_questData.RewardCount[i], true);
						break;
					case REWARD_TYPE.ITEM:
						UserData.Instance.SetItemCount((int)m_questData.RewardIndex[i], (int)m_questData.RewardCount[i], true);
						break;
				}
			}
		}

		// 로비에서 사용 중일시 실버 / 스킬캐시 표시 갱신
		if (MonoSingleton<LoadingManager>.Instance.Scene == SCENE_TYPE.Lobby)
			MonoSingleton<TopUIPanel>.Instance.UpdateData();

		// Resets the list view and rebuilds the tab so removed normal quests vanish and the
		// selection, counts and button state match the new UserData.
		m_cuiListView.Reset();
		SetData(m_questType);
	}

	public void OnClickHelp()
	{
		GLink.sharedInstance().executeArticle(9);
	}
}
