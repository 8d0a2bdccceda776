/*
 * Runs the random dungeon HUD and the panel offered between dungeons. RandomDungeonUI waits until
 * the end of the first frame, takes the hero from BattleManager, registers its experience, damage,
 * energy and death callbacks, and fills the labels once. NextDungeonUI is the panel that
 * ShowNextDungeonPanel opens; it either ends the run as a win through RandomDungeonUI.OnWin, or
 * closes itself and has RandomDungeonManager rebuild the dungeon. ShowGetItem shows pickup notices
 * from a pool of GetItemCtrl objects that grows only when every existing notice is busy.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class NextDungeonUI : MonoBehaviour
{
    public void OnClickExit()
    {
        // Leaving from this panel counts as a win: the stage is marked cleared and the result
        // panel grants the rewards.
        MonoSingleton<RandomDungeonUI>.Instance.OnWin();
    }

    public void OnClickClose()
    {
        // Restores normal game speed before hiding, so the dungeon runs at the usual rate whatever
        // time scale was in effect while the panel was open.
        Time.timeScale = 1.0f;
        gameObject.SetActive(false);
    }

    public void OnClickNextDungeon()
    {
        // Closes first, so the time scale is back to 1 before the dungeon is rebuilt and leftover
        // effects are cleared.
        OnClickClose();
        MonoSingleton<RandomDungeonManager>.Instance.ReDungeon();
        MonoSingleton<ResourceManager>.Instance.ClearEffect();
    }
}

public class RandomDungeonUI : MonoSingleton<RandomDungeonUI>
{
    public UISprite m_spriteHp;
    public TweenFill m_spriteHpHighlight;
    public UILabel m_labelHp;
    public UISprite m_spriteExp;

    public UISprite m_spriteEnergy;
    public TweenFill m_spriteEnergyHighlight;
    public UILabel m_labelEnergy;
    public UILabel m_labelMonster;
    public UILabel m_labelLevel;

    public GameObject m_objNextDungeon;
    public Defense_ResultPanel m_resultPanel;
    public HeroDetailPanel m_heroDetailPanel;
    public PausePanel m_pausePanel;
    /// <summary>
    /// Pool of pickup notices. Entries are only ever added, and a notice counts as free when its
    /// game object is inactive.
    /// </summary>
    private List<GetItemCtrl> m_getItemCtrlList = new List<GetItemCtrl>();

    private HeroCtrl m_heroCtrl;
    private CharacterCtrl m_bossCtrl;

    private float m_hp;
    private float m_energy;

    private IEnumerator Start()
    {
        // Puts off the lookups below until the end of the first frame, after that frame's Update
        // calls have run.
        yield return new WaitForEndOfFrame();

        m_heroCtrl = MonoSingleton<BattleManager>.Instance.HERO_CTRL;

        m_heroCtrl.OnExpCallback = UpdateExp;
        m_heroCtrl.OnDamageCallback = UpdateHp;
        m_heroCtrl.OnEnergyCallback = UpdateEnergy;
        // Here the hero's death opens the defeat result directly through OnDefeat.
        m_heroCtrl.OnDieCallback = OnDefeat;

        m_hp = m_heroCtrl.GET_CURRENT_HP;
        m_energy = m_heroCtrl.HERO_CURRENT_ENERGY;
        m_labelHp.text = string.Format("{0}/{1}", m_heroCtrl.GET_CURRENT_HP, m_heroCtrl.GET_MAX_HP);
        m_labelEnergy.text = string.Format("{0:N0}/{1}", m_heroCtrl.HERO_CURRENT_ENERGY, m_heroCtrl.HERO_MAX_ENERGY);

        UpdateExp();
    }

    public void UpdateMonsterCount()
    {
        // Builds two lines: the living monsters counted by BattleManager and the remaining boxes
        // from RandomDungeonManager. The label changes only when this is called.
        m_labelMonster.text = string.Format("남은 몬스터 {0}\n남은 상자 {1}", MonoSingleton<BattleManager>.Instance.GetMonsterAliveCount(), MonoSingleton<RandomDungeonManager>.Instance.BoxCount);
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
        // Example: max 100, previous 40 and current 25 tween the highlight from 0.4 to 0.25, while
        // the bar is set straight to 0.25.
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
        // Marks the matching stage as cleared when a record exists, then opens the win result,
        // which grants the rewards once.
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

    public void ShowNextDungeonPanel()
    {
        m_objNextDungeon.SetActive(true);
    }

    public void OnClickRebuild()
    {
        // Rebuilds the dungeon directly, without the time-scale reset and effect clearing that
        // NextDungeonUI.OnClickNextDungeon performs.
        MonoSingleton<RandomDungeonManager>.Instance.ReDungeon();
    }

    public void ShowGetItem(int _index, int _cnt)
    {
        // Reuses the first inactive notice. Example: with three notices of which only the second
        // is hidden, the pickup goes into the second and nothing new is created.
        for (int i = 0; i < m_getItemCtrlList.Count; i++)
        {
            if (!m_getItemCtrlList[i].gameObject.activeSelf)
            {
                m_getItemCtrlList[i].gameObject.SetActive(true);
                m_getItemCtrlList[i].SetData(_index, _cnt);
                return;
            }
        }

        // When every notice is busy, a new one is loaded from the UI resource path as a child of
        // this HUD and added to the pool.
        GameObject obj = NGUITools.AddChild(gameObject, Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_UI + "GetItem"));
        GetItemCtrl ctrl = obj.GetComponent<GetItemCtrl>();
        ctrl.SetData(_index, _cnt);
        m_getItemCtrlList.Add(ctrl);
    }
}
