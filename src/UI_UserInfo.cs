/*
 * Character info screen. Each time it is enabled, it fills the title, the fishing and compose
 * grades, the status points and the eight stats of UserStatus[0]. It also shows level experience
 * with a 200-pixel gauge and rebuilds the 3D character preview. Each stat button spends one status
 * point on its stat and updates both labels, or shows a notice when no points remain. A stat reset
 * asks for confirmation, plays an ad, and in the ad callback returns every point above the base
 * values. The preview instantiates the selected skin's body, attaches equipment prefabs to named
 * dummy bones, and moves the whole hierarchy to the UI layer.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class UI_UserInfo : MonoBehaviour {

	public Transform m_heroParent;

	public UILabel m_labelTitleName;
	public UILabel m_labelStatusPoint;

	public UILabel m_labelShortAtk;
	public UILabel m_labelLongAtk;
	public UILabel m_labelMagicAtk;

	public UILabel m_labelHp;
	public UILabel m_labelEnergy;
	public UILabel m_labelDef;
	public UILabel m_labelEnergyIncrease;
	public UILabel m_labelMoveSpeed;

	public UILabel m_labelLevel;
	public UILabel m_labelExp;

	public UILabel m_labelFishingLevel;
	public UILabel m_labelComposeLebel;
	
	//경험치 게이지
	public UISprite m_spriteExpGage;

	/// <summary>
	/// The current preview body. It is destroyed and replaced each time LoadCharacter runs, and
	/// every equipment part is parented under it.
	/// </summary>
	GameObject m_baseObj = null;

	void OnEnable()
	{
		// An index of -1 means no title is selected, so the label is blank; any other value
		// indexes the title table.
		if ((int)UserData.Instance.SelectTitleIndex == -1) {
			m_labelTitleName.text = string.Empty;
		}
		else{
			m_labelTitleName.text = DataManager.NameTitleDB.NAME_TITLE_DATA [(int)UserData.Instance.SelectTitleIndex].Name;
		}
		m_labelFishingLevel.text = string.Format("낚시 등급 : {0}",GlobalValue.GetEtcGradeName (ETC_LEVEL_TYPE.FISHING));
		m_labelComposeLebel.text = string.Format("조합 등급 : {0}",GlobalValue.GetEtcGradeName (ETC_LEVEL_TYPE.COMPOSE));
		m_labelStatusPoint.text = string.Format("포인트 : {0}", UserData.Instance.StatusPoint);
		
		// Only the first UserStatus entry is displayed here and changed by the stat buttons.
		m_labelShortAtk.text = UserData.Instance.UserStatus [0].ShortAtk.ToString ();
		m_labelLongAtk.text = 	UserData.Instance.UserStatus [0].LongAtk.ToString ();
		m_labelMagicAtk.text = UserData.Instance.UserStatus [0].MagicAtk.ToString ();

		m_labelHp.text = UserData.Instance.UserStatus [0].Hp.ToString ();
		m_labelEnergy.text = UserData.Instance.UserStatus [0].Energy.ToString ();
		m_labelDef.text = UserData.Instance.UserStatus [0].Defense.ToString ();
		m_labelEnergyIncrease.text = UserData.Instance.UserStatus [0].EnergyIncrease.ToString ();
		m_labelMoveSpeed.text = UserData.Instance.UserStatus [0].Speed.ToString ();

		m_labelLevel.text = string.Format ("{0}", UserData.Instance.Level);

		// A level missing from the level table shows "-" and an empty gauge.
		if (DataManager.UserLevelDB.USER_LEVEL_DATA.ContainsKey((int)UserData.Instance.Level)) 
		{
			var d = DataManager.UserLevelDB.USER_LEVEL_DATA [(int)UserData.Instance.Level];
			m_labelExp.text = string.Format ("{0}/{1}", UserData.Instance.Exp, d.MaxExp);
			// The gauge width is the experience fraction of 200 pixels. For example, Exp 30 of
			// MaxExp 80 gives 0.375 and a width of 75.
			m_spriteExpGage.width = (int)(200f * ((float)(int)UserData.Instance.Exp / (float)(int)d.MaxExp));
		} 
		else 
		{
			m_labelExp.text = "-";

			m_spriteExpGage.width = 0;
		}

		// Rebuilt on every enable, so the preview follows the currently selected skin and its
		// equipment.
		LoadCharacter ();
	}

	public void OnClickTitleChange()
	{
		UIManager.Instance.ShowWindow (UIManager.WindowState.NameTitleChange, true);
	}
	
	public void OnClickShortAtk()
	{
		// The point check comes before the decrement, so these handlers never take StatusPoint
		// below zero. All eight stat buttons follow this same pattern.
		if ((int)UserData.Instance.StatusPoint > 0) {
			UserData.Instance.StatusPoint--;
			UserData.Instance.UserStatus [0].ShortAtk++;
			m_labelShortAtk.text = UserData.Instance.UserStatus [0].ShortAtk.ToString ();
			m_labelStatusPoint.text = string.Format("포인트 : {0}", UserData.Instance.StatusPoint);
		}
		else{
			MonoSingleton<NoticeManager>.Instance.ShowMessage("스텟 포인트가 부족합니다.","UI");
		}
	}

	public void OnClickLongAtk()
	{
		if ((int)UserData.Instance.StatusPoint > 0) {
			UserData.Instance.StatusPoint--;
			UserData.Instance.UserStatus [0].LongAtk++;
			m_labelLongAtk.text = UserData.Instance.UserStatus [0].LongAtk.ToString ();
			m_labelStatusPoint.text = string.Format ("포인트 : {0}", UserData.Instance.StatusPoint);
		} 
		else{
			MonoSingleton<NoticeManager>.Instance.ShowMessage("스텟 포인트가 부족합니다.","UI");
		}
	}

	public void OnClickMagicAtk()
	{
		if ((int)UserData.Instance.StatusPoint > 0) {
			UserData.Instance.StatusPoint--;
			UserData.Instance.UserStatus [0].MagicAtk++;
			m_labelMagicAtk.text = UserData.Instance.UserStatus [0].MagicAtk.ToString ();
			m_labelStatusPoint.text = string.Format("포인트 : {0}", UserData.Instance.StatusPoint);
		}
		else{
			MonoSingleton<NoticeManager>.Instance.ShowMessage("스텟 포인트가 부족합니다.","UI");
		}
	}

	public void OnClickHp()
	{
		if ((int)UserData.Instance.StatusPoint > 0) {
			UserData.Instance.StatusPoint--;
			UserData.Instance.UserStatus [0].Hp++;
			m_labelHp.text = UserData.Instance.UserStatus [0].Hp.ToString ();
			m_labelStatusPoint.text = string.Format("포인트 : {0}", UserData.Instance.StatusPoint);
		}
		else{
			MonoSingleton<NoticeManager>.Instance.ShowMessage("스텟 포인트가 부족합니다.","UI");
		}
	}

	public void OnClickEnergy()
	{
		if ((int)UserData.Instance.StatusPoint > 0) {
			UserData.Instance.StatusPoint--;
			UserData.Instance.UserStatus [0].Energy++;
			m_labelEnergy.text = UserData.Instance.UserStatus [0].Energy.ToString ();
			m_labelStatusPoint.text = string.Format("포인트 : {0}", UserData.Instance.StatusPoint);
		}
		else{
			MonoSingleton<NoticeManager>.Instance.ShowMessage("스텟 포인트가 부족합니다.","UI");
		}
	}

	public void OnClickDefense()
	{
		if ((int)UserData.Instance.StatusPoint > 0) {
			UserData.Instance.StatusPoint--;
			UserData.Instance.UserStatus [0].Defense++;
			m_labelDef.text = UserData.Instance.UserStatus [0].Defense.ToString ();
			m_labelStatusPoint.text = string.Format("포인트 : {0}", UserData.Instance.StatusPoint);
		}
		else{
			MonoSingleton<NoticeManager>.Instance.ShowMessage("스텟 포인트가 부족합니다.","UI");
		}
	}

	public void OnClickEnergyIncrease()
	{
		if ((int)UserData.Instance.StatusPoint > 0) {
			UserData.Instance.StatusPoint--;
			UserData.Instance.UserStatus [0].EnergyIncrease++;
			m_labelEnergyIncrease.text = UserData.Instance.UserStatus [0].EnergyIncrease.ToString ();
			m_labelStatusPoint.text = string.Format("포인트 : {0}", UserData.Instance.StatusPoint);
		}
		else{
			MonoSingleton<NoticeManager>.Instance.ShowMessage("스텟 포인트가 부족합니다.","UI");
		}
	}

	public void OnClickMoveSpeed()
	{
		if ((int)UserData.Instance.StatusPoint > 0) {
			UserData.Instance.StatusPoint--;
			UserData.Instance.UserStatus [0].Speed++;
			m_labelMoveSpeed.text = UserData.Instance.UserStatus [0].Speed.ToString ();
			m_labelStatusPoint.text = string.Format("포인트 : {0}", UserData.Instance.StatusPoint);
		}
		else{
			MonoSingleton<NoticeManager>.Instance.ShowMessage("스텟 포인트가 부족합니다.","UI");
		}
	}

	public void OnClickRefresh()
	{
		var msgPopup = UIManager.Instance.ShowWindow (UIManager.WindowState.Message,false);
		// Refresh_No and Refresh_Yes are passed in the same order as the cancel and confirm
		// labels.
		msgPopup.GetComponent<UI_Message> ().SetData ("광고 영상을 시청하고\n스텟을 초기화 하시겠습니까?", "취소", "확인", Refresh_No, Refresh_Yes);
	}

	public void Refresh_Yes()
	{
		// The confirm popup is closed before the ad is requested.
		UIManager.Instance.HideWindow ();
		// InitStatus is handed to the ad manager as the completion callback, so stats are reset
		// only when that callback fires.
		AdsManager.StatusInitShowAds (InitStatus);
	}

	void InitStatus()
	{
		// First sums every point spent above the base values: 10 for seven stats and 50 for Speed.
		// The stats are then reset, so the sum must be taken first. For example, ShortAtk 15, Hp
		// 12, Speed 53 and all others at base give cnt = 5 + 2 + 3 = 10, which is added to
		// StatusPoint.
		int cnt = 0;

		cnt += UserData.Instance.UserStatus [0].ShortAtk - 10;
		cnt += UserData.Instance.UserStatus [0].LongAtk - 10;
		cnt += UserData.Instance.UserStatus [0].MagicAtk - 10;

		cnt += UserData.Instance.UserStatus [0].Hp - 10;
		cnt += UserData.Instance.UserStatus [0].Energy - 10;
		cnt += UserData.Instance.UserStatus [0].Defense - 10;

		cnt += UserData.Instance.UserStatus [0].EnergyIncrease - 10;
		cnt += UserData.Instance.UserStatus [0].Speed - 50;

		UserData.Instance.UserStatus [0].ShortAtk = 10;
		UserData.Instance.UserStatus [0].LongAtk = 10;
		UserData.Instance.UserStatus [0].MagicAtk = 10;

		UserData.Instance.UserStatus [0].Hp = 10;
		UserData.Instance.UserStatus [0].Energy = 10;
		UserData.Instance.UserStatus [0].Defense = 10;

		UserData.Instance.UserStatus [0].EnergyIncrease = 10;
		UserData.Instance.UserStatus [0].Speed = 50;

		UserData.Instance.StatusPoint = UserData.Instance.StatusPoint + cnt;

		// Every stat label and the point label are rewritten, because all of them changed at once.
		m_labelStatusPoint.text = string.Format("포인트 : {0}", UserData.Instance.StatusPoint);
		m_labelShortAtk.text = UserData.Instance.UserStatus [0].ShortAtk.ToString ();
		m_labelLongAtk.text = 	UserData.Instance.UserStatus [0].LongAtk.ToString ();
		m_labelMagicAtk.text = UserData.Instance.UserStatus [0].MagicAtk.ToString ();

		m_labelHp.text = UserData.Instance.UserStatus [0].Hp.ToString ();
		m_labelEnergy.text = UserData.Instance.UserStatus [0].Energy.ToString ();
		m_labelDef.text = UserData.Instance.UserStatus [0].Defense.ToString ();

		m_labelEnergyIncrease.text = UserData.Instance.UserStatus [0].EnergyIncrease.ToString ();
		m_labelMoveSpeed.text = UserData.Instance.UserStatus [0].Speed.ToString ();
	}

	public void Refresh_No()
	{
		// Closes the popup without touching any stat.
		UIManager.Instance.HideWindow ();
	}

	//캐릭터 로드
	void LoadCharacter()
	{
		// Any earlier preview is removed before a new body is built.
		if(m_baseObj != null)
		{
			Destroy(m_baseObj);
		}
		
		// ARMOR loads first because it creates the body, and every later part looks up its bone
		// under m_baseObj.
		EquipLoad(EQUIP_TYPE.ARMOR);
		EquipLoad(EQUIP_TYPE.BACK);
		EquipLoad(EQUIP_TYPE.HAIR);
		EquipLoad(EQUIP_TYPE.HEAD);
		EquipLoad (EQUIP_TYPE.WEAPON);
		EquipLoad (EQUIP_TYPE.SHIELD);
		
		if(m_baseObj!=null) {
			// Applied after all parts are attached, so SetChildLayer also moves the attached
			// equipment to the UI layer.
			m_baseObj.layer = LayerMask.NameToLayer("UI");
			NGUITools.SetChildLayer(m_baseObj.transform, LayerMask.NameToLayer("UI"));
		}
	}

	void EquipLoad(EQUIP_TYPE _equipType)
	{
		// Every case reads the selected skin's entry. Each part loads only when both this base ID
		// and its own ID are nonzero, so 0 means not equipped.
		var baseID = (int)UserData.Instance.UserCharacterData [(int)UserData.Instance.SelectSkinIndex].Base_ID;
		switch(_equipType)
		{
		case EQUIP_TYPE.ARMOR:
			if (baseID != 0) 
			{
				var data = DataManager.ItemDB.ITEM_DATA[baseID];
				// The prefab path is the category folder constant plus the item's PrefabName.
				m_baseObj = Instantiate(
					Resources.Load<GameObject>(
						ResourcePath.PATH_RESOURCE_CHARACTER_BASE + data.PrefabName));		
				
				// The preview copy has its PhotonAnimatorView component removed.
				Destroy(m_baseObj.GetComponent<PhotonAnimatorView>());
				m_baseObj.transform.parent = m_heroParent;
				m_baseObj.transform.localPosition = Vector3.zero;
				m_baseObj.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
				m_baseObj.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
			}
			break;
		case EQUIP_TYPE.HAIR:
			if(baseID != 0 && (int)UserData.Instance.UserCharacterData[(int)UserData.Instance.SelectSkinIndex].Hair_ID != 0)
			{
				var data = DataManager.ItemDB.ITEM_DATA[(int)UserData.Instance.UserCharacterData[(int)UserData.Instance.SelectSkinIndex].Hair_ID];
				// Any exception while loading or attaching, for instance Instantiate receiving a
				// null prefab, is caught and ignored so the remaining parts are still attempted.
				// The back, head, weapon and shield cases do the same.
				try {
					GameObject go = Instantiate(
						Resources.Load<GameObject>(
							ResourcePath.PATH_RESOURCE_CHARACTER_HAIR + data.PrefabName));
					// Hair and head items both attach to the head bone with the same -90 degree x
					// rotation.
					go.transform.parent = Utils.GetTransformByName(m_baseObj.transform, "Dummy Prop Head");
					go.transform.localPosition = Vector3.zero;
					go.transform.localEulerAngles = new Vector3(-90, 0, 0);
					go.transform.localScale = Vector3.one;
				}
				catch
				{
				}
			}
			break;
		case EQUIP_TYPE.HEAD:
			if(baseID != 0 && (int)UserData.Instance.UserCharacterData[(int)UserData.Instance.SelectSkinIndex].Head_ID != 0)
			{
				var data = DataManager.ItemDB.ITEM_DATA[(int)UserData.Instance.UserCharacterData[(int)UserData.Instance.SelectSkinIndex].Head_ID];
				try {
					GameObject go = Instantiate(
						Resources.Load<GameObject>(
							ResourcePath.PATH_RESOURCE_CHARACTER_HEAD + data.PrefabName));
					go.transform.parent = Utils.GetTransformByName(m_baseObj.transform, "Dummy Prop Head");
					go.transform.localPosition = Vector3.zero;
					go.transform.localEulerAngles = new Vector3(-90, 0, 0);
					go.transform.localScale = Vector3.one;
				}
				catch
				{
				}
			}
			break;
		case EQUIP_TYPE.BACK:
			if(baseID != 0 && (int)UserData.Instance.UserCharacterData[(int)UserData.Instance.SelectSkinIndex].Back_ID != 0)
			{
				var data = DataManager.ItemDB.ITEM_DATA[(int)UserData.Instance.UserCharacterData[(int)UserData.Instance.SelectSkinIndex].Back_ID];
				try {
					GameObject go = Instantiate(
						Resources.Load<GameObject>(
							ResourcePath.PATH_RESOURCE_CHARACTER_BACK + data.PrefabName));
					go.transform.parent = Utils.GetTransformByName(m_baseObj.transform, "Dummy Prop Back");
					go.transform.localPosition = Vector3.zero;
					go.transform.localEulerAngles = Vector3.zero;
					go.transform.localScale = Vector3.one;
				}
				catch
				{
				}
			}
			break;
		case EQUIP_TYPE.WEAPON:
			if(baseID != 0 && (int)UserData.Instance.UserCharacterData[(int)UserData.Instance.SelectSkinIndex].Weapon_ID != 0)
			{
				var data = DataManager.ItemDB.ITEM_DATA[(int)UserData.Instance.UserCharacterData[(int)UserData.Instance.SelectSkinIndex].Weapon_ID];
				try {
					GameObject go = Instantiate(
						Resources.Load<GameObject>(
							ResourcePath.PATH_RESOURCE_CHARACTER_WEAPON + data.PrefabName));
					// The bone depends on ItemType: left-hand weapon skins go to Dummy Prop Left
					// and right-hand ones to Dummy Prop Right.
					if(data.ItemType == ITEM_TYPE.LEFT_WEAPON_SKIN)
					{
						go.transform.parent = Utils.GetTransformByName(m_baseObj.transform, "Dummy Prop Left");
					}
					if(data.ItemType == ITEM_TYPE.RIGHT_WEAPON_SKIN)
					{
						go.transform.parent = Utils.GetTransformByName(m_baseObj.transform, "Dummy Prop Right");					
					}
					
					go.transform.localPosition = Vector3.zero;
					go.transform.localEulerAngles = new Vector3(90, 0, 0);
					go.transform.localScale = new Vector3(2,2,2);
				}
				catch
				{
				}
			}
			break;
		case EQUIP_TYPE.SHIELD:
			if(baseID != 0 && (int)UserData.Instance.UserCharacterData[(int)UserData.Instance.SelectSkinIndex].Shield_ID != 0)
			{
				var data = DataManager.ItemDB.ITEM_DATA[(int)UserData.Instance.UserCharacterData[(int)UserData.Instance.SelectSkinIndex].Shield_ID];
				try {
					GameObject go = Instantiate(
						Resources.Load<GameObject>(
							ResourcePath.PATH_RESOURCE_CHARACTER_SHIELD + data.PrefabName));
					// The shield uses the left-hand bone, the same one a left-hand weapon skin
					// uses.
					go.transform.parent = Utils.GetTransformByName(m_baseObj.transform, "Dummy Prop Left");
					go.transform.localPosition = Vector3.zero;
					go.transform.localEulerAngles = Vector3.zero;
					go.transform.localScale = Vector3.one;
				}
				catch
				{
				}
			}
			break;
		}
	}
}
