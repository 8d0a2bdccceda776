/*
 * Drives the raid HUD: hero HP, energy, experience and level, a boss HP bar, and the result,
 * detail and pause panels. Start waits one frame, takes the hero from BattleManager and the boss
 * from its monster list, registers the update methods as their callbacks, and fills the labels
 * once. OnWin and OnDefeat are public, so the end of the raid can be reported from outside this
 * class.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class RaidUI : MonoSingleton<RaidUI>
{
    public UISprite m_spriteHp;
    public TweenFill m_spriteHpHighlight;
    public UILabel m_labelHp;
    public UISprite m_spriteExp;

    public UISprite m_spriteEnergy;
    public TweenFill m_spriteEnergyHighlight;
    public UILabel m_labelEnergy;
    public UILabel m_labelLevel;

    public UISprite m_spriteBossHP;

    public Defense_ResultPanel m_resultPanel;
    public HeroDetailPanel m_heroDetailPanel;
    public PausePanel m_pausePanel;

    private HeroCtrl m_heroCtrl;
    private CharacterCtrl m_bossCtrl;

    private float m_hp;
    private float m_energy;

    private IEnumerator Start()
    {
        // Waits to the next frame so the battle has spawned the hero and monsters before they are
        // looked up: RaidManager spawns the boss at this frame's end.
        yield return null;

        m_heroCtrl = MonoSingleton<BattleManager>.Instance.HERO_CTRL;

        // Takes the first monster flagged as boss.
        foreach (var item in MonoSingleton<BattleManager>.Instance.MONSTER_LIST)
        {
            if (item.Value.IS_BOSS)
            {
                m_bossCtrl = item.Value;
                break;
            }
        }

        m_heroCtrl.OnExpCallback = UpdateExp;
        m_heroCtrl.OnDamageCallback = UpdateHp;
        m_heroCtrl.OnEnergyCallback = UpdateEnergy;
        // Only the boss's damage callback is set here, so its bar moves only when the boss takes
        // damage.
        m_bossCtrl.OnDamageCallback = UpdateBossHP;

        // Seeds the previous values so the first damage or energy callback tweens from the
        // starting amounts.
        m_hp = m_heroCtrl.GET_CURRENT_HP;
        m_energy = m_heroCtrl.HERO_CURRENT_ENERGY;
        m_labelHp.text = string.Format("{0}/{1}", m_heroCtrl.GET_CURRENT_HP, m_heroCtrl.GET_MAX_HP);
        m_labelEnergy.text = string.Format("{0:N0}/{1}", m_heroCtrl.HERO_CURRENT_ENERGY, m_heroCtrl.HERO_MAX_ENERGY);

        UpdateExp();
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
        // The highlight trails from the old fraction to the new one while the main bar jumps
        // straight to the new one. Example: max 500, previous 500 and current 350 give a tween
        // from 1.0 to 0.7 and a fill of 0.7.
        m_spriteHpHighlight.from = m_hp / m_heroCtrl.GET_MAX_HP;
        m_spriteHpHighlight.to = (float)m_heroCtrl.GET_CURRENT_HP / m_heroCtrl.GET_MAX_HP;
        m_spriteHpHighlight.PlayForward();

        m_spriteHp.fillAmount = (float)m_heroCtrl.GET_CURRENT_HP / m_heroCtrl.GET_MAX_HP;
        m_labelHp.text = string.Format("{0}/{1}", m_heroCtrl.GET_CURRENT_HP, m_heroCtrl.GET_MAX_HP);

        m_hp = m_heroCtrl.GET_CURRENT_HP;
    }

    private void UpdateBossHP()
    {
        // Both values are cast to float, so the result is a fraction and not an integer quotient.
        // Example: 300 of 1200 gives a fill of 0.25.
        m_spriteBossHP.fillAmount = (float)m_bossCtrl.GET_CURRENT_HP / (float)m_bossCtrl.GET_MAX_HP;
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
        m_labelEnergy.text = string.Format("{0:N0}/{1}", m_heroCtrl.HERO_CURRENT_ENERGY, m_heroCtrl.HERO_MAX_ENERGY);

        m_energy = m_heroCtrl.HERO_CURRENT_ENERGY;
    }

    public void OnClickStatusDetail()
    {
        m_heroDetailPanel.gameObject.SetActive(true);
        m_heroDetailPanel.SetData();
    }

    public void OnWin()
    {
        // Marks the stage that matches the battle's dungeon type and stage index as cleared, if
        // the user has a record for it, and then opens the win result.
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

    public void OnClickPause()
    {
        m_pausePanel.gameObject.SetActive(true);
    }
}
