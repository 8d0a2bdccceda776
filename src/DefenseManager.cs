/*
 * Holds the defense mode's life count and wave counter. Life starts at 10, and each DecreaseLife
 * takes one away, asking the defense UI to show defeat at zero or below. Start shows an opening
 * notice and, ten seconds later, spawns a boss and shakes the camera. WaveUpdate has the spawn
 * manager spawn the current wave before advancing the counter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DefenseManager : MonoSingleton<DefenseManager>
{
    public SpawnManager m_spawnManager;

    private int m_wave;
    private int m_curLife;
    private int m_maxLife = 10;

    public int CURRENT_LIFE { get { return m_curLife; } }
    public int MAX_LIFE { get { return m_maxLife; } }
    public int Wave { get { return m_wave; } }


    private void Start()
    {
        m_curLife = m_maxLife;

        MonoSingleton<NoticeManager>.Instance.ShowMessage(
            "몬스터로부터의 침략을 막으십시오!", "UI");

        StartCoroutine("BossSpawn");
    }

    IEnumerator BossSpawn()
    {
        yield return new WaitForSeconds(10f);

        MonoSingleton<NoticeManager>.Instance.ShowMessage(
            "악마가 출현하였습니다 !", "UI");

        MonoSingleton<BattleManager>.Instance.SetMonsterList(new Vector3(-73.0f, 0.0f, 126.0f), Vector3.zero,
            new Vector3(1.5f, 1.5f, 1.5f), 7, 1, false, 1);
            

        MonoSingleton<CameraManager>.Instance.SetState(CAMERA_STATE.SHAKE);
    }

    public void WaveUpdate()
    {
        // Order matters here. SpawnManager reads Wave as the index of the wave to spawn, so wave 0
        // spawns SpawnList[0] and only then becomes 1.
        m_spawnManager.WaveUpdate();
        m_wave++;
    }

    public int GetMaxWave()
    {
        return (int)UserData.Instance.BattleInit.WaveCount;
    }

    public void DecreaseLife()
    {
        m_curLife--;

        // Every call that leaves life at or below zero calls OnDefeat, not only the first.
        if (m_curLife <= 0)
            MonoSingleton<DefenseUI>.Instance.OnDefeat();
    }
}
