/*
 * Converts the live player state between the in-memory UserData singleton and a JSON string kept
 * in ObscuredPrefs under the key "UserData". The PARSE_* classes are plain public-field copies of
 * the runtime records, so Newtonsoft.Json can serialize them with their field names as JSON keys.
 * Save clears and refills one reused PARSE_DATA object from a UserData, serializes it, stores the
 * string and returns it. Load reverses this into UserData.Instance, or falls back to
 * UserData.DefaultData when it is given the sentinel "0". After a real load it resets the daily
 * state if the stored day or month differs from UnbiasedTime's current date.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;

/// <summary>
/// Holds one stat block copied field by field from UserData.UserStatus. Save writes one entry per
/// runtime entry and Load reads them back in the same order, so list positions carry over
/// unchanged.
/// </summary>
public class PARSE_UserStatus
{
    public int ShortAtk;
    public int MagicAtk;
    public int LongAtk;
    public int Hp;
    public int Energy;
    public int Defense;
    public int Speed;
    public int EnergyIncrease;
}

/// <summary>
/// Serialized form of one dungeon record. Each field name here is the JSON key, so renaming a field
/// stops older saves from filling it.
/// </summary>
public class PARSE_USER_DUNGEON_DATA
{
    public int PotionIndex;
    public int DungeonIndex;
    public bool Clear;
    /// <summary>
    /// Enums are written by Newtonsoft as their underlying numbers by default, so reordering
    /// DUNGEON_TYPE members would change what loaded values mean.
    /// </summary>
    public DUNGEON_TYPE DungeonType;
}

public class PARSE_USER_GET_ITEM_COOLTIME
{
    public int Index;
    /// <summary>
    /// The cooldown is kept as a string and copied verbatim in both directions; nothing in this
    /// class parses it.
    /// </summary>
    public string CoolTime;
}

/// <summary>
/// Daily quest progress. The date check at the end of Load discards these entries when the day or
/// month has changed.
/// </summary>
public class PARSE_USER_DAILY_QUEST
{
    public int Index;
    public MISSION_TYPE Type;
    public int Count;
    public bool Finish;
}

public class PARSE_USER_NORMAL_QUEST
{
    public int Index;
    public MISSION_TYPE Type;
    public int NpcIndex;
    public int Count;
}

/// <summary>
/// A pair of an NPC index and a quest index. Like DailyQuest, this list is replaced with an empty
/// one on a date change.
/// </summary>
public class PARSE_USER_NPC_QUEST
{
    public int NpcIndex;
    public int QuestIndex;
}

public class PARSE_USER_ACHIEVEMENT
{
    public int Index;
    public int Count;
    public bool Finish;
}

/// <summary>
/// Root object of the saved JSON. Field initializers are the values used when a key is missing from
/// the JSON, because Newtonsoft builds a fresh instance and only assigns the keys it finds.
/// </summary>
public class PARSE_DATA
{
    public SCENE_TYPE SceneType;
    // 선택하고 있는 스킨
    public int SelectSkinIndex = 0;
    public string NickName = string.Empty;
    /// <summary>
    /// Example: JSON without "SelectTitleIndex" deserializes to -1, and Load passes that -1 on to
    /// UserData.
    /// </summary>
    public int SelectTitleIndex = -1;
    /// <summary>
    /// Example: a save string that omits "Stamina" loads as 20 stamina, not 0.
    /// </summary>
    public int Stamina = 20;
    public int Level = 1;
    public int Exp = 0;
    public int FishingLevel = 1;
    public int ComposeLevel = 1;
    public int FishingExp = 0;
    public int ComposeExp = 0;
    public int StatusPoint = 5;
    public int SkillCash = 0;
    /// <summary>
    /// These time values are plain strings, copied as-is by Save and Load; their format is set by
    /// whatever code produces them in UserData.
    /// </summary>
    public string DungeonRefreshNextTime;
    public string DungeonRefreshFirstTime;
    public string StoreRefreshNextTime;
    public string StoreRefreshFirstTime;
    public string NextStaminaTime;
    public string AdsTimer;
    //SaveUserMoney
    public int Cash = 0;
    public int Gold;
    public int MaxItemCount;
    /// <summary>
    /// Lists start non-null so that Save's Clear calls and Load's Count reads work on a freshly
    /// constructed object.
    /// </summary>
    public List<PARSE_UserStatus> UserStatus = new List<PARSE_UserStatus>();
    public List<PARSE_UserCharacterData> UserCharacterData = new List<PARSE_UserCharacterData>();
    public List<PARSE_UserItemData> UserItemList = new List<PARSE_UserItemData>();
    public List<PARSE_USER_GET_ITEM_COOLTIME> UserGetItemCoolTime = new List<PARSE_USER_GET_ITEM_COOLTIME>();
    public List<int> Skill = new List<int>();
    public List<int> Title = new List<int>();
    //월정액 받을 배지
    public List<int> MonthlyPurchase = new List<int>();

    public List<PARSE_USER_DUNGEON_DATA> DungeonData = new List<PARSE_USER_DUNGEON_DATA>();
    public List<PARSE_SHOP_ITEM_DATA> ShopItemList = new List<PARSE_SHOP_ITEM_DATA>();
    public List<PARSE_USER_DAILY_QUEST> DailyQuest = new List<PARSE_USER_DAILY_QUEST>();
    public List<PARSE_USER_NORMAL_QUEST> NormalQuest = new List<PARSE_USER_NORMAL_QUEST>();
    public List<PARSE_USER_NPC_QUEST> NpcQuest = new List<PARSE_USER_NPC_QUEST>();
    public List<PARSE_USER_ACHIEVEMENT> Achievement = new List<PARSE_USER_ACHIEVEMENT>();
    /// <summary>
    /// Serialized by delegating to PARSE_BattleInit.Save in Save, and handed back through
    /// UserData.BattleInit.Save in Load.
    /// </summary>
    public PARSE_BattleInit BattleInit = new PARSE_BattleInit();
    public bool MatchMonster = true;
    //GPGS저장
    public int Day;
    public int Month;
    /// <summary>
    /// Both flags are forced to false on load when the date has changed.
    /// </summary>
    public bool IsGoogleLoad;       //불러오기 가능?
    public bool IsGoogleSave;       //저장하기 가능?
}
/// <summary>
/// Owns the reused PARSE_DATA snapshot and provides both directions of the conversion. Save reads
/// any UserData passed in, while Load always writes into UserData.Instance.
/// </summary>
public class PARSE_USER_DATA
{
    /// <summary>
    /// Inside this class the name PARSE_DATA refers to this field, not the type. The same object is
    /// refilled on every Save and replaced by each successful Load(string).
    /// </summary>
    public PARSE_DATA PARSE_DATA = new PARSE_DATA();

    /// <summary>
    /// Returns the JSON it just wrote to ObscuredPrefs, so the caller holds the same string that
    /// Load() would later read back.
    /// </summary>
    public string Save(UserData _userData)
    {
        // The snapshot is reused between calls, so every list is emptied first; without this, a
        // second Save would append all entries again and the JSON would hold duplicates.
        PARSE_DATA.UserStatus.Clear();
        PARSE_DATA.UserCharacterData.Clear();
        PARSE_DATA.UserItemList.Clear();
        PARSE_DATA.UserGetItemCoolTime.Clear();
        PARSE_DATA.Skill.Clear();
        PARSE_DATA.Title.Clear();
        PARSE_DATA.MonthlyPurchase.Clear();
        PARSE_DATA.DungeonData.Clear();
        PARSE_DATA.ShopItemList.Clear();
        PARSE_DATA.DailyQuest.Clear();
        PARSE_DATA.NormalQuest.Clear();
        PARSE_DATA.NpcQuest.Clear();
        PARSE_DATA.Achievement.Clear();

        int length = 0;
        //저장
        length = _userData.UserStatus.Count;
        for (int i = 0; i < length; i++)
        {
            // A new PARSE object is created per entry, so the snapshot never holds a runtime
            // UserStatus object itself, only copied values.
            PARSE_UserStatus PARSE_userStatus = new PARSE_UserStatus();
            PARSE_userStatus.ShortAtk = _userData.UserStatus[i].ShortAtk;
            PARSE_userStatus.MagicAtk = _userData.UserStatus[i].MagicAtk;
            PARSE_userStatus.LongAtk = _userData.UserStatus[i].LongAtk;
            PARSE_userStatus.Hp = _userData.UserStatus[i].Hp;
            PARSE_userStatus.Energy = _userData.UserStatus[i].Energy;
            PARSE_userStatus.Defense = _userData.UserStatus[i].Defense;
            PARSE_userStatus.Speed = _userData.UserStatus[i].Speed;
            PARSE_userStatus.EnergyIncrease = _userData.UserStatus[i].EnergyIncrease;
            PARSE_DATA.UserStatus.Add(PARSE_userStatus);
        }

        length = _userData.UserCharacterData.Count;
        for (int i = 0; i < length; i++)
        {
            PARSE_UserCharacterData PARSE_userCharacterData = new PARSE_UserCharacterData();
            PARSE_userCharacterData.Base_ID = _userData.UserCharacterData[i].Base_ID;
            PARSE_userCharacterData.Weapon_ID = _userData.UserCharacterData[i].Weapon_ID;
            PARSE_userCharacterData.Back_ID = _userData.UserCharacterData[i].Back_ID;
            PARSE_userCharacterData.Hair_ID = _userData.UserCharacterData[i].Hair_ID;
            PARSE_userCharacterData.Head_ID = _userData.UserCharacterData[i].Head_ID;
            PARSE_userCharacterData.Shield_ID = _userData.UserCharacterData[i].Shield_ID;
            PARSE_DATA.UserCharacterData.Add(PARSE_userCharacterData);
        }

        length = _userData.UserItemList.Count;
        for (int i = 0; i < length; i++)
        {
            PARSE_UserItemData PARSE_userItemData = new PARSE_UserItemData();
            PARSE_userItemData.UKey = _userData.UserItemList[i].UKey;
            PARSE_userItemData.Index = _userData.UserItemList[i].Index;
            PARSE_userItemData.Count = _userData.UserItemList[i].Count;
            PARSE_DATA.UserItemList.Add(PARSE_userItemData);
        }

        length = _userData.UserGetItemCoolTime.Count;
        for (int i = 0; i < length; i++)
        {
            PARSE_USER_GET_ITEM_COOLTIME PARSE_User_Get_ItemCoolTime = new PARSE_USER_GET_ITEM_COOLTIME();
            PARSE_User_Get_ItemCoolTime.Index = _userData.UserGetItemCoolTime[i].Index;
            PARSE_User_Get_ItemCoolTime.CoolTime = _userData.UserGetItemCoolTime[i].CoolTime;
            PARSE_DATA.UserGetItemCoolTime.Add(PARSE_User_Get_ItemCoolTime);
        }

        // Skill, Title and MonthlyPurchase are lists of ints, so plain values are copied without
        // wrapper objects.
        for (int i = 0; i < _userData.Skill.Count; i++)
        {
            PARSE_DATA.Skill.Add(_userData.Skill[i]);
        }
        for (int i = 0; i < _userData.Title.Count; i++)
        {
            PARSE_DATA.Title.Add(_userData.Title[i]);
        }
        for (int i = 0; i < _userData.MonthlyPurchase.Count; i++)
        {
            PARSE_DATA.MonthlyPurchase.Add(_userData.MonthlyPurchase[i]);
        }

        length = _userData.DungeonData.Count;
        for (int i = 0; i < length; i++)
        {
            PARSE_USER_DUNGEON_DATA PARSE_User_Dungeon_Data = new PARSE_USER_DUNGEON_DATA();
            // The runtime field is PositionIndex but the JSON key stays PotionIndex; Load maps it
            // back the opposite way.
            PARSE_User_Dungeon_Data.PotionIndex = _userData.DungeonData[i].PositionIndex;
            PARSE_User_Dungeon_Data.DungeonIndex = _userData.DungeonData[i].DungeonIndex;
            PARSE_User_Dungeon_Data.Clear = _userData.DungeonData[i].Clear;
            PARSE_User_Dungeon_Data.DungeonType = _userData.DungeonData[i].DungeonType;
            PARSE_DATA.DungeonData.Add(PARSE_User_Dungeon_Data);
        }
        length = _userData.ShopItemList.Count;
        for (int i = 0; i < length; i++)
        {
            PARSE_SHOP_ITEM_DATA PARSE_Shop_Item_Data = new PARSE_SHOP_ITEM_DATA();
            PARSE_Shop_Item_Data.Index = _userData.ShopItemList[i].Index;
            PARSE_Shop_Item_Data.Count = _userData.ShopItemList[i].Count;
            PARSE_DATA.ShopItemList.Add(PARSE_Shop_Item_Data);
        }

        length = _userData.DailyQuest.Count;
        for (int i = 0; i < length; i++)
        {
            PARSE_USER_DAILY_QUEST PARSE_User_Daily_Quest = new PARSE_USER_DAILY_QUEST();
            PARSE_User_Daily_Quest.Index = _userData.DailyQuest[i].Index;
            PARSE_User_Daily_Quest.Type = _userData.DailyQuest[i].Type;
            PARSE_User_Daily_Quest.Finish = _userData.DailyQuest[i].Finish;
            PARSE_User_Daily_Quest.Count = _userData.DailyQuest[i].Count;
            PARSE_DATA.DailyQuest.Add(PARSE_User_Daily_Quest);
        }

        length = _userData.NormalQuest.Count;
        for (int i = 0; i < length; i++)
        {
            PARSE_USER_NORMAL_QUEST PARSE_User_Normal_Quest = new PARSE_USER_NORMAL_QUEST();
            PARSE_User_Normal_Quest.Index = _userData.NormalQuest[i].Index;
            PARSE_User_Normal_Quest.Type = _userData.NormalQuest[i].Type;
            PARSE_User_Normal_Quest.NpcIndex = _userData.NormalQuest[i].NpcIndex;
            PARSE_User_Normal_Quest.Count = _userData.NormalQuest[i].Count;
            PARSE_DATA.NormalQuest.Add(PARSE_User_Normal_Quest);
        }

        length = _userData.NpcQuest.Count;
        for (int i = 0; i < length; i++)
        {
            PARSE_USER_NPC_QUEST PARSE_User_Npc_Quest = new PARSE_USER_NPC_QUEST();
            PARSE_User_Npc_Quest.NpcIndex = _userData.NpcQuest[i].NpcIndex;
            PARSE_User_Npc_Quest.QuestIndex = _userData.NpcQuest[i].QuestIndex;
            PARSE_DATA.NpcQuest.Add(PARSE_User_Npc_Quest);
        }

        length = _userData.Achievement.Count;
        for (int i = 0; i < length; i++)
        {
            PARSE_USER_ACHIEVEMENT PARSE_User_Achievement = new PARSE_USER_ACHIEVEMENT();
            PARSE_User_Achievement.Index = _userData.Achievement[i].Index;
            PARSE_User_Achievement.Count = _userData.Achievement[i].Count;
            PARSE_User_Achievement.Finish = _userData.Achievement[i].Finish;
            PARSE_DATA.Achievement.Add(PARSE_User_Achievement);
        }

        // BattleInit is not cleared above, so its contents depend entirely on what
        // PARSE_BattleInit.Save assigns.
        PARSE_DATA.BattleInit.Save(_userData.BattleInit);
        PARSE_DATA.NickName = _userData.NickName;
        PARSE_DATA.SelectSkinIndex = _userData.SelectSkinIndex;
        PARSE_DATA.SelectTitleIndex = _userData.SelectTitleIndex;
        PARSE_DATA.Stamina = _userData.Stamina;
        PARSE_DATA.Level = _userData.Level;
        PARSE_DATA.Exp = _userData.Exp;
        PARSE_DATA.FishingLevel = _userData.FishingLevel;
        PARSE_DATA.ComposeLevel = _userData.ComposeLevel;
        PARSE_DATA.FishingExp = _userData.FishingExp;
        PARSE_DATA.ComposeExp = _userData.ComposeExp;
        PARSE_DATA.StatusPoint = _userData.StatusPoint;
        PARSE_DATA.SkillCash = _userData.SkillCash;
        PARSE_DATA.DungeonRefreshNextTime = _userData.DungeonRefreshNextTime;
        PARSE_DATA.DungeonRefreshFirstTime = _userData.DungeonRefreshFirstTime;
        PARSE_DATA.StoreRefreshNextTime = _userData.StoreRefreshNextTime;
        PARSE_DATA.StoreRefreshFirstTime = _userData.StoreRefreshFirstTime;
        PARSE_DATA.NextStaminaTime = _userData.NextStaminaTime;
        PARSE_DATA.AdsTimer = _userData.AdsTimer;
        PARSE_DATA.Cash = _userData.Cash;
        PARSE_DATA.Gold = _userData.Gold;
        PARSE_DATA.MaxItemCount = _userData.MaxItemCount;
        PARSE_DATA.Day = _userData.Day;
        PARSE_DATA.Month = _userData.Month;
        PARSE_DATA.MatchMonster = _userData.MatchMonster;
        PARSE_DATA.IsGoogleLoad = _userData.IsGoogleLoad;
        // The runtime flag is spelled IsGoogledSave while the JSON key is IsGoogleSave; both
        // directions depend on this pairing.
        PARSE_DATA.IsGoogleSave = _userData.IsGoogledSave;

        // Only public fields are written, and every one appears under its C# name, including
        // SceneType, which Save does not assign.
        string dataJson = JsonConvert.SerializeObject(PARSE_DATA);
        // ObscuredPrefs stores the string under "UserData", the same key the parameterless Load
        // reads with a default of "0".
        ObscuredPrefs.SetString("UserData", dataJson);

        return dataJson;
    }

    /// <summary>
    /// Rebuilds UserData.Instance from a JSON string produced by Save, or resets it to defaults
    /// when given "0". Each list on the instance is emptied and refilled, and the scalar fields are
    /// overwritten.
    /// </summary>
    public void Load(string _jsonData)
    {
        // Lists are emptied before the sentinel check, so DefaultData also starts from empty lists
        // instead of leftover state.
        UserData.Instance.UserStatus.Clear();
        UserData.Instance.UserCharacterData.Clear();
        UserData.Instance.UserItemList.Clear();
        UserData.Instance.UserGetItemCoolTime.Clear();
        UserData.Instance.Skill.Clear();
        UserData.Instance.Title.Clear();
        UserData.Instance.MonthlyPurchase.Clear();
        UserData.Instance.DungeonData.Clear();
        UserData.Instance.ShopItemList.Clear();
        UserData.Instance.DailyQuest.Clear();
        UserData.Instance.NormalQuest.Clear();
        UserData.Instance.NpcQuest.Clear();
        UserData.Instance.Achievement.Clear();

        // "0" is the value the parameterless Load passes when the "UserData" key has never been
        // written. In that case PARSE_DATA is left untouched and no date check runs.
        if (_jsonData.Equals("0"))
        {
            UserData.Instance.DefaultData();
            return;
        }

        // TypeNameHandling.None means any "$type" entries in the string are not used to choose
        // classes; every value is read into the declared field types. A successful call replaces
        // the whole snapshot object that later Save calls reuse.
        PARSE_DATA = JsonConvert.DeserializeObject<PARSE_DATA>(_jsonData, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        int length = 0;

        // Entries are added in JSON order, so indexes in UserData.Instance.UserStatus match those
        // the matching Save produced.
        length = PARSE_DATA.UserStatus.Count;
        for (int i = 0; i < length; i++)
        {
            UserStatus _userStatus = new UserStatus();
            _userStatus.ShortAtk = PARSE_DATA.UserStatus[i].ShortAtk;
            _userStatus.MagicAtk = PARSE_DATA.UserStatus[i].MagicAtk;
            _userStatus.LongAtk = PARSE_DATA.UserStatus[i].LongAtk;
            _userStatus.Hp = PARSE_DATA.UserStatus[i].Hp;
            _userStatus.Energy = PARSE_DATA.UserStatus[i].Energy;
            _userStatus.Defense = PARSE_DATA.UserStatus[i].Defense;
            _userStatus.Speed = PARSE_DATA.UserStatus[i].Speed;
            _userStatus.EnergyIncrease = PARSE_DATA.UserStatus[i].EnergyIncrease;
            UserData.Instance.UserStatus.Add(_userStatus);
        }

        length = PARSE_DATA.UserCharacterData.Count;
        for (int i = 0; i < length; i++)
        {
            UserCharacterData _userCharacterData = new UserCharacterData();
            _userCharacterData.Base_ID = PARSE_DATA.UserCharacterData[i].Base_ID;
            _userCharacterData.Weapon_ID = PARSE_DATA.UserCharacterData[i].Weapon_ID;
            _userCharacterData.Back_ID = PARSE_DATA.UserCharacterData[i].Back_ID;
            _userCharacterData.Hair_ID = PARSE_DATA.UserCharacterData[i].Hair_ID;
            _userCharacterData.Head_ID = PARSE_DATA.UserCharacterData[i].Head_ID;
            _userCharacterData.Shield_ID = PARSE_DATA.UserCharacterData[i].Shield_ID;
            UserData.Instance.UserCharacterData.Add(_userCharacterData);
        }

        length = PARSE_DATA.UserItemList.Count;
        for (int i = 0; i < length; i++)
        {
            UserItemData _userItemData = new UserItemData();
            _userItemData.UKey = PARSE_DATA.UserItemList[i].UKey;
            _userItemData.Index = PARSE_DATA.UserItemList[i].Index;
            _userItemData.Count = PARSE_DATA.UserItemList[i].Count;
            UserData.Instance.UserItemList.Add(_userItemData);
        }
        length = PARSE_DATA.UserGetItemCoolTime.Count;
        for (int i = 0; i < length; i++)
        {
            USER_GET_ITEM_COOLTIME _user_Get_ItemCoolTime = new USER_GET_ITEM_COOLTIME();
            _user_Get_ItemCoolTime.Index = PARSE_DATA.UserGetItemCoolTime[i].Index;
            _user_Get_ItemCoolTime.CoolTime = PARSE_DATA.UserGetItemCoolTime[i].CoolTime;
            UserData.Instance.UserGetItemCoolTime.Add(_user_Get_ItemCoolTime);
        }
        for (int i = 0; i < PARSE_DATA.Skill.Count; i++)
        {
            UserData.Instance.Skill.Add(PARSE_DATA.Skill[i]);
        }
        for (int i = 0; i < PARSE_DATA.Title.Count; i++)
        {
            UserData.Instance.Title.Add(PARSE_DATA.Title[i]);
        }
        for (int i = 0; i < PARSE_DATA.MonthlyPurchase.Count; i++)
        {
            UserData.Instance.MonthlyPurchase.Add(PARSE_DATA.MonthlyPurchase[i]);
        }

        length = PARSE_DATA.DungeonData.Count;
        for (int i = 0; i < length; i++)
        {
            USER_DUNGEON_DATA _user_Dungeon_Data = new USER_DUNGEON_DATA();
            // Reverse of the mapping in Save: the JSON PotionIndex fills the runtime
            // PositionIndex.
            _user_Dungeon_Data.PositionIndex = PARSE_DATA.DungeonData[i].PotionIndex;
            _user_Dungeon_Data.DungeonIndex = PARSE_DATA.DungeonData[i].DungeonIndex;
            _user_Dungeon_Data.Clear = PARSE_DATA.DungeonData[i].Clear;
            _user_Dungeon_Data.DungeonType = PARSE_DATA.DungeonData[i].DungeonType;
            UserData.Instance.DungeonData.Add(_user_Dungeon_Data);
        }
        length = PARSE_DATA.ShopItemList.Count;
        for (int i = 0; i < length; i++)
        {
            SHOP_ITEM_DATA _shop_Item_Data = new SHOP_ITEM_DATA();
            _shop_Item_Data.Index = PARSE_DATA.ShopItemList[i].Index;
            _shop_Item_Data.Count = PARSE_DATA.ShopItemList[i].Count;
            UserData.Instance.ShopItemList.Add(_shop_Item_Data);
        }

        length = PARSE_DATA.DailyQuest.Count;
        for (int i = 0; i < length; i++)
        {
            USER_DAILY_QUEST _userDailyQuest = new USER_DAILY_QUEST();
            _userDailyQuest.Index = PARSE_DATA.DailyQuest[i].Index;
            _userDailyQuest.Type = PARSE_DATA.DailyQuest[i].Type;
            _userDailyQuest.Finish = PARSE_DATA.DailyQuest[i].Finish;
            _userDailyQuest.Count = PARSE_DATA.DailyQuest[i].Count;
            UserData.Instance.DailyQuest.Add(_userDailyQuest);
        }

        length = PARSE_DATA.NormalQuest.Count;
        for (int i = 0; i < length; i++)
        {
            USER_NORMAL_QUEST _userQuest = new USER_NORMAL_QUEST();
            _userQuest.Index = PARSE_DATA.NormalQuest[i].Index;
            _userQuest.Type = PARSE_DATA.NormalQuest[i].Type;
            _userQuest.NpcIndex = PARSE_DATA.NormalQuest[i].NpcIndex;
            _userQuest.Count = PARSE_DATA.NormalQuest[i].Count;
            UserData.Instance.NormalQuest.Add(_userQuest);
        }

        length = PARSE_DATA.NpcQuest.Count;
        for (int i = 0; i < length; i++)
        {
            USER_NPC_QUEST _userNpcQuest = new USER_NPC_QUEST();
            _userNpcQuest.NpcIndex = PARSE_DATA.NpcQuest[i].NpcIndex;
            _userNpcQuest.QuestIndex = PARSE_DATA.NpcQuest[i].QuestIndex;
            UserData.Instance.NpcQuest.Add(_userNpcQuest);
        }

        length = PARSE_DATA.Achievement.Count;
        for (int i = 0; i < length; i++)
        {
            USER_ACHIEVEMENT _userAchievement = new USER_ACHIEVEMENT();
            _userAchievement.Index = PARSE_DATA.Achievement[i].Index;
            _userAchievement.Count = PARSE_DATA.Achievement[i].Count;
            _userAchievement.Finish = PARSE_DATA.Achievement[i].Finish;
            UserData.Instance.Achievement.Add(_userAchievement);
        }
        // BattleInit is restored through a Save method on the runtime object that takes the
        // PARSE_BattleInit.
        UserData.Instance.BattleInit.Save(PARSE_DATA.BattleInit);

        // Scalar fields are assigned after all lists, so they hold the saved values before the
        // date check below may change Day, Month and the Google flags.
        UserData.Instance.NickName = PARSE_DATA.NickName;
        UserData.Instance.SelectSkinIndex = PARSE_DATA.SelectSkinIndex;
        UserData.Instance.SelectTitleIndex = PARSE_DATA.SelectTitleIndex;
        UserData.Instance.Stamina = PARSE_DATA.Stamina;
        UserData.Instance.Level = PARSE_DATA.Level;
        UserData.Instance.Exp = PARSE_DATA.Exp;
        UserData.Instance.FishingLevel = PARSE_DATA.FishingLevel;
        UserData.Instance.ComposeLevel = PARSE_DATA.ComposeLevel;
        UserData.Instance.FishingExp = PARSE_DATA.FishingExp;
        UserData.Instance.ComposeExp = PARSE_DATA.ComposeExp;
        UserData.Instance.StatusPoint = PARSE_DATA.StatusPoint;
        UserData.Instance.SkillCash = PARSE_DATA.SkillCash;
        UserData.Instance.DungeonRefreshNextTime = PARSE_DATA.DungeonRefreshNextTime;
        UserData.Instance.DungeonRefreshFirstTime = PARSE_DATA.DungeonRefreshFirstTime;
        UserData.Instance.StoreRefreshNextTime = PARSE_DATA.StoreRefreshNextTime;
        UserData.Instance.StoreRefreshFirstTime = PARSE_DATA.StoreRefreshFirstTime;
        UserData.Instance.NextStaminaTime = PARSE_DATA.NextStaminaTime;
        UserData.Instance.AdsTimer = PARSE_DATA.AdsTimer;
        UserData.Instance.Cash = PARSE_DATA.Cash;
        UserData.Instance.Gold = PARSE_DATA.Gold;
        UserData.Instance.MaxItemCount = PARSE_DATA.MaxItemCount;
        UserData.Instance.Day = PARSE_DATA.Day;
        UserData.Instance.Month = PARSE_DATA.Month;
        UserData.Instance.MatchMonster = PARSE_DATA.MatchMonster;
        UserData.Instance.IsGoogleLoad = PARSE_DATA.IsGoogleLoad;
        // Reverse of the spelling pairing in Save: the JSON IsGoogleSave fills IsGoogledSave.
        UserData.Instance.IsGoogledSave = PARSE_DATA.IsGoogleSave;

        //날짜가 바뀐경우에
        if (UserData.Instance.Day != UnbiasedTime.Instance.Now().Day || UserData.Instance.Month != UnbiasedTime.Instance.Now().Month)
        {
            // Only the day of month and the month are compared; the year is not. Example: saved on
            // Day 5, Month 3 and loaded on March 6 gives 5 != 6, so Day becomes 6 and the daily
            // state resets.
            UserData.Instance.Day = UnbiasedTime.Instance.Now().Day;
            // New empty lists replace the ones just filled above instead of clearing them, so any
            // code holding the old list objects still sees the restored entries.
            UserData.Instance.DailyQuest = new List<USER_DAILY_QUEST>();
            UserData.Instance.NpcQuest = new List<USER_NPC_QUEST>();
            // Both Google flags return to false on a new day even when the save had them set to
            // true.
            UserData.Instance.IsGoogleLoad = false;
            UserData.Instance.IsGoogledSave = false;
        }
        // A new month on the same day of the month is a new day above; here only the stored
        // month is updated.
        if (UserData.Instance.Month != UnbiasedTime.Instance.Now().Month)
        {
            // Example: saved on Day 5, Month 3 and loaded on April 5; the first block already ran
            // because the month differs, and Month becomes 4 here.
            UserData.Instance.Month = UnbiasedTime.Instance.Now().Month;
        }
    }

    /// <summary>
    /// Entry point for a local load. Returns nothing and delegates all work to Load(string).
    /// </summary>
    public void Load()
    {
        // The default "0" matches the sentinel check in Load(string), so an install with no save
        // falls through to UserData.DefaultData.
        string dataJson = ObscuredPrefs.GetString("UserData", "0");

        Load(dataJson);
    }
}
