/*
 * Item record with a unique key, index and count in obscured types.
 */
using CodeStage.AntiCheat.ObscuredTypes;

public class UserItemData
{
    public ObscuredString UKey;                 // 유니크 키 
    public ObscuredInt Index;
    public ObscuredInt Count;
}
