/*
 * Declares the game's shared enumerations for characters, battle states, currencies, dungeons,
 * maps, missions, jobs, equipment, items and effects, plus callback delegate types. Most enums
 * start at 0 and number their members in declaration order, so inserting or reordering a member
 * shifts every later value.
 */
using System;
using UnityEngine;
using Vectrosity;

public enum CHARACTER_TYPE
{
    HERO = 0,
    ENEMY,
}

public enum BULLET_TYPE
{
    ARROW = 0,
    ENERGY_BALL,
}

/// <summary>
/// Values run from IDLE = 0 to PUSH = 13: the three attack states are 2 to 4, and DASH through
/// CASTING are 9 to 11.
/// </summary>
public enum BATTLE_STATE
{
    IDLE = 0,
    MOVE,

    // ATTACK
    ATTACK_KNIGHT,
    ATTACK_ARCHER,
    ATTACK_WIZARD,

    HIT,
    DIE,
    STUN,
    ALERT,

    // SKILL
    DASH, // 돌진
    SKILL, // 스킬
    CASTING, // 캐스팅

    PULL, // 당기기
    PUSH, // 밀어내 기
}

public enum CAMERA_STATE
{
    NORMAL = 0,
    LOOKAT_TARGET,
    SHAKE,
}

public enum CASH_TYPE
{
    NONE = 0,
    MONEY,
    CASH,
    GOLD,
    STAMINA,
    GACGHA,
}

/// <summary>
/// MAX equals 4, the number of dungeon kinds before it, so it can bound loops or size arrays over
/// them.
/// </summary>
public enum DUNGEON_TYPE
{
    RANDOM_DUNGEON = 0,
    DEFENSE,
    RAID,
    CARRIAGE,
    MAX
}

/// <summary>
/// Starts at 1, so default(MAP_TYPE) is 0 and matches no named member.
/// </summary>
public enum MAP_TYPE
{
    COUNTRY = 1,
    AREA,
    CAPITAL,
    CITY,
    TOWN,
    DUNGEON,
    FISHING,
}

public enum BGM_SOUND_TYPE
{
    INTRO = 0,
    LOBBY,
    BATTLE,
}

public enum MISSION_TYPE
{
    NONE = 0,
    DUNGEON,
    FISHING,
    COLLECT,
    COMPOSE,
    SHOP,
    FINISH,
    GETITEM
}

public enum COMPOSE_TYPE
{
    NONE = 0,
    SKILL_PAGE,
    EQUIP,
    POTION,
    ETC,
}

public enum ACHIEVEMENT_TYPE
{
    NONE = 0,
    BATTLE,
    USE_CASH,
    NORMAL,
}


public enum NPC_TYPE
{
    None = 0,
    RandomStore,    // 랜덤 가챠 Npc
    NormalStore,    // 일반 상점
    Compose,    // 제작
    Quest,   // 임무 주는 npc.
    SellStore,  // 판매 상점
    Normal,    // 일반 NPC
}

public enum PLACE_TYPE
{
    NONE = 0,
    LOBBY,
    STORE,
}

/// <summary>
/// MAX equals 5 and counts NONE and BUILDING along with the three jobs.
/// </summary>
public enum JOB_TYPE
{
    NONE = 0,
    BUILDING,
    KNIGHT,
    ARCHER,
    WIZARD,
    MAX
}

public enum ACHIEVEMENT_TERMS_TYPE
{
    NONE = 0,
    GET_ITEM,
    USE_CASH,
    USE_POTION,
    BATTLE_ENTER,
    COMPOSE_COUNT,
    FISHING_COUNT
}

public enum GET_ITEM_TYPE
{
    NONE = 0,
    TREE,
}

/// <summary>
/// NONE is -1, so the slots WEAPON through SHIELD run 0 to 5 and can index a six-element array. A
/// default value is WEAPON, not NONE.
/// </summary>
public enum EQUIP_TYPE
{
    NONE = -1,
    WEAPON = 0,
    ARMOR,
    HAIR,
    HEAD,
    BACK,
    SHIELD
}

public enum ETC_LEVEL_TYPE
{
    NONE = 0,
    FISHING,
    COMPOSE,
}

/// <summary>
/// Cast from UseItemTable's Effect column, so these numbers must match the table data.
/// </summary>
public enum USE_ITEM_TYPE
{
    HP_RECOVERY = 0,
    ATK_UP,
    DEF_UP,
    MOVE_SPEED_UP,
    MANA_RECOVERY,
}

public enum LOBBY_USE_ITEM_TYPE
{
    NONE = 0,
    GET_ITEM,
    RANDOM_GET_ITEM,
}

#region== Item Enum ==
/// <summary>
/// Skin kinds run 3 to 9, and weapons are split into left and right, so these values do not line up
/// with EQUIP_TYPE and cannot simply be cast between the two.
/// </summary>
public enum ITEM_TYPE
{
    NONE = 0,
    ETC,
    USE_ITEM,   
	LEFT_WEAPON_SKIN, 
	RIGHT_WEAPON_SKIN, 
    ARMOR_SKIN,     
    HEAD_SKIN,      
    HAIR_SKIN,    
    BACK_SKIN,     
    SHIELD_SKIN,    
    SKILL_PAGE,    
    LOBBY_USE_ITEM,
}
#endregion

public enum EFFECT_TYPE
{
    HIT_EFFECT = 0,
    CHARGE,
    DASH,
    STUN,
    SKILL_CASTING,
    POISON_ING,
    TELEPORT,
    LEVEL_UP,
    HEAL,
    BUFF_UP,
    MAGIC_CASTING,
    SPEED_UP,
}

#region== Delegate ==
public delegate void DelegateTransform(Transform transform);
public delegate void DelegateMonsterAI(MonsterAI monster);
public delegate void DelegateHeroCtrl(HeroCtrl hero);
public delegate void DelegateSkillData(SKILL_DATA skillData);
public delegate void DelegateStatusData(STATUS_DATA statusData);
public delegate void DelegateRewardTypeInt(REWARD_TYPE rewardType, int count);
public delegate void DelegateBool(bool value);
public delegate void DelegateInt(int value);
#endregion
