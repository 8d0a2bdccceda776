/*
 * Drives the carriage horse along the CarriageManager waypoints with a NavMeshAgent. It registers
 * the horse in the battle hero list so enemies can hit it. On reaching a waypoint it spawns that
 * wave and moves its target on. The new target is only handed to the agent by MoveCheck, once no
 * wave monsters are left alive, so the horse waits at each waypoint until the wave is cleared.
 */
using UnityEngine;
using UnityEngine.AI;

public class HorseManager : MonoSingleton<HorseManager>
{
    public int NEXT_INDEX
    {
        get
        {
            return m_nextIndex;
        }
    }
    public HorseCtrl HORSE_CTRL
    {
        get
        {
            return m_horseCtrl;
        }
    }
    public bool END
    {
        get
        {
            return m_end;
        }
    }

    private NavMeshAgent m_navMeshAgent;
    private int m_nextIndex;
    private Vector3 m_nextPos;
    private HorseCtrl m_horseCtrl;
    private bool m_end = false;

    private void Start()
    {
        m_navMeshAgent = GetComponent<NavMeshAgent>();

        m_nextIndex = 0;
        m_nextPos = MonoSingleton<CarriageManager>.Instance.GetPos(m_nextIndex);
        m_navMeshAgent.SetDestination(m_nextPos);

        m_horseCtrl = GetComponent<HorseCtrl>();
        MonoSingleton<BattleManager>.Instance.HERO_LIST.Add(transform, m_horseCtrl);
    }

    private void Update()
    {
        if (m_end)
        {
            return;
        }

        // Arrival means within 1 unit, since the agent may stop short of the exact point.
        if (Vector3.Distance(transform.position, m_nextPos) <= 1.0f)
        {
            MonoSingleton<CarriageManager>.Instance.SpawnMonster(m_nextIndex, transform.position);
            foreach (var item in MonoSingleton<BattleManager>.Instance.MONSTER_LIST)
            {
                // Only monsters with no death callback get MoveCheck, so callbacks set elsewhere
                // are kept.
                if(item.Value.OnDieCallback == null)
                {
                    item.Value.OnDieCallback = MoveCheck;
                }
            }
            m_nextIndex++;
            if (MonoSingleton<CarriageManager>.Instance.GetPosMaxCount() > m_nextIndex)
            {
                m_nextPos = MonoSingleton<CarriageManager>.Instance.GetPos(m_nextIndex);
            }
            else
            {
                // Passing the last waypoint ends the run for good. Update then does nothing more,
                // and the win screen is shown.
                m_end = true;
                MonoSingleton<CarriageUI>.Instance.OnWin();
            }
        }
    }

    /// <summary>
    /// Runs on each monster death and resumes travel only when the last wave monster is gone.
    /// </summary>
    private void MoveCheck()
    {
        if(MonoSingleton<BattleManager>.Instance.GetMonsterAlive() == false)
        {
            m_navMeshAgent.SetDestination(m_nextPos);
        }
    }

    public void Stop()
    {
        m_navMeshAgent.isStopped = true;
    }

    public void Resume()
    {
        m_navMeshAgent.isStopped = false;
    }
}
