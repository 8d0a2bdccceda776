/*
 * Holds one player's saved state as a single shared object: currencies, stamina, levels, items,
 * per-character equipment, quests, achievements and dungeon and store timers. Init creates the
 * object once and fills it through PARSE_USER_DATA, and SaveData and LoadData pass it to and from
 * that parser as a string. Spending currency and counting actions feed tiered achievement
 * counters, where each amount goes to the first tier not yet marked finished. GoogleSave and
 * GoogleLoad move the serialized string to and from a Google Play saved-games snapshot named
 * "SAVEGAME", and the class's own handlers detach themselves when they fire.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using SA.Common.Pattern;

/// <summary>
/// A ScriptableObject, so Init can build it with CreateInstance without any scene object; the
/// static Instance is the copy that the game state lives in.
/// </summary>
public class UserData : ScriptableObject
{
	/// <summary>
	/// Set once by Init. SetCash, SetSkillCash, GetCash and CashCompare go through Instance rather
	/// than this, so calling them on any UserData object reads or changes the shared one.
	/// </summary>
	public static UserData Instance;

	public bool IsCafeLoad;
	/// <summary>
	/// Index into UserCharacterData for the active character. EquipCheck indexes the list with it
	/// directly, so it must stay below UserCharacterData.Count. DefaultData creates three entries
	/// and sets it to 0.
	/// </summary>
	public ObscuredInt SelectSkinIndex;
	public SCENE_TYPE SceneType;

	public ObscuredInt Cash;
	public ObscuredInt Gold;
	public ObscuredInt MaxItemCount;
	public ObscuredInt Day;
	public ObscuredInt Month;

	public List<UserStatus> UserStatus = new List<UserStatus>();
	public List<UserCharacterData> UserCharacterData = new List<UserCharacterData>();
	public List<UserItemData> UserItemList = new List<UserItemData>();
	public List<USER_GET_ITEM_COOLTIME> UserGetItemCoolTime = new List<USER_GET_ITEM_COOLTIME>();
	public List<ObscuredInt> Skill = new List<ObscuredInt>();
	public List<ObscuredInt> Title = new List<ObscuredInt>();
	public List<ObscuredInt> MonthlyPurchase = new List<ObscuredInt>();
	public List<USER_DUNGEON_DATA> DungeonData = new List<USER_DUNGEON_DATA>();

	public ObscuredString DungeonRefreshNextTime;
	public ObscuredString DungeonRefreshFirstTime;

	public ObscuredString StoreRefreshNextTime;
	public ObscuredString StoreRefreshFirstTime;

	public List<SHOP_ITEM_DATA> ShopItemList = new List<SHOP_ITEM_DATA>();

	public List<USER_DAILY_QUEST> DailyQuest = new List<USER_DAILY_QUEST>();
	public List<USER_NORMAL_QUEST> NormalQuest = new List<USER_NORMAL_QUEST>();
	public List<USER_NPC_QUEST> NpcQuest = new List<USER_NPC_QUEST>();

	public List<USER_ACHIEVEMENT> Achievement = new List<USER_ACHIEVEMENT>();

	public BattleInit BattleInit = new BattleInit();

	public ObscuredString NickName = string.Empty;
	public ObscuredInt SelectTitleIndex = -1;
	/// <summary>
	/// Starting value only; SetStamina clamps stamina to the Stamina value of the current level's
	/// row.
	/// </summary>
	public ObscuredInt Stamina = 5;
	/// <summary>
	/// Written by SetStamina as yyyyMMddHHmmss in the invariant culture, so anything that reads it
	/// must parse that format.
	/// </summary>
	public ObscuredString NextStaminaTime;
    public ObscuredString AdsTimer;
	public ObscuredInt Level = 1;
	public ObscuredInt Exp = 0;
	public ObscuredInt FishingLevel = 1;
	public ObscuredInt ComposeLevel = 1;
	public ObscuredInt FishingExp = 0;
	public ObscuredInt ComposeExp = 0;

	public ObscuredInt StatusPoint = 5;
	public ObscuredInt SkillCash = 0;

	public ObscuredBool MatchMonster = true;

	public ObscuredBool IsGoogleLoad = false;
	public ObscuredBool IsGoogledSave = false;

	/// <summary>
	/// Does nothing on a second call, so later data has to come in through LoadData(string).
	/// Instance is assigned before LoadData runs, so anything the load reaches through
	/// UserData.Instance already sees the new object.
	/// </summary>
	public static void Init()
	{
		if (Instance != null)
		{
			return;
		}

		Instance = (UserData)ScriptableObject.CreateInstance("UserData");
		Instance.LoadData();
	}

	/// <summary>
	/// Keeps Title free of duplicates; adding a title that is already owned changes nothing.
	/// </summary>
	public void SetTitle(int _index)
	{
		if (!Title.Contains(_index))
		{
			Title.Add(_index);
		}
	}

	public USER_ACHIEVEMENT GetAchievementData(int _index)
	{
		return Achievement.Find((USER_ACHIEVEMENT I) => I.Index == _index);
	}
	/// <summary>
	/// Returns 0 both for a missing entry and for an entry whose Count is 0.
	/// </summary>
	public int GetAchievementDataCount(int _index)
	{
		int res = 0;
		USER_ACHIEVEMENT achievementData = Achievement.Find((USER_ACHIEVEMENT I) => I.Index == _index);
		if (achievementData != null)
		{
			res = achievementData.Count;
		}
		return res;
	}
	/// <summary>
	/// Sets only the Finish flag. A new entry is created with Index and Finish, and Count is never
	/// touched here.
	/// </summary>
	public void SetAchievementData(int _index, bool _finish)
	{
		USER_ACHIEVEMENT achievementData = Achievement.Find((USER_ACHIEVEMENT I) => I.Index == _index);

		if (achievementData == null)
		{
			achievementData = new USER_ACHIEVEMENT();
			achievementData.Index = _index;
			achievementData.Finish = _finish;

			Achievement.Add(achievementData);
		}
		else
		{
			achievementData.Finish = _finish;
		}
	}

	/// <summary>
	/// Unlike the bool overload, this accumulates. A new entry starts at _count and an existing one
	/// adds it, so calls with 3 and then 4 leave Count at 7. Finish is never changed here.
	/// </summary>
	public void SetAchievementData(int _index, int _count)
	{
		USER_ACHIEVEMENT achievementData = Achievement.Find((USER_ACHIEVEMENT I) => I.Index == _index);

		if (achievementData == null)
		{
			achievementData = new USER_ACHIEVEMENT();
			achievementData.Index = _index;
			achievementData.Count = _count;

			Achievement.Add(achievementData);
		}
		else
		{
			achievementData.Count += _count;
		}
	}

	public USER_NPC_QUEST GetNpcQuest(int _npcIndex)
	{
		return NpcQuest.Find((USER_NPC_QUEST I) => I.NpcIndex == _npcIndex);
	}

	public bool ExistNpcQuest(int _npcIndex)
	{
		if (!NpcQuest.Exists((USER_NPC_QUEST I) => I.NpcIndex == _npcIndex))
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Only the first quest for an NPC is kept. Later calls for the same NPC are ignored, not
	/// overwritten.
	/// </summary>
	public void SetNpcQuest(int _npcIndex, int _questIndex)
	{
		if (!NpcQuest.Exists((USER_NPC_QUEST I) => I.NpcIndex == _npcIndex))
		{
			USER_NPC_QUEST user_npc = new USER_NPC_QUEST();
			user_npc.NpcIndex = _npcIndex;
			user_npc.QuestIndex = _questIndex;

			NpcQuest.Add(user_npc);
		}
	}

	public bool ExistNormalQuest(int _npcIndex)
	{
		if (!NormalQuest.Exists((USER_NORMAL_QUEST I) => I.NpcIndex == _npcIndex))
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Like SetNpcQuest, an NPC that already has an entry keeps it. The quest table is read only
	/// when a new entry is made, to copy its MissionType, and progress starts at 0.
	/// </summary>
	public void SetNormalQuest(int _npcIndex, int _questIndex)
	{
		USER_NORMAL_QUEST user_normal = NormalQuest.Find((USER_NORMAL_QUEST I) => I.NpcIndex == _npcIndex);
		if (user_normal == null)
		{
			QUEST_DATA questData = DataManager.QuestDB.QUEST_DATA.Find((QUEST_DATA I) => I.Index == _questIndex);

			user_normal = new USER_NORMAL_QUEST();
			user_normal.NpcIndex = _npcIndex;
			user_normal.Index = _questIndex;
			user_normal.Count = 0;
			user_normal.Type = questData.MissionType;

			NormalQuest.Add(user_normal);
		}
	}

	/// <summary>
	/// Progress is tracked per mission type, not per quest index, and an entry marked Finish is
	/// frozen. The target is the Count of the first quest in QuestDB with that mission type. For
	/// example, with a target of 10, a stored 8 and an added 5, the sum 13 is clamped to 10.
	/// </summary>
	public void SetDailyQuest(MISSION_TYPE _type, int _count)
	{
		USER_DAILY_QUEST user_daily_quest = DailyQuest.Find((USER_DAILY_QUEST I) => I.Type == _type);

		if (user_daily_quest != null && user_daily_quest.Finish)
		{
			return;
		}

		QUEST_DATA questData = DataManager.QuestDB.QUEST_DATA.Find((QUEST_DATA I) => I.MissionType == _type);

		if (user_daily_quest == null)
		{
			user_daily_quest = new USER_DAILY_QUEST();
			user_daily_quest.Index = questData.Index;
			user_daily_quest.Type = questData.MissionType;
			// A new entry is capped at the quest target as well.
			user_daily_quest.Count = Mathf.Min(_count, (int)questData.Count);

			DailyQuest.Add(user_daily_quest);
		}
		else
		{
			user_daily_quest.Count += _count;
			if (user_daily_quest.Count > questData.Count)
			{
				user_daily_quest.Count = questData.Count;
			}
		}
	}

	public UserItemData GetItem(int _index)
	{
		return UserItemList.Find((UserItemData I) => I.Index == _index);
	}

	public int GetItemCount(int _index)
	{
		UserItemData itemData = UserItemList.Find((UserItemData I) => I.Index == _index);
		if (itemData == null)
		{
			return 0;
		}

		return itemData.Count;
	}

	/// <summary>
	/// Spending cash moves through a three-tier chain: the amount goes to achievement 37 until that
	/// entry is finished, then to 38, then to 39. This method only reads Finish, so a tier keeps
	/// collecting amounts until its Finish flag is true. Tier 39 has no next tier.
	/// </summary>
	void SetUseCashAchievement(int _value)
	{
		USER_ACHIEVEMENT achievement = GetAchievementData(37);

		if (achievement != null && achievement.Finish)
		{
			achievement = GetAchievementData(38);
			if (achievement != null && achievement.Finish)
			{
				SetAchievementData(39, _value);
			}
			else
			{
				SetAchievementData(38, _value);
			}
		}
		else
		{
			SetAchievementData(37, _value);
		}
	}

	/// <summary>
	/// Same tier chain as the cash version, for gold spending over achievements 40, 41 and 42.
	/// </summary>
	void SetUseGoldAchievement(int _value)
	{
		USER_ACHIEVEMENT achievement = GetAchievementData(40);

		if (achievement != null && achievement.Finish)
		{
			achievement = GetAchievementData(41);
			if (achievement != null && achievement.Finish)
			{
				SetAchievementData(42, _value);
			}
			else
			{
				SetAchievementData(41, _value);
			}
		}
		else
		{
			SetAchievementData(40, _value);
		}
	}

	/// <summary>
	/// Same tier chain, over achievements 50, 51 and 52.
	/// </summary>
	public void SetCountCompose(int _value)
	{
		USER_ACHIEVEMENT achievement = GetAchievementData(50);

		if (achievement != null && achievement.Finish)
		{
			achievement = GetAchievementData(51);
			if (achievement != null && achievement.Finish)
			{
				SetAchievementData(52, _value);
			}
			else
			{
				SetAchievementData(51, _value);
			}
		}
		else
		{
			SetAchievementData(50, _value);
		}
	}

	/// <summary>
	/// Same tier chain, over achievements 43, 44 and 45.
	/// </summary>
	public void SetCountUsePotion(int _value)
	{
		USER_ACHIEVEMENT achievement = GetAchievementData(43);

		if (achievement != null && achievement.Finish)
		{
			achievement = GetAchievementData(44);
			if (achievement != null && achievement.Finish)
			{
				SetAchievementData(45, _value);
			}
			else
			{
				SetAchievementData(44, _value);
			}
		}
		else
		{
			SetAchievementData(43, _value);
		}
	}

	/// <summary>
	/// Same tier chain, over achievements 53, 54 and 55.
	/// </summary>
	public void SetCountFishing(int _value)
	{
		USER_ACHIEVEMENT achievement = GetAchievementData(53);

		if (achievement != null && achievement.Finish)
		{
			achievement = GetAchievementData(54);
			if (achievement != null && achievement.Finish)
			{
				SetAchievementData(55, _value);
			}
			else
			{
				SetAchievementData(54, _value);
			}
		}
		else
		{
			SetAchievementData(53, _value);
		}
	}

	/// <summary>
	/// Four tiers instead of three: 46, 47, 48 and then 49, each used only once every earlier tier
	/// is finished.
	/// </summary>
	public void SetCountBattleEnter(int _value)
	{
		USER_ACHIEVEMENT achievement = GetAchievementData(46);

		if (achievement != null && achievement.Finish)
		{
			achievement = GetAchievementData(47);
			if (achievement != null && achievement.Finish)
			{
				achievement = GetAchievementData(48);
				if (achievement != null && achievement.Finish)
				{
					SetAchievementData(49, _value);
				}
				else
				{
					SetAchievementData(48, _value);
				}
			}
			else
			{
				SetAchievementData(47, _value);
			}
		}
		else
		{
			SetAchievementData(46, _value);
		}
	}


	/// <summary>
	/// Adds or subtracts with no balance check and, unlike SetCash, counts toward no achievement.
	/// </summary>
	public void SetSkillCash(int _value, bool _plus = false)
	{
		if (_plus)
		{
			Instance.SkillCash += _value;
		}
		else
		{
			Instance.SkillCash -= _value;
		}
	}

	/// <summary>
	/// When spending (_plus is false), the value is subtracted and then added to the cash or gold
	/// achievement chain. Earning counts toward nothing. There is no balance check here;
	/// CashCompare is the check this class provides. Any other CASH_TYPE value changes nothing.
	/// </summary>
	public void SetCash(CASH_TYPE _cashType, int _value, bool _plus = false)
	{
		switch (_cashType)
		{
			case CASH_TYPE.CASH:
				{
					if (_plus)
					{
						Instance.Cash += _value;
					}
					else
					{
						Instance.Cash -= _value;
						SetUseCashAchievement(_value);
					}
					break;
				}
			case CASH_TYPE.GOLD:
				if (_plus)
				{
					Instance.Gold += _value;
				}
				else
				{
					Instance.Gold -= _value;
					SetUseGoldAchievement(_value);
				}
				break;
		}
	}

	/// <summary>
	/// Any CASH_TYPE other than CASH or GOLD returns 0.
	/// </summary>
	public int GetCash(CASH_TYPE _cashType)
	{
		int value = 0;
		switch (_cashType)
		{
			case CASH_TYPE.CASH:
				value = Instance.Cash;
				break;
			case CASH_TYPE.GOLD:
				value = Instance.Gold;
				break;
		}
		return value;
	}

	/// <summary>
	/// Counts distinct item entries, not quantities, so a stack of 30 takes one slot. The result is
	/// true while fewer entries exist than MaxItemCount.
	/// </summary>
	public bool GetInventorySlotCheck()
	{
		return MaxItemCount > UserItemList.Count;
	}

	/// <summary>
	/// Inclusive: holding exactly _value is enough. Any other CASH_TYPE returns false.
	/// </summary>
	public bool CashCompare(CASH_TYPE _cashType, int _value)
	{
		if (_cashType == CASH_TYPE.CASH)
		{
			if (Instance.Cash >= _value)
				return true;
			else
				return false;
		}
		else if (_cashType == CASH_TYPE.GOLD)
		{
			if (Instance.Gold >= _value)
				return true;
			else
				return false;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Subtracting from an item the player doesn't have is ignored. Once the count drops to zero or
	/// below, the entry is removed, so GetItem then returns null and GetItemCount returns 0; for
	/// example, a count of 3 minus 5 gives -2 and the entry is removed. Adding creates a missing
	/// entry and does not consult MaxItemCount.
	/// </summary>
	public void SetItemCount(int _index, int _count, bool _plus = false)
	{
		UserItemData itemData = UserItemList.Find((UserItemData I) => I.Index == _index);
		if (!_plus)
		{
			if (itemData == null)
			{
				return;
			}

			itemData.Count -= _count;

			if (itemData.Count <= 0)
			{
				UserItemList.Remove(itemData);
			}
		}
		else
		{
			if (itemData == null)
			{
				itemData = new UserItemData();
				itemData.Index = _index;
				itemData.Count = _count;

				UserItemList.Add(itemData);
			}
			else
			{
				itemData.Count += _count;
			}
		}
	}

	/// <summary>
	/// The current level's Stamina value is the cap, applied after both branches, so any gain
	/// beyond it is cut off. When spending while at or under the cap, NextStaminaTime is reset to
	/// now plus GlobalValue.STAMINA_NEXT_TIME seconds before subtracting. For example, with a cap
	/// of 10 and Stamina at 10, spending 1 restarts the timer and leaves 9.
	/// </summary>
	public void SetStamina(int _value, bool _plus = false)
	{
		USER_LEVEL_DATA user_level = GetUserLevelData();
		if (_plus)
		{
			Stamina += _value;
		}
		else
		{
			if (Stamina <= user_level.Stamina)
			{
				Instance.NextStaminaTime = UnbiasedTime.Instance.Now().AddSeconds(GlobalValue.STAMINA_NEXT_TIME).ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);
			}
			Stamina -= _value;
		}

		if (Stamina > user_level.Stamina)
			Stamina = user_level.Stamina;
	}

	/// <summary>
	/// Checks only the selected character's five slots; EquipAllCheck checks every character. In
	/// the default data, Head_ID and Back_ID are 0, so passing 0 returns true.
	/// </summary>
	public bool EquipCheck(int _index)
	{
		if (UserCharacterData[SelectSkinIndex].Back_ID == _index
			|| UserCharacterData[SelectSkinIndex].Base_ID == _index
			|| UserCharacterData[SelectSkinIndex].Hair_ID == _index
			|| UserCharacterData[SelectSkinIndex].Head_ID == _index
			|| UserCharacterData[SelectSkinIndex].Weapon_ID == _index)
		{
			return true;
		}
		return false;
	}
	public bool EquipAllCheck(int _index)
	{
		for (int i = 0; i < UserCharacterData.Count; i++)
		{
			if (UserCharacterData[i].Back_ID == _index
				|| UserCharacterData[i].Base_ID == _index
				|| UserCharacterData[i].Hair_ID == _index
				|| UserCharacterData[i].Head_ID == _index
				|| UserCharacterData[i].Weapon_ID == _index)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Falls back to row 59 when Level has no row, which can happen after AddExp raises Level past
	/// the table. That fallback key must exist, or the dictionary indexer throws
	/// KeyNotFoundException.
	/// </summary>
	public USER_LEVEL_DATA GetUserLevelData()
	{
		if (DataManager.UserLevelDB.USER_LEVEL_DATA.ContainsKey(Level))
		{
			return DataManager.UserLevelDB.USER_LEVEL_DATA[Level];
		}

		return DataManager.UserLevelDB.USER_LEVEL_DATA[59];
	}

	/// <summary>
	/// Always serializes the shared Instance, not this, and returns the resulting string.
	/// </summary>
	public string SaveData()
	{
		PARSE_USER_DATA user = new PARSE_USER_DATA();
		return user.Save(Instance);
	}

	/// <summary>
	/// The parameterless load is the one Init uses; the string overload below receives a snapshot's
	/// text from ActionGameSaveLoaded.
	/// </summary>
	public void LoadData()
	{
		PARSE_USER_DATA user = new PARSE_USER_DATA();
		user.Load();
	}

	public void LoadData(string _data)
	{
		PARSE_USER_DATA user = new PARSE_USER_DATA();
		user.Load(_data);
	}

	/// <summary>
	/// Gains at most one level per call, because Exp resets to 0 and any surplus is dropped. For
	/// example, with MaxExp 100, Exp 90 and 30 added, Level rises by one and Exp becomes 0, not 20.
	/// Each level grants 5 status points. If the current level has no row, the experience is not
	/// added at all.
	/// </summary>
	public bool AddExp(int _value)
	{
		if (DataManager.UserLevelDB.USER_LEVEL_DATA.ContainsKey(Level))
		{
			Exp += _value;
			USER_LEVEL_DATA user_level = DataManager.UserLevelDB.USER_LEVEL_DATA[Level];
			if (Exp >= user_level.MaxExp)
			{
				Level++;
				Exp = 0;
				StatusPoint += 5;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Any type other than FISHING updates the compose values. The one-level-per-call rule is the
	/// same as in AddExp, but no status points are granted.
	/// </summary>
	public bool AddEtcExp(ETC_LEVEL_TYPE _type, int _value)
	{
		if (_type == ETC_LEVEL_TYPE.FISHING)
		{
			if (DataManager.UserLevelDB.USER_FISHING_LEVEL_DATA.ContainsKey(FishingLevel))
			{
				FishingExp += _value;
				USER_ETC_LEVEL_DATA user_level = DataManager.UserLevelDB.USER_FISHING_LEVEL_DATA[FishingLevel];
				if (FishingExp >= user_level.MaxExp)
				{
					FishingLevel++;
					FishingExp = 0;
					return true;
				}
			}
		}
		else
		{
			if (DataManager.UserLevelDB.USER_COMPOSE_LEVEL_DATA.ContainsKey(ComposeLevel))
			{
				ComposeExp += _value;
				USER_ETC_LEVEL_DATA user_level = DataManager.UserLevelDB.USER_COMPOSE_LEVEL_DATA[ComposeLevel];
				if (ComposeExp >= user_level.MaxExp)
				{
					ComposeLevel++;
					ComposeExp = 0;
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Appends to the lists rather than replacing them, so it expects a freshly created object; on
	/// a filled one, the directly added items and characters would appear twice.
	/// </summary>
	public void DefaultData()
	{
		UserStatus user_status = new UserStatus();

		NickName = string.Empty;
		user_status.Hp = 10;
		user_status.Energy = 10;
		user_status.ShortAtk = 10;
		user_status.LongAtk = 10;
		user_status.MagicAtk = 10;
		user_status.Defense = 10;
		user_status.EnergyIncrease = 10;
		user_status.Speed = 50;
		UserStatus.Add(user_status);

		// These three go through SetItemCount and merge into existing stacks. The items below are
		// added straight to UserItemList as separate entries.
		SetItemCount(1001, 30, true);
		SetItemCount(1002, 10, true);
		SetItemCount(1003, 10, true);
		
		Skill.Add(1);
		Skill.Add(86);
		Skill.Add(21);
		SelectSkinIndex = 0;
		SkillCash = 0;

		UserItemData item = new UserItemData();

		item.Index = 10000;
		item.Count = 1;
		UserItemList.Add(item);

		item = new UserItemData();

		item.Index = 11000;
		item.Count = 1;
		UserItemList.Add(item);

		item = new UserItemData();

		item.Index = 12000;
		item.Count = 1;
		UserItemList.Add(item);

		item = new UserItemData();

		item.Index = 20000;
		item.Count = 1;
		UserItemList.Add(item);

		item = new UserItemData();

		item.Index = 30000;
		item.Count = 1;
		UserItemList.Add(item);

		item = new UserItemData();

		item.Index = 50000;
		item.Count = 1;
		UserItemList.Add(item);

		item = new UserItemData();

		item.Index = 50021;
		item.Count = 1;
		UserItemList.Add(item);

		// The first character wears items added above (base 30000, weapon 10000, hair 50021), so
		// EquipCheck reports them as equipped. The other two characters get only a base.
		UserCharacterData user_char = new UserCharacterData();
		user_char.Base_ID = 30000;
		user_char.Weapon_ID = 10000;
		user_char.Head_ID = 0;
		user_char.Hair_ID = 50021;
		user_char.Back_ID = 0;
		UserCharacterData.Add(user_char);

		user_char = new UserCharacterData();
		user_char.Base_ID = 30000;
		UserCharacterData.Add(user_char);

		user_char = new UserCharacterData();
		user_char.Base_ID = 30000;
		UserCharacterData.Add(user_char);

		BattleInit.BattleSelectCharacter = JOB_TYPE.KNIGHT;
		BattleInit.JobSkill.Add(JOB_TYPE.ARCHER, new List<ObscuredInt>());
		BattleInit.JobSkill.Add(JOB_TYPE.KNIGHT, new List<ObscuredInt>());
		BattleInit.JobSkill.Add(JOB_TYPE.WIZARD, new List<ObscuredInt>());

		Level = 1;
		Exp = 0;
		StatusPoint = 5;
		MaxItemCount = 50;
		// Day and Month come from the same UnbiasedTime clock that SetStamina uses for its timer.
		Day = UnbiasedTime.Instance.Now().Day;
		Month = UnbiasedTime.Instance.Now().Month;
		MatchMonster = true;

		IsGoogleLoad = false;
	}

	/// <summary>
	/// The caller's callback receives the save result. The class's own ActionGameSaveResult, which
	/// logs the result and hides the loading overlay, is not attached by this overload.
	/// </summary>
	public void GoogleSave(Action<GP_SpanshotLoadResult> _callBack)
	{
		GooglePlaySavedGamesManager.ActionGameSaveResult += _callBack;
		// Removed first, so a save or load that met no conflict leaves one subscription, not two.
		GooglePlaySavedGamesManager.ActionConflict -= ActionConflict;
		GooglePlaySavedGamesManager.ActionConflict += ActionConflict;

		MonoSingleton<LoadingManager>.Instance.ShowLoading(true);

		int width = Screen.width;
		int height = Screen.height;

		// Captures the current screen as the snapshot image. ReadPixels copies from the active
		// render target, and Apply uploads the pixels before the texture is handed over.
		Texture2D screenshot = new Texture2D(width, height, TextureFormat.RGB24, false);
		screenshot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		screenshot.Apply();

		Singleton<GooglePlaySavedGamesManager>.Instance.CreateNewSnapshot("SAVEGAME", "DESCRIPTION", screenshot, Instance.SaveData(), DateTime.Now.Ticks);
		// Destroyed as soon as CreateNewSnapshot returns, so the snapshot call must be done with
		// the texture by then.
		Destroy(screenshot);
	}

	/// <summary>
	/// Same steps as the overload above, but reports through ActionGameSaveResult, which detaches
	/// itself and hides the overlay.
	/// </summary>
	public void GoogleSave()
	{
		GooglePlaySavedGamesManager.ActionGameSaveResult += ActionGameSaveResult;
		GooglePlaySavedGamesManager.ActionConflict -= ActionConflict;
		GooglePlaySavedGamesManager.ActionConflict += ActionConflict;

		MonoSingleton<LoadingManager>.Instance.ShowLoading(true);

		int width = Screen.width;
		int height = Screen.height;

		Texture2D screenshot = new Texture2D(width, height, TextureFormat.RGB24, false);
		screenshot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		screenshot.Apply();

		Singleton<GooglePlaySavedGamesManager>.Instance.CreateNewSnapshot("SAVEGAME", "DESCRIPTION", screenshot, Instance.SaveData(), DateTime.Now.Ticks);
		Destroy(screenshot);
	}

	/// <summary>
	/// The loading overlay shown here is hidden by ActionGameSaveLoaded or ActionConflict when one
	/// of them fires.
	/// </summary>
	public void GoogleLoad()
	{
		MonoSingleton<LoadingManager>.Instance.ShowLoading(true);
		GooglePlaySavedGamesManager.ActionGameSaveLoaded += ActionGameSaveLoaded;
		GooglePlaySavedGamesManager.ActionConflict -= ActionConflict;
		GooglePlaySavedGamesManager.ActionConflict += ActionConflict;

		Singleton<GooglePlaySavedGamesManager>.Instance.LoadSpanshotByName("SAVEGAME");
	}

	/// <summary>
	/// Detaches itself first, so each GoogleSave call leaves exactly one subscription that fires
	/// once.
	/// </summary>
	void ActionGameSaveResult(GP_SpanshotLoadResult result)
	{
		GooglePlaySavedGamesManager.ActionGameSaveResult -= ActionGameSaveResult;

		Debug.Log("ActionGameSaveResult: " + result.Message);
		if (result.IsSucceeded)
		{
			Debug.Log("Games Saved: " + result.Snapshot.meta.Title);
		}
		else
		{
			Debug.Log("Games Save Failed");
		}

		MonoSingleton<LoadingManager>.Instance.ShowLoading(false);
	}

	/// <summary>
	/// Applies the snapshot only when the load succeeded and the payload is not empty. It then
	/// parses the text into the shared data, calls SaveData, and restarts at the Intro scene. The
	/// overlay is hidden in every case.
	/// </summary>
	void ActionGameSaveLoaded(GP_SpanshotLoadResult result)
	{
		GooglePlaySavedGamesManager.ActionGameSaveLoaded -= ActionGameSaveLoaded;

		Debug.Log("ActionGameSaveLoaded: " + result.Message);

		if (result.IsSucceeded && result.Snapshot.bytes.Length > 0)
		{
			LoadData(result.Snapshot.stringData);
			SaveData();

			MonoSingleton<LoadingManager>.Instance.LoadScene(SCENE_TYPE.Intro);
		}

		MonoSingleton<LoadingManager>.Instance.ShowLoading(false);
	}

	/// <summary>
	/// Keeps whichever snapshot has the later LastModifiedTimestamp; when the timestamps are equal,
	/// the local one wins. The handler detaches itself, and each save or load adds it back once.
	/// </summary>
	void ActionConflict(GP_SnapshotConflict _result)
	{
		GooglePlaySavedGamesManager.ActionConflict -= ActionConflict;
		Debug.Log("Conflict Detected: ");

		GP_Snapshot local_snapshot = _result.Snapshot;
		// The conflicting snapshot from the service, compared against the local one below.
		GP_Snapshot remote_snapshot = _result.ConflictingSnapshot;

		GP_Snapshot most_recent_snapshot = local_snapshot;

		if (local_snapshot.meta.LastModifiedTimestamp < remote_snapshot.meta.LastModifiedTimestamp)
		{
			most_recent_snapshot = remote_snapshot;
		}

		_result.Resolve(most_recent_snapshot);

		MonoSingleton<LoadingManager>.Instance.ShowLoading(false);
	}
}
