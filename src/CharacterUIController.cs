/*
 * Drives the battle HUD for the hero. Start lays out and fills the dash, skill and potion slots
 * once. After that, Update turns the hero's cooldown timers, and each potion slot's own 20-second
 * lockout, into fill amounts every frame. Attack, dash and skill presses are forwarded to the
 * HeroCtrl on the "Character" object, while potion presses apply the effect here and spend one
 * item from the slot. The three potion arrays are parallel, indexed by slot 0, 1 and 2 (left,
 * middle, right), and filled in Start, so every potion call relies on Start having run first.
 */
using UnityEngine;

public class CharacterUIController : MonoBehaviour
{


    public UISprite m_spriteDashCooltime;
    public UISprite[] m_spriteSkillCooltime;


    public Transform m_transDash;
    public Transform[] m_transSkill;

    public GameObject m_objButtonPanel;
    public GameObject m_objDPadPanel;

    public UITexture[] m_textureIcon;
    public UISprite[] m_spritePotionCover;
    public UILabel[] m_labelCount;

    public GameObject m_objSkillComment;
    public UITexture[] m_textrueSkillIcon;
    public UILabel[] m_labelSkillLevel;
    public UILabel[] m_labelEnergy;

    /// <summary>
    /// Hero found by name in Start; every forwarded click and every cooldown read in Update goes
    /// through it.
    /// </summary>
    private HeroCtrl m_heroCtrl;

    /// <summary>
    /// Per potion slot: the held item entry and its use-effect row. They are set in Start only for
    /// slots holding a potion, so an empty slot leaves both null, which is why SetUsePotion checks
    /// PotionIndex before touching them.
    /// </summary>
    private UserItemData[] m_userItemData = new UserItemData[3];
    private USE_ITEM_DATA[] m_useItemData = new USE_ITEM_DATA[3];
    /// <summary>
    /// Seconds left of each slot's post-use lockout; while positive it blocks that slot's click
    /// handler and drives the cover fill, and zero means ready.
    /// </summary>
    private float[] m_potionTimer = new float[3];


