/*
 * Gathers shared constants, display strings and small helpers. These cover static limits and
 * timers, and text tables for jobs and daily quests. They also load item and monster icons, map
 * CASH_TYPE to a sprite or display name, and send notice messages through NoticeManager. The last
 * helper reads the player's compose or fishing grade name from DataManager.UserLevelDB. The
 * helpers keep no state of their own.
 */
using UnityEngine;

public class GlobalValue
{
    public static readonly byte MULTI_MAX_PLAYER = 7;
    public static readonly int DUNGEON_REFRESH_TIME = 10800;
    public static readonly int STORE_REFRESH_TIME = 43200;
    public static readonly int STAMINA_NEXT_TIME = 20 * 60;

    public static readonly string Version = "1";
    /// <summary>
    /// Index 0 is a NONE entry; the other four names sit at indices 1 to 4.
    /// </summary>
    public static readonly string[] JobName = new string[]{ "NONE", "건물", "나이트", "아처", "위자드" };
    /// <summary>
    /// Entries holding {0} are composite format strings for string.Format with one argument; index
    /// 0 and the last entry have no placeholder.
    /// </summary>
    public static readonly string[] DailyQuestName = new string[] {
        "None",
        "아무 던전 {0}회 클리어",
        "낚시 {0}회 성공",
        "채집 {0}회 성공",
        "조합 {0}회 성공",
        "상점 물건 {0}회 구입",
        "모든 일일 퀘스트 성공"
    };

    public static readonly string[] SceneMessage = new string[]{
        "장비 조합 재료 아이템은 낚시나 몬스터 사냥을 통하여 획득할 수 있습니다.",
        "배틀 도중 배틀을 나가도 경험치와 아이템을 그대로 획득할 수 있습니다"
    };

    public static Texture GetItemTexture(string _name)
    {
        // The path is the prefix plus the name with no separator added, so the prefix must end
        // where the name begins. Resources.Load returns null when no asset matches.
        return Resources.Load<Texture>(ResourcePath.PATH_RESOURCE_ITEM_ICON + _name);
    }

    public static Texture GetMonsterTexture(string _name)
    {
        return Resources.Load<Texture>(ResourcePath.PATH_RESOURCE_MONSTER_ICON + _name);
    }

    public static string GetCashSprite(CASH_TYPE _cashType)
    {
        // A type with no case, such as STAMINA or GACGHA, returns this empty string.
        string cashSprite = string.Empty;
        switch (_cashType)
        {
            case CASH_TYPE.CASH: cashSprite = "shop_tab_icon_gem_f"; break;
            case CASH_TYPE.GOLD: cashSprite = "shop_tab_icon_coin_f"; break;
            case CASH_TYPE.MONEY: cashSprite = "WonIcon"; break;
        }
        return cashSprite;
    }

    public static string GetCashName(CASH_TYPE _cashType)
    {
        // Types without a case keep this empty string.
        string cashName = string.Empty;
        switch (_cashType)
        {
            case CASH_TYPE.CASH: cashName = "보석"; break;
            case CASH_TYPE.GOLD: cashName = "골드"; break;
            case CASH_TYPE.STAMINA: cashName = "스테미너"; break;
            case CASH_TYPE.GACGHA: cashName = "가차"; break;
            case CASH_TYPE.MONEY: cashName = "현금"; break;
        }
        return cashName;
    }

    public static void LackCashMessage(CASH_TYPE _cashType, string _ui="UI")
    {
        // Only CASH and GOLD show a message; any other type returns with no notice.
        switch (_cashType)
        {
            case CASH_TYPE.CASH: MonoSingleton<NoticeManager>.Instance.ShowMessage("보석이 부족합니다.", _ui); break;
            case CASH_TYPE.GOLD: MonoSingleton<NoticeManager>.Instance.ShowMessage("골드가 부족합니다.", _ui); break;
        }
    }

    /// <summary>
    /// Shows one fixed message regardless of the caller, passing _ui through to NoticeManager as
    /// LackCashMessage does.
    /// </summary>
    public static  void ErrorMessage(string _ui = "UI")
    {
        MonoSingleton<NoticeManager>.Instance.ShowMessage("인벤토리 슬롯이 부족합니다.", _ui);
    }

    /// <summary>
    /// Types other than COMPOSE and FISHING fall through and return an empty string.
    /// </summary>
    public static string GetEtcGradeName(ETC_LEVEL_TYPE _type)
    {
        string gradeName = string.Empty;

        switch (_type)
        {
            case ETC_LEVEL_TYPE.COMPOSE:
                {
                    // A level missing from the table falls back to key Count, the last entry, as
                    // levels run from 1. With 5 entries, any unknown level shows entry 5's name.
                    // An empty table throws.
                    if (DataManager.UserLevelDB.USER_COMPOSE_LEVEL_DATA.ContainsKey((int)UserData.Instance.ComposeLevel))
                    {
                        gradeName = DataManager.UserLevelDB.USER_COMPOSE_LEVEL_DATA[(int)UserData.Instance.ComposeLevel].Name;
                    }
                    else
                    {
                        gradeName = DataManager.UserLevelDB.USER_COMPOSE_LEVEL_DATA[DataManager.UserLevelDB.USER_COMPOSE_LEVEL_DATA.Count].Name;
                    }
                }
                break;
            case ETC_LEVEL_TYPE.FISHING:
                {
                    // Same lookup and fallback as the compose branch, against the fishing table
                    // and FishingLevel.
                    if (DataManager.UserLevelDB.USER_FISHING_LEVEL_DATA.ContainsKey((int)UserData.Instance.FishingLevel))
                    {
                        gradeName = DataManager.UserLevelDB.USER_FISHING_LEVEL_DATA[(int)UserData.Instance.FishingLevel].Name;
                    }
                    else
                    {
                        gradeName = DataManager.UserLevelDB.USER_FISHING_LEVEL_DATA[DataManager.UserLevelDB.USER_FISHING_LEVEL_DATA.Count].Name;
                    }
                }
                break;
        }

        return gradeName;
    }

    /// <summary>
    /// Twelve identifiers, each base id followed by its x2 variant.
    /// </summary>
    public static readonly string[] productInventory = new string[] {
            "dia_100",
            "dia_100x2",
            "dia_300",
            "dia_300x2",
            "dia_500",
            "dia_500x2",
            "dia_1000",
            "dia_1000x2",
            "dia_5000",
            "dia_5000x2",
            "dia_10000",
            "dia_10000x2"
        };
}
