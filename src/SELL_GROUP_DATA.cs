/*
 * Holds one sell group's item indexes and item counts as two separate lists, both starting empty.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class SELL_GROUP_DATA
{
	public ObscuredInt Index;
	public List<ObscuredInt> ItemIndex = new List<ObscuredInt>();
	public List<ObscuredInt> ItemCount = new List<ObscuredInt>();
}
