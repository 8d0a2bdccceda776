/*
 * Lists the achievements of one category. SetData stores the category, rebuilds the data list,
 * highlights the matching tab and binds a CUIListView whose callbacks fill each
 * UI_AchievementItem. For each chain that starts at a First entry, SetAchievementData shows the
 * earliest unfinished step, then orders the rows by how much is still missing. Items call SetData
 * again after a completion, so the list is rebuilt in place.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UI_AchievementPanel : UIWindow 
{
	public UIScrollView m_scrollView;
	public GameObject m_objItem;
	public UISprite[] m_spriteBtn;

	private ACHIEVEMENT_TYPE m_achievementType;

	private CUIListView m_cuiListView = new CUIListView ();
	/// <summary>
	/// Rebuilt on each SetData. The list-view callbacks read this field rather than a copy, so they
	/// see the current category.
	/// </summary>
	private List<ACHIEVEMENT_DATA> m_achievementData = new List<ACHIEVEMENT_DATA> ();
	/*=========================================================================================================*/
	/*                                                  Public, Protected                                        */
	/*=========================================================================================================*/
	public void SetData(ACHIEVEMENT_TYPE _achievementType)
	{
		m_achievementType = _achievementType;
		SetAchievementData ();
		for (int i = 0; i < m_spriteBtn.Length; i++)
		{
			// Tabs are matched one-based. Example: when the type's value is 2, m_spriteBtn[1]
			// turns orange and the rest turn gray.
			if (i + 1 == (int)m_achievementType) 
			{
				m_spriteBtn [i].GetComponent<UIButton> ().normalSprite = "button_orange";
				m_spriteBtn [i].spriteName = "button_orange";
			} 
			else 
			{
				m_spriteBtn [i].GetComponent<UIButton> ().normalSprite = "button_gray";
				m_spriteBtn [i].spriteName = "button_gray";
			}
		}
		m_cuiListView.m_Item = m_objItem;
		m_cuiListView.m_ItemList = m_scrollView.gameObject;
        m_cuiListView.m_ItemPadding = new Vector2(0, 2);

		// 전체 아이템 개수 반환
		m_cuiListView.OnGetItemCount = () =>
		{    
			return m_achievementData.Count;
		};

		// 리스트 아이템을 업데이트 하는 동작을 정의
		m_cuiListView.OnUpdateItem = (int _index, GameObject _go) =>
		{
			_go.GetComponent<UI_AchievementItem>().SetData (m_achievementData[_index], this);
		};

		// 리스트뷰 초기화
		m_cuiListView.Init();
	}

	void SetAchievementData()
	{
		m_achievementData.Clear ();
		// Only rows flagged First start a chain. Later steps are reached only through NextIndex.
		for (int i = 0, nCount = DataManager.AchievementDB.ACHIEVEMENT_DATA.Count; i < nCount; i++) 
		{
			if (DataManager.AchievementDB.ACHIEVEMENT_DATA [i].Type == m_achievementType && (bool)DataManager.AchievementDB.ACHIEVEMENT_DATA[i].First == true) 
			{
				USER_ACHIEVEMENT achievement = UserData.Instance.GetAchievementData ((int)DataManager.AchievementDB.ACHIEVEMENT_DATA [i].Index);
				if (achievement == null || (bool)achievement.Finish == false)
					m_achievementData.Add(DataManager.AchievementDB.ACHIEVEMENT_DATA [i]);
				else 
				{
					// NextIndex serves both as a user-record key and as a position in
					// ACHIEVEMENT_DATA, so each row must sit at the position equal to its Index. A
					// value of 0 ends the chain. If every step is finished, nothing is added for
					// that chain.
					int nNextIndex = (int)DataManager.AchievementDB.ACHIEVEMENT_DATA [i].NextIndex;
					while (nNextIndex != 0) 
					{
						achievement = UserData.Instance.GetAchievementData (nNextIndex);
						if (achievement == null || (bool)achievement.Finish == false)
						{
							m_achievementData.Add (DataManager.AchievementDB.ACHIEVEMENT_DATA [nNextIndex]);
							break;
						}
						if((int)DataManager.AchievementDB.ACHIEVEMENT_DATA [nNextIndex].NextIndex == 0)
							break;
						nNextIndex = (int)DataManager.AchievementDB.ACHIEVEMENT_DATA [nNextIndex].NextIndex;
					}
				}
			}
		}
		// Compare puts the rows that need the fewest more items first.
		m_achievementData.Sort (Compare);
	}

	public void OnClickBattle()
	{
		SetData (ACHIEVEMENT_TYPE.BATTLE);
	}

	public void OnClickCash()
	{
		SetData (ACHIEVEMENT_TYPE.USE_CASH);
	}

	public void OnClickNormal()
	{
		SetData (ACHIEVEMENT_TYPE.NORMAL);
	}

	/// <summary>
	/// Orders by Count minus the inventory count of ValueIndex, for every terms type. Example: x
	/// needs 10 and has 3 (7 left), y needs 5 and has 0 (5 left), so y comes first.
	/// </summary>
	public int Compare(ACHIEVEMENT_DATA x , ACHIEVEMENT_DATA y)
	{
		int xValue = UserData.Instance.GetItemCount ((int)x.ValueIndex);
		int yValue = UserData.Instance.GetItemCount ((int)y.ValueIndex);

		if ((int)x.Count - xValue > (int)y.Count - yValue)
			return 1;
		else if ((int)x.Count - xValue < (int)y.Count - yValue)
			return -1;

		return 0;
	}
}
