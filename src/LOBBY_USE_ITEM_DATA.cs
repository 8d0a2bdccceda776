/*
 * Holds one lobby use-item record: an index, a type, and lists of item indices and counts, stored
 * as ObscuredInt values.
 */
using UnityEngine;
using System.Collections.Generic;

public class LOBBY_USE_ITEM_DATA {
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt Index;
    public LOBBY_USE_ITEM_TYPE Type;
    /// <summary>
    /// Both lists start empty rather than null.
    /// </summary>
    public List<CodeStage.AntiCheat.ObscuredTypes.ObscuredInt> ItemIndex = new List<CodeStage.AntiCheat.ObscuredTypes.ObscuredInt>();
    public List<CodeStage.AntiCheat.ObscuredTypes.ObscuredInt> ItemCount = new List<CodeStage.AntiCheat.ObscuredTypes.ObscuredInt>();
}
