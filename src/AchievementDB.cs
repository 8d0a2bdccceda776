/*
 * Builds the achievement list from the AchievementTable asset. Load clears the list, then turns
 * each table row into an ACHIEVEMENT_DATA, casting the integer type codes to enums and splitting
 * the comma-separated reward columns into lists. The getter returns the same list object that Load
 * fills, so callers see every row Load added.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class AchievementDB
{
	private List<ACHIEVEMENT_DATA> m_achievementData = new List<ACHIEVEMENT_DATA> ();
	public List<ACHIEVEMENT_DATA> ACHIEVEMENT_DATA { 
		get { return m_achievementData; }
	}
	
	public void Load ()
	{
		m_achievementData.Clear ();
		
		AchievementTable table = Resources.Load<AchievementTable> (ResourcePath.PATH_RESOURCE_TABLE + "AchievementTable");

		for (int i = 0; i < table.param.Count; i++) {
			ACHIEVEMENT_DATA data = new ACHIEVEMENT_DATA ();
			data.Index = table.param [i].Index;
			data.First = table.param [i].First;
			data.Type = (ACHIEVEMENT_TYPE)table.param [i].Type;
			data.TermsType = (ACHIEVEMENT_TERMS_TYPE)table.param [i].TermsType;
			data.NextIndex = table.param [i].NextIndex;
			data.ValueIndex = table.param [i].ValueIndex;
			data.Count = table.param [i].Count;

			// A RewardType of exactly "None" leaves all three reward lists empty. Otherwise each
			// column is split on its own, so entries line up only when the columns list the same
			// number of values; e.g. "1,2", "10,20", "5,1" gives (1,10,5) and (2,20,1).
			if (!table.param [i].RewardType.Equals ("None")) {
				string[] rewardType = table.param[i].RewardType.Split (',');
				for (int p = 0; p < rewardType.Length; p++) {
					data.RewardType.Add ((REWARD_TYPE)int.Parse (rewardType [p]));
				}

				rewardType = table.param[i].RewardIndex.Split (',');
				for (int p = 0; p < rewardType.Length; p++) {
					data.RewardIndex.Add (int.Parse (rewardType [p]));
				}

				rewardType = table.param[i].RewardCount.Split (',');
				for (int p = 0; p < rewardType.Length; p++) {
					data.RewardCount.Add (int.Parse (rewardType [p]));
				}
			}

            m_achievementData.Add (data);
		}
    }
}
