/// <summary>
/// Plain-typed item record holding a unique key, item index and count.
/// </summary>
public class PARSE_UserItemData
{
    public string UKey;                             // 유니크 키 
    public int Index;
    public int Count;
}
