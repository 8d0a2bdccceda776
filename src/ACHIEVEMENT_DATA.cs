/*
 * Holds one achievement record as a serializable data class with no behaviour of its own. Its
 * indices, flag and counter use the anti-cheat ObscuredInt and ObscuredBool types so their
 * in-memory values stay encoded, and its rewards sit in three separate lists.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class ACHIEVEMENT_DATA
{
	public ObscuredInt	Index;              // 업적 인덱스
	public ObscuredBool	First;           // 업적 첫 시작 인지 여부
	public ACHIEVEMENT_TYPE	Type;        // 업적 타입
	public ACHIEVEMENT_TERMS_TYPE	TermsType;  // 업적 성공조건
	public ObscuredInt	NextIndex;          // 다음 업적 인덱스
	public ObscuredInt	ValueIndex;         // 업적 성공 수치
	public ObscuredInt	Count;				// 현재 업적 카운트 ( 무기 레벨 업 11 -> 15 레벨로 진행될 경우 11레벨 -> 12레벨 -> 13레벨 -> 14레벨 -> 15레벨 로 5단계 패스 처리되어서 카운트 처리해줄 변수 )
	public List<REWARD_TYPE> RewardType = new List<REWARD_TYPE>();		// 보상 타입
	public List<ObscuredInt> RewardIndex = new List<ObscuredInt>();		// 보상 인덱스
	public List<ObscuredInt> RewardCount = new List<ObscuredInt>();		// 보상 수치
}
