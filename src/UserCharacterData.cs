/*
 * Declares the player-side runtime records: equipped parts, status, dungeon progress, item cool
 * times, quests and achievements. Numeric, boolean and string fields use obscured types; enum
 * fields stay plain.
 */
using CodeStage.AntiCheat.ObscuredTypes;


/// <summary>
/// Has the same six equipment fields as PARSE_UserCharacterData, held as ObscuredInt instead of
/// int.
/// </summary>
public class UserCharacterData
{
    public ObscuredInt Base_ID;                     // 장착할 바디 타입
    public ObscuredInt Weapon_ID;                   // 장착할 무기 타입
    public ObscuredInt Back_ID;                     // 장착할 망토 타입
    public ObscuredInt Hair_ID;                     // 장착할 헤어 타입
    public ObscuredInt Head_ID;                     // 장착할 아머 타입
    public ObscuredInt Shield_ID;                   // 장착할 아머 타입
}

public class UserStatus
{
    public ObscuredInt ShortAtk;
    public ObscuredInt MagicAtk;
    public ObscuredInt LongAtk;
    public ObscuredInt Hp;
    public ObscuredInt Energy;
    public ObscuredInt Defense;
    public ObscuredInt Speed;
    public ObscuredInt EnergyIncrease;
}

public class USER_DUNGEON_DATA
{
    public ObscuredInt PositionIndex;       // 스테이지 위치 인덱스
    public ObscuredInt DungeonIndex;        // 스테이지 인덱스
    public ObscuredBool Clear;              // 거점 클리어 여부
    public DUNGEON_TYPE DungeonType;
}

public class USER_GET_ITEM_COOLTIME
{
    public ObscuredInt Index;
    /// <summary>
    /// The cool time is kept as a string, and none of these records converts it to a number.
    /// </summary>
    public ObscuredString CoolTime;
}

public class USER_DAILY_QUEST
{
    public ObscuredInt Index;
    public MISSION_TYPE Type;
    public ObscuredInt Count;
    public ObscuredBool Finish;
}

public class USER_NORMAL_QUEST
{
    public ObscuredInt Index;
    public MISSION_TYPE Type;
    public ObscuredInt NpcIndex;
    public ObscuredInt Count;
}

/// <summary>
/// Pairs an NPC with one quest index, so several quests for one NPC need several records.
/// </summary>
public class USER_NPC_QUEST
{
    public ObscuredInt NpcIndex;
    public ObscuredInt QuestIndex;
}


public class USER_ACHIEVEMENT
{
    public ObscuredInt Index;
    public ObscuredInt Count;
    public ObscuredBool Finish;
}
