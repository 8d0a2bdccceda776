/*
 * Compose window. Each category tab filters the compose table into m_composeDataList, which feeds
 * a recycled list view. Clicking an entry fills the detail area with that recipe's result, success
 * rate and owned/required material counts. SetData must run first: it selects a tab, wires the
 * list view's count and row callbacks, initialises the list and selects the first recipe. A
 * compose attempt checks every material, consumes them all, records the attempt and rolls against
 * the recipe's percent. Only a success grants the item, compose experience, a daily-quest step and
 * the effect. m_index holds the selected result item ID, and 0 means nothing is selected.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class UI_ComposePanel : UIWindow {
	/// <summary>
	/// Tab kinds. Their values double as indices into m_objType, and MAX is the tab count used by
	/// ChangeWindow's loop.
	/// </summary>
	public enum USER_WINDOW_TYPE
	{
		EQUIP = 0,
		POTION = 1,
		ETC = 2,
		MAX = 3,
	}

	public GameObject[] m_objType;

	public UIScrollView m_scrollView;
	public GameObject m_objItem;

	public UI_EquipItem m_equipItem;
	public List<UI_EquipItem> m_materialEquipItem = new List<UI_EquipItem>();
	public List<UILabel> m_labelCount = new List<UILabel>();

	public UILabel m_labelItemName;
	public UILabel m_labelItemComment;
	public UILabel m_labelPercent;
	public UILabel m_labelLevel;
	
	//경험치 게이지
	public UISprite m_spriteExpGage;

	public UI2DSpriteAnimation m_fxCompose;
	private USER_WINDOW_TYPE m_windowType;

	/// <summary>
	/// Result item ID of the selected recipe, or 0 when nothing is selected; OnClickCompose acts on
	/// it.
	/// </summary>
	private int m_index;
	
	CUIListView m_cuiListView = new CUIListView();
	/// <summary>
	/// Recipes of the current tab, in compose-table order. The list view reads its item count and
	/// rows from here.
	/// </summary>
	List<COMPOSE_DATA> 	m_composeDataList 	= new List<COMPOSE_DATA>();

	public override void DoInit()
	{
		base.DoInit ();
	}
	
	public override void DoShow(int aDepth)
	{	
		base.DoShow (aDepth);
	}

	public override void DoHide()
	{
		base.DoHide ();
	}

	//type을확인하여 창 로드 및 리스트 를 불러옴
	//_itemType 0 = 장비 1 = 포션 2 = 기타
	public void SetData (USER_WINDOW_TYPE _itemType)
	{
		// Selecting a tab fills m_composeDataList before the list view is wired, so Init below
		// sees the filtered recipes. Any other value leaves the list as it was.
		switch (_itemType) 
		{
		case USER_WINDOW_TYPE.EQUIP:
			OnClickEquip ();
			break;
		case USER_WINDOW_TYPE.ETC:
			OnClickEtc();
			break;
		case USER_WINDOW_TYPE.POTION:
			OnClickPotion();
			break;			
		default:
			break;
		}

		//리스트뷰 준비
		m_cuiListView.m_Item = m_objItem;
		m_cuiListView.m_ItemList = m_scrollView.gameObject;
		m_cuiListView.OnGetItemCount = ()=>{
			return m_composeDataList.Count;
		};
		
		m_cuiListView.OnUpdateItem = (_index, _go)=>{
			// Each row gets its recipe's result item ID and the current m_index, with OnClickIcon
			// as its callback.
			_go.GetComponent <UI_EquipItem>().SetData((int)m_composeDataList[_index].ComposeID, m_index, 0, OnClickIcon);
		};
		
		//보유리스트 실행
		m_cuiListView.Init ();

		//리스트가 는 첫번째 아이템 정보를 출력함
		if (m_composeDataList.Count > 0) {
			// The list is already filled here, so the first recipe can be selected. An empty tab
			// clears the detail area with 0 instead.
			OnClickIcon ((int)m_composeDataList [0].ComposeID);
		} else {
			OnClickIcon (0);
		}

		//센터 데이터 때문에 필요함...
		UpdateData ();
	}

	//아이템 첫번째타입
	public void OnClickEquip()
	{
		ChangeWindow (USER_WINDOW_TYPE.EQUIP);
	}
	
	//아이템 두번째타입
	public void OnClickEtc()
	{
		ChangeWindow (USER_WINDOW_TYPE.ETC);
	}

	//아이템 세번째 타입
	public void OnClickPotion()
	{
		ChangeWindow (USER_WINDOW_TYPE.POTION);
	}

	public void OnClickCompose()
	{
		//선택아이템 확인
		if (m_index == 0) {
			return;
		}

		//선택아이템이 확인할 리스트
		var data = m_composeDataList.Find (I => (int)I.ComposeID == m_index);

		// Returns early when ID 0 (nothing selected) was caught above or when the selected ID is
		// not in the current tab's list.
		if (data == null) {
			return;
		}

		//갯수가 부족할시 메시지 출력
		for (int i = 0; i < data.MaterialID.Count; i++) {
			// Every material is checked before any is consumed. A shortfall in, say, the second
			// material therefore returns with the first still intact. MaterialID and MaterialCount
			// are parallel lists read by the same index.
			if( UserData.Instance.GetItemCount( (int)data.MaterialID[i] ) < (int)data.MaterialCount[i] )
			{
				MonoSingleton<NoticeManager>.Instance.ShowMessage(
					string.Format("{0} 아이템 재료가 부족합니다.", DataManager.ItemDB.ITEM_DATA[ (int)data.MaterialID[i]].Name),"UI");
				return;
			}
		}

		//제작 실행시
		//재료 소모
		for (int i = 0; i < data.MaterialID.Count; i++) {
			// Materials are taken before the roll, so they are spent whether or not the compose
			// succeeds.
			UserData.Instance.SetItemCount( (int)data.MaterialID[i], (int)data.MaterialCount[i], false );
		}
		
		// The attempt is recorded before the roll. Random.Range(0, 100) returns 0 to 99, so
		// Percent 70 succeeds on 70 of the 100 outcomes, 100 or more always succeeds, and 0 or
		// less never does.
		UserData.Instance.SetCountCompose (1);

		//확률 체크를 하여 성공일경우 제작 아이템 지급
		//그후 아이템 창 갱신
		if (Random.Range (0, 100) < (int)data.Percent) {
			UserData.Instance.AddEtcExp (ETC_LEVEL_TYPE.COMPOSE,10);
			MonoSingleton<LobbyManager>.Instance.ShowGetItem((int)data.ComposeID, (int)data.ComposeCount);	
			UserData.Instance.SetItemCount( (int)data.ComposeID, (int)data.ComposeCount, true );
			UserData.Instance.SetDailyQuest(MISSION_TYPE.COMPOSE,1);
			// Re-selecting the same recipe refreshes the owned/required counts after the materials
			// were spent and the item added.
			OnClickIcon(m_index);
			StartCoroutine(Effect());		
			m_cuiListView.Reset();
			// Refreshes the level label and gauge so they include the 10 experience just added.
			UpdateData ();
			MonoSingleton<NoticeManager>.Instance.ShowMessage(
				string.Format("{0} 아이템제작 성공!", DataManager.ItemDB.ITEM_DATA[ (int)data.ComposeID].Name),"UI");
		} else {
			// Failure still refreshes the counts, because the materials were already consumed.
			OnClickIcon(m_index);
			MonoSingleton<NoticeManager>.Instance.ShowMessage(
				string.Format("{0} 아이템제작을 실패하였습니다.", DataManager.ItemDB.ITEM_DATA[ (int)data.ComposeID].Name),"UI");
		}
	}

	/// <summary>
	/// Turns the compose effect on and plays it. It then checks once per end of frame until
	/// playback stops, hides the effect and ends.
	/// </summary>
	IEnumerator Effect()
	{
		//이펙트가 비활성화 되어있으면 활성화
		if(m_fxCompose.gameObject.activeSelf == false)
		{
			m_fxCompose.gameObject.SetActive(true);
		}
		m_fxCompose.Play();
		
		while(true)
		{
			yield return new WaitForEndOfFrame();
			//이펙트 실행이 끝나면 비활성화
			if(m_fxCompose.isPlaying == false)
			{
				if(m_fxCompose.gameObject.activeSelf == true)
				{
					m_fxCompose.gameObject.SetActive(false);
				}
				yield break;
			}
		}
	}

	//리스트 클릭했을시
	//하단의 정보창에서 라벨들을 입력함
	void OnClickIcon(int _index)
	{
		// A nonzero ID shows that item and its recipe below. ID 0 blanks the labels and hides the
		// result and material slots.
		m_index = _index;

		//_index가 0일경우 선택되어있지 않은 상태로 gameobject가 비활성
		if (m_index == 0) {
			if (m_equipItem.gameObject.activeSelf) 
			{
				m_equipItem.gameObject.SetActive (false);
			}
			m_labelItemName.text = string.Empty;
			m_labelItemComment.text = string.Empty;
			m_labelPercent.text = string.Empty;
			
			//재료창들도 비활성
			for (int i = 0; i < m_materialEquipItem.Count; i++) 
			{
				if (m_materialEquipItem[i].gameObject.activeSelf) 
				{
					m_materialEquipItem[i].gameObject.SetActive (false);
				}	
			}
			m_cuiListView.Refresh (false);
			return;
		}

		// Item data is keyed by item ID, the same value used as ComposeID.
		ITEM_DATA itemData = DataManager.ItemDB.ITEM_DATA [m_index];

		//활성화를 실행후
		if (m_equipItem.gameObject.activeSelf == false) {
			m_equipItem.gameObject.SetActive (true);
		}
		m_labelItemName.text = itemData.Name;
		m_labelItemComment.text = itemData.Comment;
		
		//아이템셋
		m_equipItem.SetData (m_index, 0);
		
		//아이템 선택된 데이터정보를 불러옴
		var data = m_composeDataList.Find (I => (int)I.ComposeID == m_index);

		// The recipe is looked up in the current tab's list. For example, Percent 35 displays 35%
		// under the success-rate caption.
		m_labelPercent.text = string.Format ("성공확률\n{0}%", data.Percent);

		//아이템 정보의 재료리스트를 넣음
		for (int i = 0; i < m_materialEquipItem.Count; i++) {
			// Slots past the recipe's material count are hidden. With 4 slots and 2 materials,
			// slots 0 and 1 show owned/required such as 3/5, and slots 2 and 3 are hidden.
			// m_labelCount is indexed alongside m_materialEquipItem.
			var _materialID = data.MaterialID;
			if( _materialID.Count > i )
			{
				if (m_materialEquipItem[i].gameObject.activeSelf == false) 
				{
					m_materialEquipItem[i].gameObject.SetActive (true);
				}
				//재료 정보 셋
				m_materialEquipItem[i].SetData ((int)_materialID[i],0, OnClickItemDetail);
				m_labelCount[i].text = string.Format("{0}/{1}", UserData.Instance.GetItemCount( (int)_materialID[i] ), data.MaterialCount[i]);
			}
			else
			{
				if(m_materialEquipItem[i].gameObject.activeSelf == true)
				{
					m_materialEquipItem[i].gameObject.SetActive(false);
				}
			}
		}
		m_cuiListView.Refresh (false);
	}
	
	void OnClickItemDetail(int _index)
	{
		// Opens the item detail window for the clicked material's item ID.
		var obj = UIManager.Instance.ShowWindow (UIManager.WindowState.ItemDetail, false);
		obj.GetComponent <UI_ItemDetail> ().SetData (_index);
	}
	
	//윈도우 변경, 타입에 따라 새로로드함
	void ChangeWindow(USER_WINDOW_TYPE _windowType)
	{
		// Stored for UpdateItemList, which filters by it.
		m_windowType = _windowType;
		
		// Tab index i matches the enum value, so m_objType needs at least MAX (3) entries in enum
		// order. Setting the button's normalSprite as well as spriteName keeps the new colour
		// after hover or press transitions.
		for (int i = 0, max = (int)USER_WINDOW_TYPE.MAX; i < max; i++) {
			if(i == (int)_windowType)
			{
				m_objType[i].GetComponent<UISprite>().spriteName = "button_orange";
				m_objType[i].GetComponent<UIButton>().normalSprite = "button_orange";
			}
			else
			{
				m_objType[i].GetComponent<UISprite>().spriteName = "button_gray";
				m_objType[i].GetComponent<UIButton>().normalSprite = "button_gray";
			}
		}

		UpdateItemList ();
	}
	
	//타입에 따라 조합 데이터 리스트에서 필요한 타입만 불어옴
	//리스트 갱신
	void UpdateItemList()
	{
		//타입에 해당하는 데이터만 출력
		m_composeDataList.Clear ();
		
		// Rebuilds the list in compose-table order from entries whose Type matches the tab. The
		// three cases differ only in the COMPOSE_TYPE compared, and MAX adds nothing.
		int listCount = DataManager.ComposeDB.COMPOSE_DATA.Count;
		
		switch (m_windowType) {
		case USER_WINDOW_TYPE.EQUIP:
			for(int i = 0; i < listCount; i++)
			{
				if(DataManager.ComposeDB.COMPOSE_DATA[i].Type == COMPOSE_TYPE.EQUIP)
				{
					m_composeDataList.Add(DataManager.ComposeDB.COMPOSE_DATA[i]);
				}
			}
			break;
		case USER_WINDOW_TYPE.POTION:
			for(int i = 0; i < listCount; i++)
			{
				if(DataManager.ComposeDB.COMPOSE_DATA[i].Type == COMPOSE_TYPE.POTION)
				{
					m_composeDataList.Add(DataManager.ComposeDB.COMPOSE_DATA[i]);
				}
			}
			break;
		case USER_WINDOW_TYPE.ETC:
			for(int i = 0; i < listCount; i++)
			{
				if(DataManager.ComposeDB.COMPOSE_DATA[i].Type == COMPOSE_TYPE.ETC)
				{
					m_composeDataList.Add(DataManager.ComposeDB.COMPOSE_DATA[i]);
				}
			}
			break;
		default:
			break;
		}
		
		//리스트뷰 초기화
		m_cuiListView.Reset();

		//갱신 할경우 첫번째가 나는 아이템을 선택
		if(m_cuiListView.m_init)
		{
			// Only when m_init is set does a tab change select the tab's first recipe, or clear
			// the selection when the tab is empty. SetData makes this selection itself after Init.
			if (m_composeDataList.Count > 0) {
				OnClickIcon ((int)m_composeDataList [0].ComposeID);
			}
			else
			{
				OnClickIcon(0);
			}
		}
	}

	//조합레벨과 갱신
	void UpdateData()
	{
		// Shows the level name with experience as a truncated percent and sizes the gauge as a
		// fraction of 174 pixels. For example, ComposeExp 45 of MaxExp 120 gives 37% and a width
		// of (int)65.25 = 65.
		if (DataManager.UserLevelDB.USER_COMPOSE_LEVEL_DATA.ContainsKey ((int)UserData.Instance.ComposeLevel)) {
			var d = DataManager.UserLevelDB.USER_COMPOSE_LEVEL_DATA [(int)UserData.Instance.ComposeLevel];
			m_labelLevel.text = string.Format("{0} ({1}%)", d.Name, (int)((float)UserData.Instance.ComposeExp / (float)d.MaxExp * 100));
			m_spriteExpGage.width = (int)(174f * ((float)(int)UserData.Instance.ComposeExp / (float)(int)d.MaxExp));
		} else {
			// An unknown compose level shows the name of the last entry, at 0% with an empty
			// gauge. Levels run from 1, so the last entry's key is the table's count.
			m_labelLevel.text = string.Format("{0} (0%)", DataManager.UserLevelDB.USER_COMPOSE_LEVEL_DATA[DataManager.UserLevelDB.USER_COMPOSE_LEVEL_DATA.Count].Name);
			m_spriteExpGage.width = 0;
		}
	}

	public void OnClickHelp()
	{
		GLink.sharedInstance ().executeArticle (8);
	}
}
