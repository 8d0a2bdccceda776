/*
 * Drives the defense battle's HUD: hero HP, energy, experience and level bars, the wave and
 * remaining-life labels, the wave-skip button, and the result and side panels. Start takes the
 * hero from BattleManager, registers the update methods as its experience, damage, energy and
 * death callbacks, and fills the labels once; after that the bars change only when the hero calls
 * back. OnCheckSkip runs with no living monster and either ends the battle through OnWin or offers
 * the skip button. OnClickSkip advances the wave in DefenseManager and plays the WaveEffect
 * banner. m_hp and m_energy hold the previous values that the highlight tweens start from.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class DefenseUI : MonoSingleton<DefenseUI>
{
    public UISprite m_spriteHp;
    public TweenFill m_spriteHpHighlight;
    public UILabel m_labelHp;
    public UISprite m_spriteExp;
    public UISprite m_spriteEnergy;
    public TweenFill m_spriteEnergyHighlight;
    public UILabel m_labelEnergy;
    public SpawnManager[] m_spawnManager;
    public GameObject m_objSkilBtn;
    public UILabel m_labelLevel;

    public TweenAlpha m_tweenAlpha;
    public UILabel m_labelWave;
    public UILabel m_labelWaveCount;

    public HeroDetailPanel m_heroDetailPanel;

    public Defense_ResultPanel m_resultPanel;
    public PausePanel m_pausePanel;
    public UILabel m_labelLifeCount;

    private HeroCtrl m_heroCtrl;

    /// <summary>
    /// Holds the last HP shown, so the next damage callback can tween the highlight down from it.
    /// </summary>
    private float m_hp;
    private float m_energy;

    private void Start()
    {
        if (!m_objSkilBtn.activeSelf)
            m_objSkilBtn.SetActive(true);

        m_heroCtrl = MonoSingleton<BattleManager>.Instance.HERO_CTRL;
        m_labelWaveCount.text = string.Format("WAVE {0}/{1}", MonoSingleton<DefenseManager>.Instance.Wave, MonoSingleton<DefenseManager>.Instance.GetMaxWave());
        // The callbacks are assigned, not added, so they replace any handlers the hero already
        // had.
        m_heroCtrl.OnExpCallback = UpdateExp;
        m_heroCtrl.OnDamageCallback = UpdateHp;
        m_heroCtrl.OnEnergyCallback = UpdateEnergy;
        m_heroCtrl.OnDieCallback = OnDefeat;
        UpdateExp();
        UpdateLife();

        // Seeds the previous values so the first damage or energy callback tweens from the
        // starting amounts.
        m_hp = m_heroCtrl.GET_CURRENT_HP;
        m_energy = m_heroCtrl.HERO_CURRENT_ENERGY;

        m_labelHp.text = string.Format("{0}/{1}", m_heroCtrl.GET_CURRENT_HP, m_heroCtrl.GET_MAX_HP);
        m_labelEnergy.text = string.Format("{0:N0}/{1}", m_heroCtrl.HERO_CURRENT_ENERGY, m_heroCtrl.HERO_MAX_ENERGY);
    }

    private void UpdateExp()
    {
        m_spriteExp.fillAmount = (float)m_heroCtrl.GET_EXP / m_heroCtrl.GET_MAX_EXP;
        m_labelLevel.text = m_heroCtrl.LEVEL.ToString();
    }

    private void UpdateHp()
    {
        // HpHighlight

        m_spriteHpHighlight.ResetToBeginning();
        // The highlight tweens from the old fraction to the new one while the main bar jumps
        // straight to the new one, which leaves a trailing strip for the amount lost. Example: max
        // 200, previous 150 and current 100 give a tween from 0.75 to 0.5 and a fill of 0.5.
        m_spriteHpHighlight.from = m_hp / m_heroCtrl.GET_MAX_HP;
        m_spriteHpHighlight.to = (float)m_heroCtrl.GET_CURRENT_HP / m_heroCtrl.GET_MAX_HP;
        m_spriteHpHighlight.PlayForward();

        m_spriteHp.fillAmount = (float)m_heroCtrl.GET_CURRENT_HP / m_heroCtrl.GET_MAX_HP;
        m_labelHp.text = string.Format("{0}/{1}", m_heroCtrl.GET_CURRENT_HP, m_heroCtrl.GET_MAX_HP);

        m_hp = m_heroCtrl.GET_CURRENT_HP;
    }

    private void UpdateEnergy()
    {
        // Only a drop in energy plays the highlight; a gain just updates the bar and the label.
        if (m_energy > m_heroCtrl.HERO_CURRENT_ENERGY)
        {
            m_spriteEnergyHighlight.ResetToBeginning();
            m_spriteEnergyHighlight.from = m_energy / m_heroCtrl.HERO_MAX_ENERGY;
            m_spriteEnergyHighlight.to = m_heroCtrl.HERO_CURRENT_ENERGY / m_heroCtrl.HERO_MAX_ENERGY;
            m_spriteEnergyHighlight.PlayForward();
        }

        m_spriteEnergy.fillAmount = m_heroCtrl.HERO_CURRENT_ENERGY / m_heroCtrl.HERO_MAX_ENERGY;
        // N0 prints the current energy as a whole number with group separators, while the maximum
        // is printed as it is.
        m_labelEnergy.text = string.Format("{0:N0}/{1}", m_heroCtrl.HERO_CURRENT_ENERGY, m_heroCtrl.HERO_MAX_ENERGY);

        m_energy = m_heroCtrl.HERO_CURRENT_ENERGY;
    }

    public void UpdateLife()
    {
        m_labelLifeCount.text = string.Format("남은 목숨 : {0}/{1}", MonoSingleton<DefenseManager>.Instance.CURRENT_LIFE, MonoSingleton<DefenseManager>.Instance.MAX_LIFE);
    }

    public void OnClickSkip()
    {
        // Skipping is refused while any monster is still alive.
        if (MonoSingleton<BattleManager>.Instance.GetMonsterAlive())
            return;

        MonoSingleton<DefenseManager>.Instance.WaveUpdate();
        // Hides the button until OnCheckSkip shows it again after the next wave is cleared.
        m_objSkilBtn.SetActive(false);
        StartCoroutine("WaveEffect");
    }

    /// <summary>
    /// 웨이브 남은 몬스터 체크
    /// </summary>
    public void OnCheckSkip()
    {
        if (!MonoSingleton<BattleManager>.Instance.GetMonsterAlive())
        {
            // Once the current wave has reached the maximum, clearing it wins the battle instead
            // of offering another skip.
            if (MonoSingleton<DefenseManager>.Instance.Wave >= MonoSingleton<DefenseManager>.Instance.GetMaxWave())
            {
                OnWin();
            }
            else
                m_objSkilBtn.SetActive(true);
        }
    }

    public void OnWin()
    {
        // Marks as cleared the stage that matches the battle's dungeon type and stage index. If
        // the user has no record for it, nothing is marked, but the win is still shown.
        USER_DUNGEON_DATA dungeonData = UserData.Instance.DungeonData.Find(I => I.DungeonType == UserData.Instance.BattleInit.DungeonType &&
                                                    I.DungeonIndex == UserData.Instance.BattleInit.StageIndex);
        if (dungeonData != null)
            dungeonData.Clear = true;

        m_resultPanel.gameObject.SetActive(true);
        m_resultPanel.WIN();
    }

    public void OnDefeat()
    {
        m_resultPanel.gameObject.SetActive(true);
        m_resultPanel.DEFEAT();
    }

    public void OnClickStatusDetail()
    {
        m_heroDetailPanel.gameObject.SetActive(true);
        m_heroDetailPanel.SetData();
    }

    public void OnClickPause()
    {
        m_pausePanel.gameObject.SetActive(true);
    }

    private IEnumerator WaveEffect()
    {
        m_tweenAlpha.ResetToBeginning();
        m_labelWave.text = string.Format("{0} WAVE", MonoSingleton<DefenseManager>.Instance.Wave);
        m_labelWaveCount.text = string.Format("WAVE {0}/{1}", MonoSingleton<DefenseManager>.Instance.Wave, MonoSingleton<DefenseManager>.Instance.GetMaxWave());
        m_tweenAlpha.gameObject.SetActive(true);
        m_tweenAlpha.PlayForward();

        // Holds the banner for 2.5 seconds, then gives the reverse fade one second before hiding
        // it. OnClickSkip starts this coroutine by its name string, so renaming it would stop the
        // banner from playing.
        yield return new WaitForSeconds(2.5f);

        m_tweenAlpha.PlayReverse();

        yield return new WaitForSeconds(1);

        m_tweenAlpha.gameObject.SetActive(false);
    }
}
