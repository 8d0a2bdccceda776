/*
 * Loads two level tables from Resources into dictionaries keyed by level. The first dictionary
 * holds user levels with max experience, stamina and a list of match monsters. The other two hold
 * fishing and compose levels, both built from the same rows of a second table. Load must run
 * before the read-only properties return any data. Calling it again clears and refills all three
 * dictionaries.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Fields are obscured types, and the plain values copied from the table are converted on
/// assignment.
/// </summary>
public class USER_LEVEL_DATA
{
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt Level;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt MaxExp;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt Stamina;                              
    public List<CodeStage.AntiCheat.ObscuredTypes.ObscuredInt> MatchMonster = new List<CodeStage.AntiCheat.ObscuredTypes.ObscuredInt>();
}

public class USER_ETC_LEVEL_DATA
{
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt Level;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt MaxExp;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredString Name;
}

public class UserLevelDB
{
    /// <summary>
    /// Keyed by Level. Add throws if the table repeats a level.
    /// </summary>
    private Dictionary<int, USER_LEVEL_DATA> m_userLevelData = new Dictionary<int, USER_LEVEL_DATA>();


    private Dictionary<int, USER_ETC_LEVEL_DATA> m_userFishingLevelData = new Dictionary<int, USER_ETC_LEVEL_DATA>();
    private Dictionary<int, USER_ETC_LEVEL_DATA> m_userComposeLevelData = new Dictionary<int, USER_ETC_LEVEL_DATA>();
    /*=========================================================================================================*/
    /*                                                  Get, Set                                               */
    /*=========================================================================================================*/
    public Dictionary<int, USER_LEVEL_DATA> USER_LEVEL_DATA
    {
        get { return m_userLevelData; }
    }
    public Dictionary<int, USER_ETC_LEVEL_DATA> USER_FISHING_LEVEL_DATA
    {
        get { return m_userFishingLevelData; }
    }
    public Dictionary<int, USER_ETC_LEVEL_DATA> USER_COMPOSE_LEVEL_DATA
    {
        get { return m_userComposeLevelData; }
    }
    /*=========================================================================================================*/
    /*                                                Public, Protected                                        */
    /*=========================================================================================================*/
    public void Load()
    {

        // Clearing first lets Load run again without duplicate-key exceptions from Add.
        m_userLevelData.Clear();
		m_userFishingLevelData.Clear ();
		m_userComposeLevelData.Clear ();

        UserLevelTable table = Resources.Load<UserLevelTable>(ResourcePath.PATH_RESOURCE_TABLE + "UserLevelTable");
        
        int nCount = table.param.Count;
        for (int i = 0; i < nCount; i++)
        {
            USER_LEVEL_DATA data = new USER_LEVEL_DATA();
            data.Level = table.param[i].Level;
            data.MaxExp = table.param[i].MaxExp;
            data.Stamina = table.param[i].Stamina;
            data.MatchMonster.Clear();
            // Example: "3,7,12" becomes 3, 7 and 12. A piece that is not an integer makes
            // int.Parse throw, which stops the load.
            string[] strMatch = table.param[i].MatchMonster.Split(','); // dd,sdd,d 이런 형식의 문자열 데이터를 ',' 문자 기준으로 분리
            for (int j = 0; j < strMatch.Length; j++)
            {
                data.MatchMonster.Add(int.Parse(strMatch[j]));
            }

            m_userLevelData.Add(data.Level, data);
            
        }

		UserETCLevelTable etcTable = Resources.Load<UserETCLevelTable>(ResourcePath.PATH_RESOURCE_TABLE + "UserETCLevelTable");

		nCount = etcTable.param.Count;
		// Each row yields one fishing entry and one compose entry under the same level, so both
		// dictionaries end up with the same keys.
		for (int i = 0; i < nCount; i++) {

			USER_ETC_LEVEL_DATA fishingData = new USER_ETC_LEVEL_DATA ();
			USER_ETC_LEVEL_DATA composeData = new USER_ETC_LEVEL_DATA ();

			fishingData.Level = etcTable.param [i].Level;
			fishingData.MaxExp = etcTable.param [i].FishingMaxExp;
			fishingData.Name = etcTable.param [i].FishingName;

			m_userFishingLevelData.Add (fishingData.Level, fishingData);

			composeData.Level = etcTable.param [i].Level;
			composeData.MaxExp = etcTable.param [i].ComposeMaxExp;
			composeData.Name = etcTable.param [i].ComposeName;

			m_userComposeLevelData.Add (composeData.Level, composeData);
		}
    }
}
