/*
 * Level-up picker: Start hooks ShowUI to the hero's level-up callback. ShowUI nearly pauses time,
 * opens the panel and fills three choice buttons with distinct random status entries, filtering
 * out skill choices that don't fit. A click sends the chosen entry to OnClickStatusUp, which
 * restores time, hides the panel, applies the upgrade to the hero with the value for the hero's
 * job, plays a level-up effect and then calls m_skillUpgradeCallback if one is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillUpgradePanel : MonoSingleton<SkillUpgradePanel>
{
    public GameObject m_objEnable;
    public SkillUpgradeItem[] m_skillUpgradeItem;

    public DelegateVoid m_skillUpgradeCallback = null;

    private HeroCtrl m_heroCtrl = null;
        

    public void Start()
    {
        m_heroCtrl = MonoSingleton<BattleManager>.Instance.HERO_CTRL;
        // This assignment replaces any level-up callback the hero already had.
        m_heroCtrl.OnLevelUpCallback = ShowUI;
    }

    public void ShowUI()
    {
        Time.timeScale = 0.001f;

        if (m_objEnable.activeSelf == false)
        {
            m_objEnable.SetActive(true);
        }

        List<int> statusIndex = new List<int>();

        // m_skillUpgradeItem must hold three buttons, and enough acceptable distinct indices must
        // exist, or the redraws never end.
        for (int i = 0; i < 3; i++)
        {
            // Integer Random.Range excludes its upper bound, so picks run from 1 to Count-1 and
            // entry 0 is never offered. With a Count of 12, the range is 1 to 11.
            int index = UnityEngine.Random.Range(1, DataManager.StatusDB.STATUS_DATA.Count);

            // Redraws on a repeat and sends j to -1, which becomes 0 after the increment, so the
            // scan restarts from the start on the new index.
            for (int j = 0; j < statusIndex.Count; j++)
            {
                if(statusIndex[j] == index)
                {
                    index = UnityEngine.Random.Range(1, DataManager.StatusDB.STATUS_DATA.Count);
                    j = -1;
                }
            }

            while (true)
            {   
                // With all three skill slots filled, any index is accepted. Otherwise a
                // skill-level pick is always redrawn, and a cooldown pick is redrawn when that
                // slot's skill level is 5 or more, or 0.
                if (m_heroCtrl.GetSkillIndex_1 != 0 && m_heroCtrl.GetSkillIndex_2 != 0 && m_heroCtrl.GetSkillIndex_3 != 0)
                {
                    break;
                }
                else if (index == (int)STATUS_TYPE.SKILL_LEVEL_1 
                         || (index == (int)STATUS_TYPE.SKILL_COOL_TIME_1 && (DataManager.SkillDB.SKILL_DATA[m_heroCtrl.GetSkillIndex_1].Level >= 5 || DataManager.SkillDB.SKILL_DATA[m_heroCtrl.GetSkillIndex_1].Level == 0)))
                {
                    index = UnityEngine.Random.Range(1, DataManager.StatusDB.STATUS_DATA.Count);
                }
                else if (index == (int)STATUS_TYPE.SKILL_LEVEL_2 
                         || (index == (int)STATUS_TYPE.SKILL_COOL_TIME_2 && (DataManager.SkillDB.SKILL_DATA[m_heroCtrl.GetSkillIndex_2].Level >= 5 || DataManager.SkillDB.SKILL_DATA[m_heroCtrl.GetSkillIndex_2].Level == 0)))
                {
                    index = UnityEngine.Random.Range(1, DataManager.StatusDB.STATUS_DATA.Count);
                }
                else if (index == (int)STATUS_TYPE.SKILL_LEVEL_3 
                         || (index == (int)STATUS_TYPE.SKILL_COOL_TIME_3 && (DataManager.SkillDB.SKILL_DATA[m_heroCtrl.GetSkillIndex_3].Level >= 5 || DataManager.SkillDB.SKILL_DATA[m_heroCtrl.GetSkillIndex_3].Level == 0)))
                {
                    index = UnityEngine.Random.Range(1, DataManager.StatusDB.STATUS_DATA.Count);
                }
                else
                {
                    break;
                }

            }

            // An index redrawn inside the while loop may repeat an earlier pick: this pick is drawn
            // again.
            if (statusIndex.Contains(index))
            {
                i--;
                continue;
            }
            statusIndex.Add(index);

            m_skillUpgradeItem[i].SetData(DataManager.StatusDB.STATUS_DATA[index], OnClickStatusUp);
        }
    }
    

    void OnClickStatusUp(STATUS_DATA _statusData)
    {
        Time.timeScale = 1f;

        if (m_objEnable.activeSelf == true)
        {
            m_objEnable.SetActive(false);
        }

        int value = 0;
        // The job-specific value is truncated to an int, so 2.7 becomes 2.
        value = (int)GetClassStatusValue(_statusData);

        switch (_statusData.Index)
        {
            // NONE changes nothing, but the effect and callback below still run.
            case STATUS_TYPE.NONE:
                break;

            case STATUS_TYPE.ATK:
                m_heroCtrl.SetStatusUpgrade(STATUS_TYPE.ATK, value);
                break;

            case STATUS_TYPE.DEF:
                m_heroCtrl.SetStatusUpgrade(STATUS_TYPE.DEF, value);
                break;

            case STATUS_TYPE.HP:
                m_heroCtrl.SetStatusUpgrade(STATUS_TYPE.HP, value);
                break;

            case STATUS_TYPE.MOVE_SPEED:
                m_heroCtrl.SetStatusUpgrade(STATUS_TYPE.MOVE_SPEED, value);
                break;

            case STATUS_TYPE.SKILL_LEVEL_1:
                // Skill-level upgrades ignore the table value and pass the index that
                // GetSkillLevelUpIndex returns for that slot's skill.
                m_heroCtrl.SetStatusUpgrade(STATUS_TYPE.SKILL_LEVEL_1, m_heroCtrl.GetSkillLevelUpIndex(m_heroCtrl.GetSkillIndex_1));
                break;

            case STATUS_TYPE.SKILL_LEVEL_2:
                m_heroCtrl.SetStatusUpgrade(STATUS_TYPE.SKILL_LEVEL_2, m_heroCtrl.GetSkillLevelUpIndex(m_heroCtrl.GetSkillIndex_2));
                break;

            case STATUS_TYPE.SKILL_LEVEL_3:
                m_heroCtrl.SetStatusUpgrade(STATUS_TYPE.SKILL_LEVEL_3, m_heroCtrl.GetSkillLevelUpIndex(m_heroCtrl.GetSkillIndex_3));
                break;

            case STATUS_TYPE.SKILL_COOL_TIME_1:
                m_heroCtrl.SetStatusUpgrade(STATUS_TYPE.SKILL_COOL_TIME_1, value);
                break;

            case STATUS_TYPE.SKILL_COOL_TIME_2:
                m_heroCtrl.SetStatusUpgrade(STATUS_TYPE.SKILL_COOL_TIME_2, value);
                break;

            case STATUS_TYPE.SKILL_COOL_TIME_3:
                m_heroCtrl.SetStatusUpgrade(STATUS_TYPE.SKILL_COOL_TIME_3, value);
                break;

            case STATUS_TYPE.MANA:
                m_heroCtrl.SetStatusUpgrade(STATUS_TYPE.MANA, value);
                break;

            case STATUS_TYPE.MAMA_INCREASE:
                m_heroCtrl.SetStatusUpgrade(STATUS_TYPE.MAMA_INCREASE, value);
                break;
        }
        MonoSingleton<ResourceManager>.Instance.SetEffect(EFFECT_TYPE.LEVEL_UP, m_heroCtrl.transform, Vector3.zero, new Vector3(-90f, 0f, 0f));

        // Invoked last, after the hero upgrade call and the effect.
        if (m_skillUpgradeCallback != null)
        {
            m_skillUpgradeCallback();
        }
    }

    float GetClassStatusValue(STATUS_DATA _statusData)
    {
        float value = 0f;

        // Any job other than these three leaves the value at 0.
        switch (m_heroCtrl.JOB_TYPE)
        {
            case JOB_TYPE.KNIGHT:
                value = _statusData.KnightValue;
                break;
            case JOB_TYPE.ARCHER:
                value = _statusData.ArcherValue;
                break;
            case JOB_TYPE.WIZARD:
                value = _statusData.WizardValue;
                break;
        }

        return value;
    }
}
