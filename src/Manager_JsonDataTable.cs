/*
 * Builds in-memory game data for items, maps, monsters and name titles from Unity table assets
 * found under ResourcePath.PATH_RESOURCE_TABLE. Each DB class has a Load method that clears its
 * collections, loads ScriptableObject tables through Resources.Load and copies every row into a
 * data object built on obscured types. Integer columns are cast to enums, 0/1 columns become
 * booleans, and comma-separated text columns are split and parsed into integer lists. Callers read
 * the results through properties that hand out the live collections, so data only exists after
 * Load has run.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// One ItemTable row after conversion; ItemType and CashType are stored as enums while the other
/// columns become obscured values.
/// </summary>
public class ITEM_DATA
{
    /// <summary>
    /// The Anti-Cheat Toolkit obscured types hold their value in encoded form and convert
    /// implicitly from plain ints and strings, which is why Load can assign table columns to them
    /// directly.
    /// </summary>
    public ObscuredInt Index;
    public ObscuredString Name;
    public ObscuredString Comment;
    public ITEM_TYPE ItemType;
    public ObscuredInt Grade;
    public ObscuredString SpriteName;
    public ObscuredString PrefabName;
    public CASH_TYPE CashType;
    public ObscuredInt BuyCash;
    public ObscuredInt SellCash;
}

/// <summary>
/// One UseItemTable row after conversion, kept by ItemDB in a list rather than keyed by Index.
/// </summary>
public class USE_ITEM_DATA
{
    public ObscuredInt Index;
    public USE_ITEM_TYPE EffectType;
    public ObscuredInt EffectValue;
    /// <summary>
    /// True only when the source Percent column is exactly 1.
    /// </summary>
    public ObscuredBool PercentEnable;
    public ObscuredInt Time;
}

/// <summary>
/// Drop entry whose ItemIndex and ItemPercent lists are filled from two separate comma-separated
/// columns; they line up by position only when the row gives both the same number of entries.
/// </summary>
public class ITEM_DROP_DATA
{
    public ObscuredInt Index;
    public List<ObscuredInt> ItemIndex = new List<ObscuredInt>();
    public List<ObscuredInt> ItemPercent = new List<ObscuredInt>();
}

/// <summary>
/// Owns the item, use-item, drop and lobby item collections; one Load call rebuilds all four from
/// four table assets in a fixed order.
/// </summary>
public class ItemDB
{
    /// <summary>
    /// Keyed by item Index for direct lookup; Load uses Add, so a duplicate Index in ItemTable
    /// throws ArgumentException and stops the rest of the load.
    /// </summary>
    private Dictionary<int, ITEM_DATA>  m_itemData = new Dictionary<int, ITEM_DATA>();
    private List<USE_ITEM_DATA> m_useItemData = new List<USE_ITEM_DATA>();
    private List<ITEM_DROP_DATA> m_itemDropData = new List<ITEM_DROP_DATA>();
    private List<LOBBY_USE_ITEM_DATA> m_lobbyUseItemData = new List<LOBBY_USE_ITEM_DATA>();

    /// <summary>
    /// Returns the live dictionary rather than a copy, so a reference a caller holds is cleared and
    /// refilled by the next Load.
    /// </summary>
    public Dictionary<int, ITEM_DATA> ITEM_DATA
    {
        get { return m_itemData; }
    }

    public List<USE_ITEM_DATA> USE_ITEM_DATA
    {
        get { return m_useItemData; }
    }

    public List<ITEM_DROP_DATA> ITEM_DROP_DATA
    {
        get { return m_itemDropData; }
    }

    public List<LOBBY_USE_ITEM_DATA> LOBBY_USE_ITEM_DATA
    {
        get { return m_lobbyUseItemData; }
    }

    /// <summary>
    /// All four collections are cleared first, so calling Load again rebuilds instead of appending
    /// duplicates, and an exception in an earlier table leaves every later collection empty.
    /// </summary>
    public void Load()
    {
        m_itemData.Clear();
        m_useItemData.Clear();
        m_itemDropData.Clear();
        m_lobbyUseItemData.Clear();

        // Item Load
        ItemTable itemTable = Resources.Load<ItemTable>(ResourcePath.PATH_RESOURCE_TABLE + "ItemTable");

        // Resources.Load returns null when no ItemTable asset exists at that path, and reading
        // param then throws before any item is added.
        int count = itemTable.param.Count;

        for (int i = 0; i < count; i++)
        {
            ITEM_DATA data = new ITEM_DATA();

            data.Index = itemTable.param[i].Index;
            data.Name = itemTable.param[i].ItemName;
            data.Comment = itemTable.param[i].ItemComment;
            // Casting an int to an enum never fails in C#, so a number with no named ITEM_TYPE
            // member is stored as an unnamed value.
            data.ItemType = (ITEM_TYPE)itemTable.param[i].ItemType;
            data.Grade = itemTable.param[i].Grade;
            data.SpriteName = itemTable.param[i].SpriteName;
            data.PrefabName = itemTable.param[i].PrefabName;
            data.CashType = (CASH_TYPE)itemTable.param[i].CashType;
            data.BuyCash = itemTable.param[i].BuyCash;
            data.SellCash = itemTable.param[i].SellCash;

            m_itemData.Add(data.Index, data);
        }

        // Use Item Load
        UseItemTable useItemTable = Resources.Load<UseItemTable>(ResourcePath.PATH_RESOURCE_TABLE + "UseItemTable");

        count = useItemTable.param.Count;

        for (int i = 0; i < count; i++)
        {
            USE_ITEM_DATA data = new USE_ITEM_DATA();

            data.Index = useItemTable.param[i].Index;
            data.EffectType = (USE_ITEM_TYPE)useItemTable.param[i].Effect;
            data.EffectValue = useItemTable.param[i].EffectValue;
            // Only exactly 1 turns the flag on; 0, 2 or any other number gives false.
            data.PercentEnable = useItemTable.param[i].Percent == 1 ? true : false;
            data.Time = useItemTable.param[i].Time;

            // Use items keep table order in a list, so finding one by Index needs a search and
            // duplicate indexes are all kept.
            m_useItemData.Add(data);
        }

        // Drop Item Load
        DropTable dropItemTable = Resources.Load<DropTable>(ResourcePath.PATH_RESOURCE_TABLE + "DropTable");

        count = dropItemTable.param.Count;

        for (int i = 0; i < count; i++)
        {
            ITEM_DROP_DATA data = new ITEM_DROP_DATA();

            data.Index = dropItemTable.param[i].Index;
            
            // Contains is case-sensitive and matches anywhere in the text, so any value holding
            // uppercase NONE leaves ItemIndex empty.
            if(dropItemTable.param[i].ItemIndex.Contains("NONE") == false)
            {
                // Every piece must parse as an int: "3,5" gives [3,5], surrounding spaces are
                // accepted, but an empty piece such as the one after "3,5," makes Int32.Parse
                // throw FormatException.
                string[] split = dropItemTable.param[i].ItemIndex.Split(',');

                int splitCount = split.Length;

                for(int z = 0; z < splitCount; z++)
                {
                    data.ItemIndex.Add(System.Int32.Parse(split[z]));
                }
            }

            // Percents follow the same rules but are parsed independently of the indexes, so "4,7"
            // with "60,40" pairs item 4 with 60 and item 7 with 40 by position.
            if (dropItemTable.param[i].ItemPercent.Contains("NONE") == false)
            {
                string[] split = dropItemTable.param[i].ItemPercent.Split(',');
                
                int splitCount = split.Length;

                for (int z = 0; z < splitCount; z++)
                {
                    data.ItemPercent.Add(System.Int32.Parse(split[z]));
                }
            }

            m_itemDropData.Add(data);
        }

        // Lobby rows test for the mixed-case marker None rather than NONE, and skip empty pieces
        // instead of failing on them.
        LobbyUseItemTable lobbyUseItemTable = Resources.Load<LobbyUseItemTable>(ResourcePath.PATH_RESOURCE_TABLE + "LobbyUseItemTable");

        count = lobbyUseItemTable.param.Count;

        for(int i = 0; i < count; i++)
        {
            LOBBY_USE_ITEM_DATA data = new LOBBY_USE_ITEM_DATA();
            data.Index = lobbyUseItemTable.param[i].Index;
            // Same unchecked enum cast as for items: an unknown number becomes an unnamed
            // LOBBY_USE_ITEM_TYPE value.
            data.Type = (LOBBY_USE_ITEM_TYPE)lobbyUseItemTable.param[i].Type;
            data.ItemIndex.Clear();
            data.ItemCount.Clear();

            // When GetItem contains None, both ItemIndex and ItemCount stay empty whatever
            // GetItemCount holds.
            if(lobbyUseItemTable.param[i].GetItem.Contains("None") == false)
            {
                string[] items = lobbyUseItemTable.param[i].GetItem.Split(',');
                for(int y = 0; y < items.Length; y++)
                {
                    // Skipping empty pieces lets doubled or trailing commas through: "4,,7," still
                    // gives [4,7].
                    if (items[y] != string.Empty)
                        data.ItemIndex.Add(System.Int32.Parse(items[y]));
                }

                // With "Count1", one count of 1 is added per index, so empty pieces are skipped
                // here too; "4,7," gives indexes [4,7] and counts [1,1].
                if(lobbyUseItemTable.param[i].GetItemCount.Contains("Count1") == true)
                {
                    for (int q = 0; q < items.Length; q++)
                    {
                        if (items[q] != string.Empty)
                            data.ItemCount.Add(1);
                    } 
                }
                else
                {
                    // Explicit counts are parsed on their own, so their number can differ from the
                    // number of items; "4,7" with "2,5" gives ItemIndex [4,7] and ItemCount [2,5].
                    if (lobbyUseItemTable.param[i].GetItemCount.Contains("None") == false)
                    {
                        string[] itemCount = lobbyUseItemTable.param[i].GetItemCount.Split(',');
                        for (int y = 0; y < itemCount.Length; y++)
                        {
                            if (itemCount[y] != string.Empty)
                                data.ItemCount.Add(System.Int32.Parse(itemCount[y]));
                        }
                    }
                }
            }

            m_lobbyUseItemData.Add(data);
        }
    }
}

/// <summary>
/// A map row; X and Y are copied as ints from MapTable and MapType is the cast Type column.
/// </summary>
public class MAP_DATA
{
    public ObscuredInt Index;
    public MAP_TYPE MapType;
    public ObscuredInt X;
    public ObscuredInt Y;
    public ObscuredString Name;
    public ObscuredString PrefabName;
}

/// <summary>
/// Holds map rows in table order; Load clears the list first, so repeated calls rebuild rather than
/// append.
/// </summary>
public class MapDB
{
    private List<MAP_DATA>  m_mapData = new List<MAP_DATA>();

    public List<MAP_DATA> MAP_DATA
    {
        get { return m_mapData; }
    }

    public void Load()
    {
        m_mapData.Clear();

        // A missing MapTable asset makes Resources.Load return null, and reading param then
        // throws.
        MapTable mapTable = Resources.Load<MapTable>(ResourcePath.PATH_RESOURCE_TABLE + "MapTable");

        int count = mapTable.param.Count;

        for (int i = 0; i < count; i++)
        {
            MAP_DATA data = new MAP_DATA();

            data.Index = mapTable.param[i].Index;
            data.MapType = (MAP_TYPE)mapTable.param[i].Type;
            data.X = mapTable.param[i].X;
            data.Y = mapTable.param[i].Y;
            data.Name = mapTable.param[i].Name;
            data.PrefabName = mapTable.param[i].PrefabName;

            m_mapData.Add(data);
        }
    }
}

/// <summary>
/// Converted monster row; DropIndex is copied as-is and nothing in Load checks it against the drop
/// data.
/// </summary>
public class MONSTER_DATA
{
    public ObscuredInt Index;
    public ObscuredString MonsterName;
    public JOB_TYPE ClassType;
    public ObscuredString PrefabName;
    public ObscuredInt Atk;
    public ObscuredInt Def;
    public ObscuredInt Hp;
    public ObscuredFloat AtkDelay;
    public ObscuredFloat AtkDistance;
    public ObscuredFloat MoveSpeed;
    public ObscuredBool isBoss;
    public ObscuredInt DropIndex;
    public ObscuredInt DropGold;
    public ObscuredInt Exp;
}

/// <summary>
/// Boss skill data; the three skill arrays are parallel and Load sizes each to exactly two slots,
/// with slot 0 holding the _1 columns and slot 1 the _2 columns.
/// </summary>
public class BOSS_MONSTER_DATA
{
    public ObscuredInt Index;
    public ObscuredFloat[] SkillCoolTime;
    public ObscuredInt[] SkillIndex;
    public ObscuredFloat[] SkillCasting;
    public ObscuredFloat SummonCoolTime;
    public ObscuredFloat SummonCaObscuredString;
    public ObscuredInt SummonIndex;
    public ObscuredInt SummonCount;
    public ObscuredFloat SummonCasting;
}

/// <summary>
/// Loads regular monsters and boss skill data from two separate tables into two lists that are
/// filled independently and not cross-checked.
/// </summary>
public class MonsterDB
{
    private List<MONSTER_DATA> m_monsterData = new List<MONSTER_DATA>();
    private List<BOSS_MONSTER_DATA> m_bossMonsterData = new List<BOSS_MONSTER_DATA>();

    public List<MONSTER_DATA> MONSTER_DATA
    {
        get { return m_monsterData; }
    }

    public List<BOSS_MONSTER_DATA> BOSS_MONSTER_DATA
    {
        get { return m_bossMonsterData; }
    }

    public void Load()
    {
        m_monsterData.Clear();
        m_bossMonsterData.Clear();

        MonsterTable monsterTable = Resources.Load<MonsterTable>(ResourcePath.PATH_RESOURCE_TABLE + "MonsterTable");

        int count = monsterTable.param.Count;

        for (int i = 0; i < count; i++)
        {
            MONSTER_DATA data = new MONSTER_DATA();

            data.Index = monsterTable.param[i].Index;
            data.MonsterName = monsterTable.param[i].MonsterName;
            data.ClassType = (JOB_TYPE)monsterTable.param[i].ClassType;
            data.PrefabName = monsterTable.param[i].PrefabName;
            data.Atk = monsterTable.param[i].Atk;
            data.Def = monsterTable.param[i].Def;
            data.Hp = monsterTable.param[i].Hp;
            data.AtkDelay = monsterTable.param[i].AtkDelay;
            data.AtkDistance = monsterTable.param[i].AtkDistance;
            data.MoveSpeed = monsterTable.param[i].MoveSpeed;
            // Only a Boss value of exactly 1 marks the monster as a boss.
            data.isBoss = monsterTable.param[i].Boss == 1 ? true : false;
            data.DropIndex = monsterTable.param[i].DropIndex;
            data.DropGold = monsterTable.param[i].DropGold;
            data.Exp = monsterTable.param[i].Exp;

            m_monsterData.Add(data);
        }

        BossMonsterTable bossMonsterTable = Resources.Load<BossMonsterTable>(ResourcePath.PATH_RESOURCE_TABLE + "BossMonsterTable");

        count = bossMonsterTable.param.Count;

        for (int i = 0; i < count; i++)
        {
            BOSS_MONSTER_DATA data = new BOSS_MONSTER_DATA();
            data.SkillCoolTime = new ObscuredFloat[2];
            data.SkillIndex = new ObscuredInt[2];
            data.SkillCasting = new ObscuredFloat[2];

            data.Index = bossMonsterTable.param[i].Index;
            
            data.SkillCoolTime[0] = bossMonsterTable.param[i].SkillCoolTime_1;
            data.SkillIndex[0] = bossMonsterTable.param[i].SkillIndex_1;
            data.SkillCasting[0] = bossMonsterTable.param[i].SkillCasting_1;

            data.SkillCoolTime[1] = bossMonsterTable.param[i].SkillCoolTime_2;
            data.SkillIndex[1] = bossMonsterTable.param[i].SkillIndex_2;
            data.SkillCasting[1] = bossMonsterTable.param[i].SkillCasting_2;

            data.SummonCoolTime = bossMonsterTable.param[i].SummonCoolTime;
            data.SummonIndex = bossMonsterTable.param[i].SummonIndex;
            data.SummonCount = bossMonsterTable.param[i].SummonCount;
            data.SummonCasting = bossMonsterTable.param[i].SummonCasting;

            m_bossMonsterData.Add(data);
        }
    }
}

/// <summary>
/// EffectType and EffectValue are parallel lists of up to three entries each.
/// </summary>
public class NAME_TITLE_DATA
{
    public ObscuredInt Index;
    public ObscuredString Name;
    public List<STATAUS_TYPE> EffectType = new List<STATAUS_TYPE>();
    public List<ObscuredInt> EffectValue = new List<ObscuredInt>();
}

/// <summary>
/// Loads name titles, keeping only the effect slots whose value is positive.
/// </summary>
public class NameTitleDB
{
    private List<NAME_TITLE_DATA>   m_nameTitleData = new List<NAME_TITLE_DATA>();

    public List<NAME_TITLE_DATA> NAME_TITLE_DATA
    {
        get { return m_nameTitleData; }
    }

    public void Load()
    {
        m_nameTitleData.Clear();

        NameTitleTable nameTitleTable = Resources.Load<NameTitleTable>(ResourcePath.PATH_RESOURCE_TABLE + "NameTitleTable");

        int count = nameTitleTable.param.Count;

        for (int i = 0; i < count; i++)
        {
            NAME_TITLE_DATA data = new NAME_TITLE_DATA();

            data.Index = nameTitleTable.param[i].Index;
            data.Name = nameTitleTable.param[i].Name;

            // A slot counts only when its value is above zero; types and values use the same test,
            // so the two lists stay aligned. Values (5,0,3) with types (1,2,4) give types [1,4]
            // and values [5,3].
            if (nameTitleTable.param[i].EffectValue_1 > 0) data.EffectType.Add((STATAUS_TYPE)nameTitleTable.param[i].EffectType_1);
            if (nameTitleTable.param[i].EffectValue_2 > 0) data.EffectType.Add((STATAUS_TYPE)nameTitleTable.param[i].EffectType_2);
            if (nameTitleTable.param[i].EffectValue_3 > 0) data.EffectType.Add((STATAUS_TYPE)nameTitleTable.param[i].EffectType_3);

            if (nameTitleTable.param[i].EffectValue_1 > 0) data.EffectValue.Add(nameTitleTable.param[i].EffectValue_1);
            if (nameTitleTable.param[i].EffectValue_2 > 0) data.EffectValue.Add(nameTitleTable.param[i].EffectValue_2);
            if (nameTitleTable.param[i].EffectValue_3 > 0) data.EffectValue.Add(nameTitleTable.param[i].EffectValue_3);

            m_nameTitleData.Add(data);
        }
    }
}


/// <summary>
/// NPC row; NpcChat holds several chat lines as a list and starts empty.
/// </summary>
public class NPC_DATA
{
    public ObscuredInt Index;
    public NPC_TYPE Type;
    public ObscuredInt Value;
    public ObscuredString NpcName;
    public List<ObscuredString> NpcChat = new List<ObscuredString>();
}

public class NPC_QUEST_DATA
{
    public ObscuredInt Index;
    public List<ObscuredInt> QuestIndex = new List<ObscuredInt>();
    public List<ObscuredInt> QuestLevel = new List<ObscuredInt>();
}
