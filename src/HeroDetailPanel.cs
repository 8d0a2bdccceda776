/*
 * Stat sheet for the battle hero. SetData nearly stops game time and copies attack, defense, max
 * HP, energy, energy gain, move speed, and the three skill levels and cooldowns from the hero
 * controller into labels. OnClickClose restores normal time and hides the panel.
 */
using UnityEngine;

public class HeroDetailPanel : MonoBehaviour
{
    public UILabel m_labelAtk;
    public UILabel m_labelDef;
    public UILabel m_labelHp;
    public UILabel m_labelEnergy;
    public UILabel m_labelEnergyIncrease;
    public UILabel m_labelMoveSpeed;
    public UILabel m_labelSkillLevel_1;
    public UILabel m_labelSkillLevel_2;
    public UILabel m_labelSkillLevel_3;
    public UILabel m_labelSkillCoolTime_1;
    public UILabel m_labelSkillCoolTime_2;
    public UILabel m_labelSkillCoolTime_3;

    public void SetData()
    {
        // A scale of 0.001 runs the game at a thousandth of normal speed rather than zero, so
        // time-scaled motion crawls instead of halting.
        Time.timeScale = 0.001f;

        m_labelAtk.text = string.Format("{0}", MonoSingleton<BattleManager>.Instance.HERO_CTRL.HERO_ATK);
        m_labelDef.text = string.Format("{0}", MonoSingleton<BattleManager>.Instance.HERO_CTRL.HERO_DEF);
        m_labelHp.text = string.Format("{0}", MonoSingleton<BattleManager>.Instance.HERO_CTRL.GET_MAX_HP);

        m_labelEnergy.text = string.Format("{0}", MonoSingleton<BattleManager>.Instance.HERO_CTRL.HERO_MAX_ENERGY);
        // F1 keeps one decimal, so 2.46 shows as 2.5.
        m_labelEnergyIncrease.text = string.Format("{0:F1}", MonoSingleton<BattleManager>.Instance.HERO_CTRL.HERO_ENERGY_INCREASE);
        m_labelMoveSpeed.text = string.Format("{0:F1}", MonoSingleton<BattleManager>.Instance.HERO_CTRL.HERO_MOVE_SPEED);

        m_labelSkillLevel_1.text = string.Format("lV. {0}", MonoSingleton<BattleManager>.Instance.HERO_CTRL.GET_SKILL_LEVEL_1);
        m_labelSkillLevel_2.text = string.Format("lV. {0}", MonoSingleton<BattleManager>.Instance.HERO_CTRL.GET_SKILL_LEVEL_2);
        m_labelSkillLevel_3.text = string.Format("lV. {0}", MonoSingleton<BattleManager>.Instance.HERO_CTRL.GET_SKILL_LEVEL_3);

        m_labelSkillCoolTime_1.text = string.Format("{0:F1}", MonoSingleton<BattleManager>.Instance.HERO_CTRL.MaxSkillCoolTime_1);
        m_labelSkillCoolTime_2.text = string.Format("{0:F1}", MonoSingleton<BattleManager>.Instance.HERO_CTRL.MaxSkillCoolTime_2);
        m_labelSkillCoolTime_3.text = string.Format("{0:F1}", MonoSingleton<BattleManager>.Instance.HERO_CTRL.MaxSkillCoolTime_3);
    }

    public void OnClickClose()
    {
        // Always resets the scale to 1, even if another panel had also lowered it.
        Time.timeScale = 1f;

        gameObject.SetActive(false);
    }
}
