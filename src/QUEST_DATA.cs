/*
 * Plain holder for one quest's settings; the integer fields use ObscuredInt, which keeps their
 * values encoded in memory.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

using CodeStage.AntiCheat.ObscuredTypes;
//퀘스트 데이터 정보
public class QUEST_DATA
{
	public ObscuredInt Index;
	public QUEST_TYPE QuestType;
	/// <summary>
	/// The three reward lists start empty and are filled separately.
	/// </summary>
	public List<REWARD_TYPE> RewardType = new List<REWARD_TYPE> ();
	public List<ObscuredInt> RewardIndex = new List<ObscuredInt>();
	public List<ObscuredInt> RewardCount = new List<ObscuredInt> ();
	public MISSION_TYPE MissionType;//미션타입
	public ObscuredInt ItemIndex;
	public ObscuredInt Count; //몬스터 죽이기 카운트 
}
