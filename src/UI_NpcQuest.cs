/*
 * Quest window for one NPC. SetData chooses between the accept panel and the in-progress panel,
 * reuses the quest already rolled for this NPC or rolls one through GetQuest, then fills the text
 * and a grid of reward entries. OnClickYes either accepts the quest or, when it is already
 * accepted, checks the required item count, takes the items, clears both quest records and grants
 * each reward. OnClickRefresh spends 5 cash to discard the rolled quest and roll again, and
 * OnClickCancel drops the accepted quest.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_NpcQuest : UIWindow
{
	public UILabel m_labelNpcName;
	public UILabel m_labelComment;

	public UIGrid m_grid;

	public GameObject m_objItem;

	public GameObject m_objEnable;
	public GameObject m_objQuest;

	/// <summary>
	/// SetData fills these and every click handler reads them, so SetData must run before any
	/// handler.
	/// </summary>
	NPC_DATA m_npcData;

	NPC_QUEST_DATA m_npcQuestData;
	QUEST_DATA m_questData;
	ITEM_DATA m_itemData;

	public void SetData(int _index)
	{
		// _index is the NPC index; a normal quest stored under it means the quest was already
		// accepted, so the in-progress panel shows.
		if (UserData.Instance.ExistNormalQuest(_index) == false)
		{
			m_objEnable.SetActive(true);
			m_objQuest.SetActive(false);
		}
		else
		{
			m_objEnable.SetActive(false);
			m_objQuest.SetActive(true);
		}

		m_npcData = DataManager.NpcDB.NPC_DATA[_index];

		// The rolled quest is stored per NPC, so reopening the window shows the same quest until
		// it is completed or refreshed.
		if (UserData.Instance.ExistNpcQuest(m_npcData.Index) == false)
		{
			GetQuest();
		}
		else
		{
			USER_NPC_QUEST userNpcQuest = UserData.Instance.GetNpcQuest(m_npcData.Index);
			m_questData = DataManager.QuestDB.QUEST_DATA[userNpcQuest.QuestIndex];
			m_itemData = DataManager.ItemDB.ITEM_DATA[m_questData.ItemIndex];
		}

		string npcName = m_npcData.NpcName;
		// Line breaks in the NPC name are turned into spaces so the name shows on one line.
		m_labelNpcName.text = string.Format("요청인 : [BFFF76FF]{0}[-]", npcName.Replace('\n', ' '));
		m_labelComment.text = string.Format("[BFFF76FF]{0}[-]아이템을 [BFFF76FF]{1}[-]개 구하라!", m_itemData.Name, m_questData.Count);

		// Old reward entries are destroyed before rebuilding; RewardType, RewardIndex and
		// RewardCount are parallel lists read at the same position.
		NGUITools.DestroyChildren(m_grid.transform);

		for(int i = 0; i < m_questData.RewardType.Count; ++i)
		{
			GameObject obj = Instantiate(m_objItem);
			obj.transform.parent = m_grid.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			obj.SetActive(true);

			obj.GetComponent<UI_EquipItem>().SetData(m_questData.RewardType[i], m_questData.RewardIndex[i], m_questData.RewardCount[i], OnClickItemDetail);
		}

		m_grid.Reposition();
		m_grid.GetComponentInParent<UIScrollView>().ResetPosition();
	}

	void GetQuest()
	{
		// The NPC row's Value selects this NPC's quest pool.
		m_npcQuestData = DataManager.NpcDB.NPC_QUEST_DATA[m_npcData.Value];

		// A random one of the quests the user's level allows (the first quest when none does).
		List<int> fits = new List<int>();
		for (int i = 0; i < m_npcQuestData.QuestIndex.Count; i++)
			if ((int)m_npcQuestData.QuestLevel[i] <= (int)UserData.Instance.Level)
				fits.Add(i);
		// With pool levels 1, 3 and 5 and user level 4, fits is {0, 1}, and one of those two
		// positions is picked.
		int questIndex = fits.Count > 0 ? fits[Random.Range(0, fits.Count)] : 0;

		m_questData = DataManager.QuestDB.QUEST_DATA[m_npcQuestData.QuestIndex[questIndex]];
		m_itemData = DataManager.ItemDB.ITEM_DATA[m_questData.ItemIndex];

		// Recording the roll lets a later SetData restore it instead of rolling again.
		UserData.Instance.SetNpcQuest(m_npcData.Index, m_questData.Index);
	}

	public void OnClickYes()
	{
		if(UserData.Instance.ExistNormalQuest(m_npcData.Index) == false)
		{
			MonoSingleton<NoticeManager>.Instance.ShowMessage("퀘스트 수락했습니다.", "UI");
			UserData.Instance.SetNormalQuest(m_npcData.Index, m_questData.Index);
			UIManager.Instance.HideWindow();
		}
		else
		{
			UIManager.Instance.HideWindow();

			USER_NORMAL_QUEST userNormalQuest = UserData.Instance.NormalQuest.Find(I => I.Index == m_questData.Index);
			
			// The quest is complete once the held count reaches the required count; for example, 5
			// required and 7 held passes.
			if (m_questData.Count <= UserData.Instance.GetItemCount(m_questData.ItemIndex))
			{
				// Both the accepted quest and the rolled quest are removed, so the next SetData
				// for this NPC rolls a fresh one.
				UserData.Instance.NormalQuest.Remove(userNormalQuest);
				UserData.Instance.SetItemCount(m_questData.ItemIndex, m_questData.Count, false);

				USER_NPC_QUEST userNpcQuest = UserData.Instance.NpcQuest.Find(I => I.NpcIndex == m_npcData.Index);

				UserData.Instance.NpcQuest.Remove(userNpcQuest);

				UIManager.Instance.HideWindow();

				MonoSingleton<NoticeManager>.Instance.ShowMessage("퀘스트 보상을 얻었습니다.", "UI");

				for (int i = 0; i < m_questData.RewardType.Count; ++i)
				{
                    // Each reward position is applied by its type; ITEM is the only type that
                    // reads RewardIndex.
                    switch (m_questData.RewardType[i])
                    {
						case REWARD_TYPE.CASH:
							{
								UserData.Instance.SetCash(CASH_TYPE.CASH, m_questData.RewardCount[i], true);
								break;
							}
						case REWARD_TYPE.GOLD:
							{
								UserData.Instance.SetCash(CASH_TYPE.GOLD, m_questData.RewardCount[i], true);
								break;
							}
						case REWARD_TYPE.EXP:
							{
								UserData.Instance.AddExp(m_questData.RewardCount[i]);
								break;
							}
						case REWARD_TYPE.STAMINA:
							{
								UserData.Instance.SetStamina(m_questData.RewardCount[i], true);
								break;
							}
						case REWARD_TYPE.ITEM:
							{
								UserData.Instance.SetItemCount(m_questData.RewardIndex[i], m_questData.RewardCount[i], true);
								break;
							}
					}
				}

				MonoSingleton<TopUIPanel>.Instance.UpdateData();
			}
			else
			{
				MonoSingleton<NoticeManager>.Instance.ShowMessage("퀘스트 조건을 만족하지 못했습니다.", "UI");
			}
		}
	}

	public void OnClickCancel()
	{
		USER_NORMAL_QUEST userNormalQuest = UserData.Instance.NormalQuest.Find(I => I.Index == m_questData.Index);
		UserData.Instance.NormalQuest.Remove(userNormalQuest);

		UIManager.Instance.HideWindow();
	}

	public void OnClickRefresh()
	{
		// A refresh costs 5 cash; with less, the shortfall notice shows and nothing changes.
		if (UserData.Instance.GetCash(CASH_TYPE.CASH) < 5)
		{
			GlobalValue.LackCashMessage(CASH_TYPE.CASH, "UI");
			return;
		}

		UserData.Instance.SetCash(CASH_TYPE.CASH, 5, false);

		MonoSingleton<NoticeManager>.Instance.ShowMessage("퀘스트를 갱신하였습니다.", "UI");

		USER_NPC_QUEST userNpcQuest = UserData.Instance.NpcQuest.Find(I => I.NpcIndex == m_npcData.Index);

		// Removing the rolled quest makes the SetData call below go through GetQuest and roll
		// anew; an accepted quest record is left as is.
		UserData.Instance.NpcQuest.Remove(userNpcQuest);

		SetData(m_npcData.Index);

		MonoSingleton<TopUIPanel>.Instance.UpdateData();
	}

	/// <summary>
	/// Given to each reward entry; opens the item detail window over this one for the tapped
	/// reward.
	/// </summary>
	void OnClickItemDetail(REWARD_TYPE _rewardType, int _index)
	{
		UIWindow window = UIManager.Instance.ShowWindow(UIManager.WindowState.ItemDetail, false);
		window.GetComponent<UI_ItemDetail>().SetData(_rewardType, _index);
	}
}
