/*
 * Summons extra monsters around a boss on a timer: when the timer reaches zero it restarts from
 * the cooldown and, if fewer than two monsters are alive, asks the battle manager to spawn a
 * group.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossMonsterController : MonoBehaviour
{
    float m_summonCoolTime;
    float m_summonCoolTimeMax;
    int m_summonIndex;
    int m_summonCount;

    public void SetSummonData(float _coolTime, int _summonIndex, int _summonCount)
    {
        m_summonCoolTimeMax = _coolTime;
        // The first summon check comes 10 seconds after setup, whatever _coolTime is; later checks
        // use _coolTime.
        m_summonCoolTime = 10.0f;
        m_summonIndex = _summonIndex;
        m_summonCount = _summonCount;
    }

#region 업데이트
    void Update()
    {
        if(m_summonCoolTime <= 0.0f)
        {
            // The timer restarts even when nothing is summoned, so the next check waits a full
            // cooldown.
            m_summonCoolTime = m_summonCoolTimeMax;
            // 만약 배틀씬안에 몬스터가 일정마리 이하면 소환
            if(MonoSingleton<BattleManager>.Instance.GetMonsterAliveCount() < 2)
            {
                MonoSingleton<BattleManager>.Instance.SetMonsterList(transform.position + new Vector3(Random.insideUnitCircle.x, 0.0f, Random.insideUnitCircle.y) * 1.0f, Vector3.zero, new Vector3(1.2f, 1.2f, 1.2f), m_summonIndex, m_summonCount, false, 1);
            }
        }
        else
        {
            m_summonCoolTime -= Time.deltaTime;
        }
    }

#endregion    
}
