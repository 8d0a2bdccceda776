/*
 * Each chest adds itself to the dungeon's shared chest count on start and refreshes the dungeon
 * UI. While that count is above zero, the player's first touch rolls a weighted reward from the
 * chest table for the current dungeon grade, grants and shows it, then lowers the count and plays
 * the open animation.
 */
using UnityEngine;

public class ItemChestManager : MonoBehaviour
{
    public GameObject  m_particle;
    private Animator   m_animator;

    void Start()
    {
        m_animator      = GetComponent<Animator>();
        MonoSingleton<RandomDungeonManager>.Instance.BoxCount += 1;
        MonoSingleton<RandomDungeonUI>.Instance.UpdateMonsterCount();
    }
    private void OnTriggerEnter(Collider other)
    {    
        if(MonoSingleton<RandomDungeonManager>.Instance.BoxCount <= 0)
        {
            return;
        }

        if (other.CompareTag("Player") && !m_animator.GetBool("Open"))
        {
            // The table entry is the first one whose grade equals the dungeon's current grade.
            DUNGEON_CHEST_DATA data = DataManager.DungeonChestDB.m_dungeonChestData.Find(I => (int)I.Grade == MonoSingleton<RandomDungeonManager>.Instance.DungeonGrade);

            // The roll is 1 to 100, checked against running percent totals. For percents 30, 50
            // and 20 and a roll of 30, the first total of 30 is not above the roll, so the second
            // entry (total 80) is granted. When no total passes the roll, nothing is granted but
            // the chest still opens.
            int chance = Random.Range(1, 101);
            int total  = 0;

            for (int i = 0; i < data.ChestData.Count; i++)
            {
                total += (int)data.ChestData[i].Percent;

                if (total > chance)
                {
                    UserData.Instance.SetItemCount((int)data.ChestData[i].Index, (int)data.ChestData[i].Count, true);
                    MonoSingleton<RandomDungeonUI>.Instance.ShowGetItem((int)data.ChestData[i].Index,(int)data.ChestData[i].Count);
                    MonoSingleton<SoundManager>.Instance.OnPlaySFX("BoxOpen");
                    break;
                }
            }
            
            m_particle.SetActive(true);
            MonoSingleton<RandomDungeonManager>.Instance.BoxCount -= 1;
            MonoSingleton<RandomDungeonUI>.Instance.UpdateMonsterCount();
            // This flag is the guard checked above, so later touches of an opened chest do
            // nothing.
            m_animator.SetBool("Open", true);
        }
    }
}
