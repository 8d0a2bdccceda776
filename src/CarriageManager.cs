/*
 * Route and wave data for the carriage stage. On Start it loads the spawn table for the current
 * stage. It also measures each leg of the waypoint path, from a fixed start point (20, 0, 13) to
 * the first waypoint and then from waypoint to waypoint, and sums them into MAX_DISTANCE.
 * HorseManager moves along the waypoints from GetPos and calls SpawnMonster on arrival.
 * GetCurrentDistance turns a position into the distance travelled so far.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarriageManager : MonoSingleton<CarriageManager>
{
    public List<Transform> m_posList = new List<Transform>();
    /// <summary>
    /// One spawn point per wave. Its count also sets the number of waves.
    /// </summary>
    public List<Transform> m_monsterPosList = new List<Transform>();
    /// <summary>
    /// Length of each leg. Entry i ends at waypoint i.
    /// </summary>
    private List<float> m_distanceList = new List<float>();
    private SPAWN_DATA m_spawnData;
    private float m_maxDistance = 0;
    private int m_maxWave;

    public SPAWN_DATA SPAWN_DATA
    {
        get
        {
            return m_spawnData;
        }
    }
    public float MAX_DISTANCE
    {
        get
        {
            return m_maxDistance;
        }
    }

    private void Start()
    {
        m_spawnData = DataManager.CarriageSpawnDB.CARRIAGE_SPAWN_DATA[(int)UserData.Instance.BattleInit.StageIndex];
        m_maxWave = m_monsterPosList.Count;

        m_maxDistance = 0.0f;
        int len = m_posList.Count;
        for (int i = 0; i < len; i++)
        {
            float distance = 0.0f;

            if (i - 1 < 0)
            {
                distance = Vector3.Distance(new Vector3(20, 0, 13), m_posList[0].position);
                m_maxDistance = distance;
                m_distanceList.Add(distance);
            }
            else
            {
                distance = Vector3.Distance(m_posList[i - 1].position, m_posList[i].position);
                m_maxDistance += distance;
                m_distanceList.Add(distance);
            }
        }
    }

    public Vector3 GetPos(int _index)
    {
        return m_posList[_index].position;
    }

    public int GetPosMaxCount()
    {
        return m_posList.Count;
    }

    // Next Position 이전 지점들의 합 - distance3(현재 동선, 2에서 3으로 향하는 경로에서 현위치  - Next Position) = 현재위치까지의 총 이동거리
    public float GetCurrentDistance(int _index, Vector3 _pos)
    {
        // Example: with legs of 10 and 8, at _index 1 and 3 units short of waypoint 1, this gives
        // 8 − 3 = 5, and the loop adds 10 to make 15.
        float distance = 0.0f;
        distance = Vector3.Distance(_pos, m_posList[_index].position);
        distance = m_distanceList[_index] - distance;

        // Adds the lengths of all earlier legs, measured again from the positions instead of read
        // from m_distanceList.
        for (int i = 0; i < _index; i++)
        {
            if (i - 1 < 0)
            {
                distance += Vector3.Distance(new Vector3(20, 0, 13), m_posList[0].position);
            }
            else
            {
                distance += Vector3.Distance(m_posList[i - 1].position, m_posList[i].position);
            }
        }

        return distance;
    }

    /// <summary>
    /// Spawns every entry of this wave's spawn list at the wave's spawn point. The monsters are
    /// flagged as wave monsters and head for _pos. Waves past the spawn point count are ignored.
    /// </summary>
    public void SpawnMonster(int _wave, Vector3 _pos)
    {
        if (_wave >= m_maxWave)
        {
            return;
        }

        int len = m_spawnData.SpawnList[_wave].Count;
        for (int i = 0; i < len; i++)
        {
            // Index 0 marks an empty slot in the spawn table.
            if (m_spawnData.SpawnList[_wave][i].Index == 0)
            {
                continue;
            }

            MonoSingleton<BattleManager>.Instance.SetMonsterList(m_monsterPosList[_wave].position, _pos, new Vector3(1.3f, 1.3f, 1.3f), (int)m_spawnData.SpawnList[_wave][i].Index, (int)m_spawnData.SpawnList[_wave][i].Count, true);
        }
    }
}
