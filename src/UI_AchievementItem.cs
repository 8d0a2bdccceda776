/*
 * Fills one achievement row and completes it. SetData picks a title and a "have/need" progress
 * text from the terms type, then builds one reward icon per reward entry in the grid.
 * OnClickFinish checks progress again, marks the achievement finished through UserData, has the
 * owning panel rebuild its list for the same achievement type, and then grants each reward. The
 * panel reference stored by SetData is the only link back to the list, so SetData must run before
 * OnClickFinish.
 */
using UnityEngine;

public class UI_AchievementItem : MonoBehaviour
{
	public UILabel m_labelTitle;
	public UILabel m_labelCount;
	public UIGrid m_grid;
	public GameObject m_objItem;

	/// <summary>
	/// Row shown by this item. SetData sets it, and OnClickFinish reads it again when the finish
	/// button is pressed.
	/// </summary>
	private ACHIEVEMENT_DATA m_achievementData;
	private UI_AchievementPanel m_achievementPanel;
	/*=========================================================================================================*/
	/*                                                  Public, Protected                                        */
	/*=========================================================================================================*/
	public void SetData(ACHIEVEMENT_DATA _achievementData , UI_AchievementPanel _achievementPanel)
	{
		m_achievementData = _achievementData;
        m_achievementPanel = _achievementPanel;
		// The panel's list view reuses this object for different rows, so reward icons from the
		// previous row are removed before new ones are built.
		NGUITools.DestroyChildren (m_grid.transform);

		switch (m_achievementData.TermsType) 
		{
		case ACHIEVEMENT_TERMS_TYPE.GET_ITEM:
			m_labelTitle.text = string.Format ("[BFFF76FF]{0}[-]아이템 구하기" , DataManager.ItemDB.ITEM_DATA [(int)m_achievementData.ValueIndex].Name);
			// GET_ITEM progress comes from the live inventory count of the item at ValueIndex.
			// Every other terms type reads a counter stored per achievement Index.
			m_labelCount.text = string.Format ("{0}/{1}", UserData.Instance.GetItemCount ((int)m_achievementData.ValueIndex), m_achievementData.Count);
			break;
		case ACHIEVEMENT_TERMS_TYPE.BATTLE_ENTER:
			m_labelTitle.text = string.Format ("[BFFF76FF]아무 전투나 {0}[-]회 입장하기", m_achievementData.Count);
			m_labelCount.text = string.Format ("{0}/{1}", UserData.Instance.GetAchievementDataCount ((int)m_achievementData.Index), m_achievementData.Count);
			break;
		case ACHIEVEMENT_TERMS_TYPE.USE_POTION:
			m_labelTitle.text = string.Format ("[BFFF76FF]아무 물약이나 {0}회[-] 사용하기", m_achievementData.Count);
			m_labelCount.text = string.Format ("{0}/{1}", UserData.Instance.GetAchievementDataCount ((int)m_achievementData.Index), m_achievementData.Count);
			break;
		case ACHIEVEMENT_TERMS_TYPE.COMPOSE_COUNT:
			m_labelTitle.text = string.Format ("[BFFF76FF]조합 {0}회[-] 하기", m_achievementData.Count);
			m_labelCount.text = string.Format ("{0}/{1}", UserData.Instance.GetAchievementDataCount ((int)m_achievementData.Index), m_achievementData.Count);
			break;
		case ACHIEVEMENT_TERMS_TYPE.FISHING_COUNT:
			m_labelTitle.text = string.Format ("[BFFF76FF]낚시 {0}회[-] 하기", m_achievementData.Count);
			m_labelCount.text = string.Format ("{0}/{1}", UserData.Instance.GetAchievementDataCount ((int)m_achievementData.Index), m_achievementData.Count);
			break;
		case ACHIEVEMENT_TERMS_TYPE.USE_CASH:
			// ValueIndex is cast to a CASH_TYPE here, and it chooses whether the goal is worded in
			// cash or in gold.
			switch ((CASH_TYPE)(int)m_achievementData.ValueIndex) 
			{
			case CASH_TYPE.CASH:
				m_labelTitle.text = string.Format ("[BFFF76FF]{0} 캐시[-] 소모하기!", m_achievementData.Count);
				break;
			case CASH_TYPE.GOLD:
				m_labelTitle.text = string.Format ("[BFFF76FF]{0} 골드[-] 소모하기!", m_achievementData.Count);
				break;
			}
			m_labelCount.text = string.Format ("{0}/{1}", UserData.Instance.GetAchievementDataCount ((int)m_achievementData.Index), m_achievementData.Count);
			break;
		}

		// RewardType, RewardIndex and RewardCount are read at the same position, so entry i of
		// each list together describes one reward.
		for (int i = 0; i < m_achievementData.RewardType.Count; i++) 
		{
			GameObject obj = Instantiate (m_objItem);
			obj.transform.parent = m_grid.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			// Each copy is activated before UI_EquipItem fills it. The callback it receives opens
			// the detail window for that reward.
			obj.SetActive (true);
			obj.GetComponent<UI_EquipItem> ().SetData (m_achievementData.RewardType [i], (int)m_achievementData.RewardIndex [i], (int)m_achievementData.RewardCount [i], OnClickItemDetail);
		}
		// Reposition lays out the new children, and ResetPosition on the enclosing scroll view
		// brings the reward strip back to its start.
		m_grid.Reposition ();
		m_grid.GetComponentInParent<UIScrollView> ().ResetPosition ();
	}