    private void Start()
    {
        // GameObject.Find returns null when no object has that name, so the scene must contain an
        // object named exactly "Character" carrying a HeroCtrl.
        m_heroCtrl = GameObject.Find("Character").GetComponent<HeroCtrl>();

        // Registering here makes a skill upgrade in that panel redraw the level labels through
        // OnUpdateSkillLevel; the assignment replaces any earlier callback.
        MonoSingleton<SkillUpgradePanel>.Instance.m_skillUpgradeCallback = new DelegateVoid(OnUpdateSkillLevel);

        // The knight gets the button panel and every other job the directional pad panel; the dash
        // and skill slot positions set below are the same in both branches.
        if (UserData.Instance.BattleInit.BattleSelectCharacter == JOB_TYPE.KNIGHT)
        {
            m_objButtonPanel.SetActive(true);
            m_objDPadPanel.SetActive(false);

            m_transDash.localPosition = new Vector3(333, -300f, 0);
            m_transSkill[0].localPosition = new Vector3(570f, -75f, 0);
            m_transSkill[1].localPosition = new Vector3(457, -92f, 0);
            m_transSkill[2].localPosition = new Vector3(369, -170f, 0);


        }
        else
        {
            m_objButtonPanel.SetActive(false);
            m_objDPadPanel.SetActive(true);

            m_transDash.localPosition = new Vector3(333, -300f, 0);
            m_transSkill[0].localPosition = new Vector3(570f, -75f, 0);
            m_transSkill[1].localPosition = new Vector3(457, -92f, 0);
            m_transSkill[2].localPosition = new Vector3(369, -170f, 0);
        }

        // Shows or hides each of the three skill slots from the selected job's skill list. A slot
        // past the list's end, or holding skill id 0, is hidden; otherwise it is shown with its
        // icon. Example: a list of two skills leaves slot 2 hidden.
        for (int i = 0; i < 3; ++i)
        {
            if (UserData.Instance.BattleInit.JobSkill[UserData.Instance.BattleInit.BattleSelectCharacter].Count <= i)
            {
                if (m_transSkill[i].gameObject.activeSelf)
                    m_transSkill[i].gameObject.SetActive(false);
            }
            else
            {
                // Id 0 marks an unset skill; continue skips the icon load for it.
                if ((int)UserData.Instance.BattleInit.JobSkill[UserData.Instance.BattleInit.BattleSelectCharacter][i] == 0)
                {
                    if (m_transSkill[i].gameObject.activeSelf)
                        m_transSkill[i].gameObject.SetActive(false);
                    continue;
                }

                if (!m_transSkill[i].gameObject.activeSelf)
                    m_transSkill[i].gameObject.SetActive(true);

                // The icon path is the skill-icon resource folder plus the skill table's
                // TextureName for that id, loaded with Resources.Load.
                m_textrueSkillIcon[i].mainTexture = Resources.Load<Texture>(ResourcePath.PATH_RESOURCE_SKILL_ICON + DataManager.SkillDB.SKILL_DATA[(int)UserData.Instance.BattleInit.JobSkill[UserData.Instance.BattleInit.BattleSelectCharacter][i]].TextureName);
            }
        }


        for (int i = 0; i < 3; ++i)
        {
            // A potion no longer held empties its slot, as a used-up stack does in SetUsePotion.
            if (UserData.Instance.UserItemList.Find(delegate (UserItemData _i) { return (int)_i.Index == (int)UserData.Instance.BattleInit.PotionIndex[i]; }) == null)
                UserData.Instance.BattleInit.PotionIndex[i] = 0;

            // Empty slot: no icon, no count text, and the cover shown over it.
            if ((int)UserData.Instance.BattleInit.PotionIndex[i] == 0)
            {
                m_textureIcon[i].mainTexture = null;
                m_spritePotionCover[i].gameObject.SetActive(true);
                m_labelCount[i].text = string.Empty;
            }
            else
            {
                // Same lookup as above, and it now succeeds because a missing item has already
                // reset the index to 0.
                m_userItemData[i] = UserData.Instance.UserItemList.Find(delegate (UserItemData _i) { return (int)_i.Index == (int)UserData.Instance.BattleInit.PotionIndex[i]; });
                m_spritePotionCover[i].gameObject.SetActive(false);
                m_textureIcon[i].mainTexture = GlobalValue.GetItemTexture(DataManager.ItemDB.ITEM_DATA[(int)m_userItemData[i].Index].SpriteName);
                // The use-effect row matched by item index supplies EffectType, PercentEnable,
                // EffectValue and Time to SetUsePotion.
                m_useItemData[i] = DataManager.ItemDB.USE_ITEM_DATA.Find(delegate (USE_ITEM_DATA _i) { return (int)_i.Index == (int)m_userItemData[i].Index; });
                m_labelCount[i].text = string.Format("{0}", m_userItemData[i].Count);
                // The cover starts at zero fill. It stays hidden until SetUsePotion activates it
                // and Update sets the lockout fill.
                m_spritePotionCover[i].fillAmount = 0f;
            }
        }


        // The hero calls this to show or hide the skill comment panel.
        m_heroCtrl.OnTargetSkillCallback = new DelegateBool(OnSkillPanelEnable);

        // The energy cost labels are written only here and not refreshed later in this class.
        m_labelEnergy[0].text = string.Format("{0}", m_heroCtrl.GET_SKILL_ENERGY_1);
        m_labelEnergy[1].text = string.Format("{0}", m_heroCtrl.GET_SKILL_ENERGY_2);
        m_labelEnergy[2].text = string.Format("{0}", m_heroCtrl.GET_SKILL_ENERGY_3);

        // Fills the level labels once at start; later changes arrive through the upgrade panel
        // callback.
        OnUpdateSkillLevel();
    }


    /// <summary>
    /// Writes each skill level as "Lv." plus the number, so level 3 shows "Lv.3".
    /// </summary>
    public void OnUpdateSkillLevel()
    {
        m_labelSkillLevel[0].text = string.Format("Lv.{0}", m_heroCtrl.GET_SKILL_LEVEL_1);
        m_labelSkillLevel[1].text = string.Format("Lv.{0}", m_heroCtrl.GET_SKILL_LEVEL_2);
        m_labelSkillLevel[2].text = string.Format("Lv.{0}", m_heroCtrl.GET_SKILL_LEVEL_3);
    }

    /// <summary>
    /// Each button handler forwards its press to the hero with no checks here, so the cooldown and
    /// state rules are applied inside HeroCtrl.
    /// </summary>
    public void OnClickAttack()
    {
        m_heroCtrl.OnClickAttack();
    }

