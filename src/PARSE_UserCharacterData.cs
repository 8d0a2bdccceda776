/// <summary>
/// Plain copy of UserCharacterData, holding the same six slot ids as ints.
/// </summary>
public class PARSE_UserCharacterData
{
    public int Base_ID;                     // 장착할 바디 타입
    public int Weapon_ID;                   // 장착할 무기 타입
    public int Back_ID;                     // 장착할 망토 타입
    public int Hair_ID;                     // 장착할 헤어 타입
    public int Head_ID;                     // 장착할 아머 타입
    public int Shield_ID;                   // 장착할 아머 타입
}