	/// <summary>
	/// Opens the item detail window and passes on the reward type and index that the clicked icon
	/// reported.
	/// </summary>
	private void OnClickItemDetail(REWARD_TYPE _rewardType , int _index)
	{
		UIWindow window = UIManager.Instance.ShowWindow (UIManager.WindowState.ItemDetail) ;
		window.GetComponent<UI_ItemDetail> ().SetData (_rewardType, _index);
	}

	public void OnClickFinish()
	{
		switch (m_achievementData.TermsType) 
		{
		case ACHIEVEMENT_TERMS_TYPE.GET_ITEM:
			// Example: with Count 5 and 3 in the inventory, the check fails and nothing changes.
			// With 5 or more, completion goes on.
			if (UserData.Instance.GetItemCount ((int)m_achievementData.ValueIndex) < (int)m_achievementData.Count) 
			{
				MonoSingleton<NoticeManager>.Instance.ShowMessage("재료가 부족합니다.");
				return;
			}
			// The achievement is marked done, and then Count items are removed. The flag is false
			// here, where reward grants below pass true, so the required items are spent on
			// completion.
			UserData.Instance.SetAchievementData ((int)m_achievementData.Index, true);
			UserData.Instance.SetItemCount ((int)m_achievementData.ValueIndex, (int)m_achievementData.Count, false);
            // The panel is rebuilt before rewards are granted. SetAchievementData now skips this
            // finished entry and shows the next step of its chain, if there is one.
            m_achievementPanel.SetData(m_achievementData.Type);

            MonoSingleton<NoticeManager>.Instance.ShowMessage("업적 달성 !");
			// Reward types not listed in the switch grant nothing.
			for(int j = 0; j < m_achievementData.RewardType.Count; j++)
			{
				switch (m_achievementData.RewardType[j])
				{
					case REWARD_TYPE.CASH:
						UserData.Instance.SetCash(CASH_TYPE.CASH, (int)m_achievementData.RewardCount[j], true);
						break;
					case REWARD_TYPE.GOLD:
						UserData.Instance.SetCash(CASH_TYPE.GOLD, (int)m_achievementData.RewardCount[j], true);
						break;
					case REWARD_TYPE.EXP:
						UserData.Instance.AddExp((int)m_achievementData.RewardCount[j]);
						break;
					case REWARD_TYPE.STAMINA:
						UserData.Instance.SetStamina((int)m_achievementData.RewardCount[j] , true);
						break;
					case REWARD_TYPE.ITEM:
						UserData.Instance.SetItemCount((int)m_achievementData.RewardIndex[j], (int)m_achievementData.RewardCount[j], true);
						break;
					case REWARD_TYPE.NAMETITLE:
						UserData.Instance.SetTitle((int)m_achievementData.RewardIndex[j]);
						break;
				}
			}

            // The top bar is refreshed only when the current scene is the lobby.
            if (MonoSingleton<LoadingManager>.Instance.Scene == SCENE_TYPE.Lobby)
                MonoSingleton<TopUIPanel>.Instance.UpdateData();
			break;
		default:
			// Non-item goals compare the stored counter with Count. A missing record counts as no
			// progress, and the completion is refused.
			USER_ACHIEVEMENT data =  UserData.Instance.GetAchievementData ((int)m_achievementData.Index);
			if (data == null || (int)data.Count < (int)m_achievementData.Count) 
			{
				MonoSingleton<NoticeManager>.Instance.ShowMessage("조건에 맞지 않습니다.");
				return;
			}
			// Same completion sequence as the item case, but without the item cost.
			UserData.Instance.SetAchievementData ((int)m_achievementData.Index, true);
			m_achievementPanel.SetData(m_achievementData.Type);

			MonoSingleton<NoticeManager>.Instance.ShowMessage("업적 달성 !");
			for(int j = 0; j < m_achievementData.RewardType.Count; j++)
			{
				switch (m_achievementData.RewardType[j])
				{
					case REWARD_TYPE.CASH:
						UserData.Instance.SetCash(CASH_TYPE.CASH, (int)m_achievementData.RewardCount[j], true);
						break;
					case REWARD_TYPE.GOLD:
						UserData.Instance.SetCash(CASH_TYPE.GOLD, (int)m_achievementData.RewardCount[j], true);
						break;
					case REWARD_TYPE.EXP:
						UserData.Instance.AddExp((int)m_achievementData.RewardCount[j]);
						break;
					case REWARD_TYPE.STAMINA:
						UserData.Instance.SetStamina((int)m_achievementData.RewardCount[j] , true);
						break;
					case REWARD_TYPE.ITEM:
						UserData.Instance.SetItemCount((int)m_achievementData.RewardIndex[j], (int)m_achievementData.RewardCount[j], true);
						break;
					case REWARD_TYPE.NAMETITLE:
							UserData.Instance.SetTitle((int)m_achievementData.RewardIndex[j]);
						break;
				}
			}
            if (MonoSingleton<LoadingManager>.Instance.Scene == SCENE_TYPE.Lobby)
                MonoSingleton<TopUIPanel>.Instance.UpdateData();
			break;
		}
	}
}