    public void OnClickDash()
    {
        m_heroCtrl.OnClickDash();
    }

    public void OnClickSkill1()
    {
        
        m_heroCtrl.OnClickSkill1();
    }

    public void OnClickSkill2()
    {
        m_heroCtrl.OnClickSkill2();
    }

    public void OnClickSkill3()
    {
        m_heroCtrl.OnClickSkill3();
    }

    private void Update()
    {
        // Fill is remaining over max, e.g. 3 s left of 12 s gives 0.25; it drops to 0 once ready.
        if (!m_heroCtrl.IsDash && m_heroCtrl.DashCoolTime > 0f)
            m_spriteDashCooltime.fillAmount = m_heroCtrl.DashCoolTime / m_heroCtrl.MaxDashCoolTime;
        else if (m_heroCtrl.IsDash && m_spriteDashCooltime.fillAmount > 0f)
            m_spriteDashCooltime.fillAmount = 0f;


        // The three skill slots follow the dash rule. The fill tracks remaining over max while the
        // skill is not running, and is zeroed once while it runs.
        if (!m_heroCtrl.IsSkill_1 && m_heroCtrl.SkillCoolTime_1 > 0f)
            m_spriteSkillCooltime[0].fillAmount = m_heroCtrl.SkillCoolTime_1 / m_heroCtrl.MaxSkillCoolTime_1;
        else if (m_heroCtrl.IsSkill_1 && m_spriteSkillCooltime[0].fillAmount > 0f)
            m_spriteSkillCooltime[0].fillAmount = 0f;

        if (!m_heroCtrl.IsSkill_2 && m_heroCtrl.SkillCoolTime_2 > 0f)
            m_spriteSkillCooltime[1].fillAmount = m_heroCtrl.SkillCoolTime_2 / m_heroCtrl.MaxSkillCoolTime_2;
        else if (m_heroCtrl.IsSkill_2 && m_spriteSkillCooltime[1].fillAmount > 0f)
            m_spriteSkillCooltime[1].fillAmount = 0f;

        if (!m_heroCtrl.IsSkill_3 && m_heroCtrl.SkillCoolTime_3 > 0f)
            m_spriteSkillCooltime[2].fillAmount = m_heroCtrl.SkillCoolTime_3 / m_heroCtrl.MaxSkillCoolTime_3;
        else if (m_heroCtrl.IsSkill_3 && m_spriteSkillCooltime[2].fillAmount > 0f)
            m_spriteSkillCooltime[2].fillAmount = 0f;


        // Potion lockout countdown; for example, 5 s left shows a fill of 5 / 20 = 0.25.
        for (int i = 0; i < 3; ++i)
        {
            if (m_potionTimer[i] > 0f)
            {
                m_potionTimer[i] -= Time.deltaTime;
                m_spritePotionCover[i].fillAmount = m_potionTimer[i] / 20f;
            }
            else if (m_potionTimer[i] < 0f)
            {
                // Once the timer drops below zero the lockout ends: the timer is clamped to 0 and
                // the cover is hidden.
                m_potionTimer[i] = 0f;
                m_spritePotionCover[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Applies the slot's potion effect and spends one item. Each effect case first checks whether
    /// the potion would do anything (HP or energy already full, or the same buff already running).
    /// If not, it returns without spending an item or starting the lockout. On success it starts
    /// the 20 s lockout, shows the cover and decrements the count.
    /// </summary>
    void SetUsePotion(int _index)
    {
        // No potion in this slot, so the per-slot arrays may be null.
        if ((int)UserData.Instance.BattleInit.PotionIndex[_index] == 0)
            return;

        // A stack already at zero clears the slot and hides its icon instead of using anything.
        if (m_userItemData[_index].Count <= 0)
        {
            UserData.Instance.BattleInit.PotionIndex[_index] = 0;
            m_labelCount[_index].text = string.Empty;
            m_textureIcon[_index].gameObject.SetActive(false);
            return;
        }

        // Runs before the effect checks, so the use is counted even when a case below returns
        // without using the potion.
        UserData.Instance.SetCountUsePotion(1);

        switch (m_useItemData[_index].EffectType)
        {
            case USE_ITEM_TYPE.HP_RECOVERY:
                {
                    if (m_heroCtrl.GET_CURRENT_HP >= m_heroCtrl.GET_MAX_HP)
                        return;

                    // Percent values are in hundredths of a percent: with EffectValue 2500 and max
                    // HP 800, 800 * 0.25 heals 200. Otherwise EffectValue is a flat amount.
                    if (m_useItemData[_index].PercentEnable)
                        m_heroCtrl.SetHeal((int)(m_heroCtrl.GET_MAX_HP * ((int)m_useItemData[_index].EffectValue / 10000f)));
                    else
                        m_heroCtrl.SetHeal((int)m_useItemData[_index].EffectValue);

                    m_potionTimer[_index] = 20f;
                    m_spritePotionCover[_index].gameObject.SetActive(true);
                    m_userItemData[_index].Count--;
                    m_labelCount[_index].text = string.Format("{0}", m_userItemData[_index].Count);
                }
                break;

            case USE_ITEM_TYPE.ATK_UP:
                {
                    // A buff of the same type already running blocks the potion; the row's percent
                    // flag, value and duration pass through to SetBuff.
                    if (m_heroCtrl.GetBuff(USE_ITEM_TYPE.ATK_UP))
                        return;

                    m_heroCtrl.SetBuff(m_useItemData[_index].PercentEnable, (int)m_useItemData[_index].EffectValue, (int)m_useItemData[_index].Time, m_useItemData[_index].EffectType);
                    m_potionTimer[_index] = 20f;
                    m_spritePotionCover[_index].gameObject.SetActive(true);
                    m_userItemData[_index].Count--;
                    m_labelCount[_index].text = string.Format("{0}", m_userItemData[_index].Count);
                }
                break;

            case USE_ITEM_TYPE.MOVE_SPEED_UP:
                {
                    if (m_heroCtrl.GetBuff(USE_ITEM_TYPE.MOVE_SPEED_UP))
                        return;

                    m_heroCtrl.SetBuff(m_useItemData[_index].PercentEnable, (int)m_useItemData[_index].EffectValue, (int)m_useItemData[_index].Time, m_useItemData[_index].EffectType);
                    m_potionTimer[_index] = 20f;
                    m_spritePotionCover[_index].gameObject.SetActive(true);
                    m_userItemData[_index].Count--;
                    m_labelCount[_index].text = string.Format("{0}", m_userItemData[_index].Count);
                }
                break;

            case USE_ITEM_TYPE.MANA_RECOVERY:
                {
                    if (m_heroCtrl.HERO_CURRENT_ENERGY >= m_heroCtrl.HERO_MAX_ENERGY)
                        return;

                    // Same percent rule as healing, scaled by max energy: 5000 of 120 max energy
                    // restores 60.
                    if (m_useItemData[_index].PercentEnable)
                        m_heroCtrl.SetMana((int)(m_heroCtrl.HERO_MAX_ENERGY * ((int)m_useItemData[_index].EffectValue / 10000f)));
                    else
                        m_heroCtrl.SetMana((int)m_useItemData[_index].EffectValue);

                    m_potionTimer[_index] = 20f;
                    m_spritePotionCover[_index].gameObject.SetActive(true);
                    m_userItemData[_index].Count--;
                    m_labelCount[_index].text = string.Format("{0}", m_userItemData[_index].Count);
                }
                break;


        }

        // This use emptied the stack, so the slot is cleared and later presses stop at the first
        // check.
        if (m_userItemData[_index].Count <= 0)
        {
            UserData.Instance.BattleInit.PotionIndex[_index] = 0;
            m_textureIcon[_index].gameObject.SetActive(false);
            m_labelCount[_index].text = string.Empty;
        }
    }


    /// <summary>
    /// Each slot handler ignores presses during its lockout; SetUsePotion then does the remaining
    /// checks.
    /// </summary>
    public void OnClickLeftPotion()
    {
        if (m_potionTimer[0] > 0f)
            return;

        SetUsePotion(0);
    }

    public void OnClickMiddlePotion()
    {
        if (m_potionTimer[1] > 0f)
            return;

        SetUsePotion(1);
    }

    public void OnClickRightPotion()
    {
        if (m_potionTimer[2] > 0f)
            return;

        SetUsePotion(2);
    }


    public void OnSkillPanelEnable(bool _enable)
    {
        // SetActive is called only when the requested state differs from the current one.
        if (m_objSkillComment.activeSelf == !_enable)
            m_objSkillComment.SetActive(_enable);
    }
}
