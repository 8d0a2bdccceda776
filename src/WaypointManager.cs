/*
 * When woken, each waypoint spawns a monster with 4 in 10 odds, since the roll of 0 to 9 must
 * exceed 5. The monster is a random entry from the first list in the dungeon's spawn table, at 1.2
 * scale and the current grade, with a callback that refreshes the dungeon UI.
 */
using UnityEngine;

public class WaypointManager : MonoBehaviour
{
    void Awake()
    {
        if(Random.Range(0, 10) > 5)
        {
            // The upper bound is exclusive, so the index is always within the list.
            int _index = Random.Range(0, MonoSingleton<RandomDungeonManager>.Instance.SPAWN_DATA.SpawnList[0].Count);

            MonoSingleton<BattleManager>.Instance.SetMonsterList(
                transform.localPosition,
                Vector3.zero,
                new Vector3(1.2f, 1.2f, 1.2f), 
                MonoSingleton<RandomDungeonManager>.Instance.SPAWN_DATA.SpawnList[0][_index].Index,
                1, false, MonoSingleton<RandomDungeonUI>.Instance.UpdateMonsterCount, MonoSingleton<RandomDungeonManager>.Instance.DungeonGrade);
            MonoSingleton<RandomDungeonUI>.Instance.UpdateMonsterCount();
        }
    }
}
