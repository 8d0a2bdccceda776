/*
 * Battle HUD that binds to the hero and horse controllers in Start, then redraws its bars from
 * their callbacks instead of polling. Hero HP, energy and experience, and the horse's HP, arrive
 * through the assigned callbacks; only the travel-distance bar is recomputed every frame. The
 * cached m_hp and m_energy hold the last values shown, so a highlight tween can run from the old
 * fill to the new one. Defeat comes from hero death or horse HP reaching zero. OnWin marks the
 * current dungeon stage cleared before it shows the result panel.
 */
using UnityEngine;

public class CarriageUI : MonoSingleton<CarriageUI>
{
    public UISprite m_spriteHp;
    public TweenFill m_spriteHpHighlight;
    public UILabel m_labelHp = null;

    public UISprite m_spriteExp;

    public UISprite m_spriteEnergy;
    public TweenFill m_spriteEnergyHighlight;
    public UILabel m_labelEnergy = null;

    public UIProgressBar m_progressDistance;
    public UISprite m_spriteHorseHp = null;

    public UILabel m_labelLevel;

    public HeroDetailPanel m_heroDetailPanel;
    public Defense_ResultPanel m_resultPanel;
    public PausePanel m_pausePanel;

    private HeroCtrl m_heroCtrl = null;

    /// <summary>
    /// Last HP and energy drawn; the highlight tweens start from these.
    /// </summary>
    float m_hp;
    float m_energy;

    void Start()
    {
        // BattleManager and HorseManager must have their controllers set up before this Start
        // runs; each assignment replaces any callback the controller already held.
        m_heroCtrl = MonoSingleton<BattleManager>.Instance.HERO_CTRL;
        m_heroCtrl.OnExpCallback = UpdateExp;
        m_heroCtrl.OnDamageCallback = UpdateHp;
        m_heroCtrl.OnEnergyCallback = UpdateEnergy;
                
        MonoSingleton<BattleManager>.Instance.HERO_CTRL.OnDieCallback = OnDefeat;

        MonoSingleton<HorseManager>.Instance.HORSE_CTRL.OnDamageCallback = UpdateCarriageHP;

        m_hp = m_heroCtrl.GET_CURRENT_HP;
        m_energy = m_heroCtrl.HERO_CURRENT_ENERGY;

        m_labelHp.text = string.Format("{0}/{1}", m_heroCtrl.GET_CURRENT_HP, m_heroCtrl.GET_MAX_HP);
        m_labelEnergy.text = string.Format("{0:N0}/{1}", m_heroCtrl.HERO_CURRENT_ENERGY, m_heroCtrl.HERO_MAX_ENERGY);

        UpdateExp();
    }
         
    void Update()
    {
        if (MonoSingleton<HorseManager>.Instance.END)
        {
            return;
        }

        // Gives the fraction of the route covered, between 0 and 1 while the distance stays within
        // MAX_DISTANCE. For example, 30 of 120 gives 0.25.
        m_progressDistance.value = MonoSingleton<CarriageManager>.Instance.GetCurrentDistance(MonoSingleton<HorseManager>.Instance.NEXT_INDEX, MonoSingleton<HorseManager>.Instance.transform.position)
                                   / MonoSingleton<CarriageManager>.Instance.MAX_DISTANCE;
    }

    void UpdateExp()
    {
        m_spriteExp.fillAmount = (float)m_heroCtrl.GET_EXP / (float)m_heroCtrl.GET_MAX_EXP;
        m_labelLevel.text = m_heroCtrl.LEVEL.ToString();
    }

    /// <summary>
    /// Example: max 100 and HP falling from 80 to 60. The highlight tweens from 0.8 to 0.6 while
    /// the fill jumps to 0.6, so the lost chunk visibly drains. The tween also plays on heals.
    /// </summary>
    void UpdateHp()
    {
        m_spriteHpHighlight.ResetToBeginning();
        m_spriteHpHighlight.from = m_hp / m_heroCtrl.GET_MAX_HP;
        m_spriteHpHighlight.to = (float)m_heroCtrl.GET_CURRENT_HP / (float)m_heroCtrl.GET_MAX_HP;
        m_spriteHpHighlight.PlayForward();
        
        m_spriteHp.fillAmount = (float)m_heroCtrl.GET_CURRENT_HP / (float)m_heroCtrl.GET_MAX_HP;
        m_labelHp.text = string.Format("{0}/{1}", m_heroCtrl.GET_CURRENT_HP, m_heroCtrl.GET_MAX_HP);

        m_hp = m_heroCtrl.GET_CURRENT_HP;
    }

    void UpdateEnergy()
    {
        // The highlight plays only when energy is spent; a gain just sets the fill.
        if(m_energy > m_heroCtrl.HERO_CURRENT_ENERGY)
        {
            m_spriteEnergyHighlight.ResetToBeginning();
            m_spriteEnergyHighlight.from = m_energy / m_heroCtrl.HERO_MAX_ENERGY;
            m_spriteEnergyHighlight.to = m_heroCtrl.HERO_CURRENT_ENERGY / m_heroCtrl.HERO_MAX_ENERGY;
            m_spriteEnergyHighlight.PlayForward();
        }

        m_spriteEnergy.fillAmount = m_heroCtrl.HERO_CURRENT_ENERGY / m_heroCtrl.HERO_MAX_ENERGY;
        m_labelEnergy.text = string.Format("{0:N0}/{1}", m_heroCtrl.HERO_CURRENT_ENERGY, m_heroCtrl.HERO_MAX_ENERGY);

        m_energy = m_heroCtrl.HERO_CURRENT_ENERGY;
    }

    public void UpdateCarriageHP()
    {
        m_spriteHorseHp.fillAmount = (float)MonoSingleton<HorseManager>.Instance.HORSE_CTRL.GET_CURRENT_HP / (float)MonoSingleton<HorseManager>.Instance.HORSE_CTRL.GET_MAX_HP;

        if(MonoSingleton<HorseManager>.Instance.HORSE_CTRL.GET_CURRENT_HP <= 0)
        {
            OnDefeat();
        }
    }

    public void OnWin()
    {
        // Matches the stage by dungeon type and stage index. When nothing matches, no clear flag
        // is set, but the win panel still shows.
        var data = UserData.Instance.DungeonData.Find(I => I.DungeonType == UserData.Instance.BattleInit.DungeonType
                                                        && (int)I.DungeonIndex == (int)UserData.Instance.BattleInit.StageIndex
                                                        );

        if(data != null)
        {
            data.Clear = true;
        }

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
}
