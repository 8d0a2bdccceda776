/*
 * Controls the player hero in battle through a state machine of delegates: SetState calls the
 * current exit handler, stores the new state and runs that state's Init, which installs its own
 * exit, per-frame and animation-end handlers. Update regenerates energy and then runs the
 * per-frame handler, while a non-looping animation starts a timer that calls the end handler only
 * if the state is unchanged. Joystick callbacks and button handlers request states or set flags,
 * and the shared flags m_move, m_rotate, m_skill and m_dash decide where each handler leads next.
 * Awake builds the stats that buffs, heals, experience and stun change later.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;
using System.Collections;
using System.Collections.Generic;

public class HeroCtrl : CharacterCtrl
{
    /// <summary>
    /// Raised at the end of AddExp, after any level-up, so listeners can read GET_EXP and
    /// GET_MAX_EXP; a call made at the last table level with a full bar returns before reaching it.
    /// </summary>
    public DelegateVoid OnExpCallback;
    /// <summary>
    /// Raised once per level gained, after m_level, m_maxExp and m_exp have been updated.
    /// </summary>
    public DelegateVoid OnLevelUpCallback;
    /// <summary>
    /// Invoked with true when a TARGET skill starts waiting for a ground click, and with false once
    /// ClickCheck accepts a point.
    /// </summary>
    public DelegateBool OnTargetSkillCallback;
    /// <summary>
    /// Set by SetState to the Init method of the requested state and called right after the state
    /// is stored.
    /// </summary>
    private DelegateVoid OnEnterState;
    /// <summary>
    /// Handler of the state being left; SetState calls it before replacing m_state, and each Init
    /// method either sets it or clears it to null.
    /// </summary>
    private DelegateVoid OnExitState;
    /// <summary>
    /// Per-frame handler of the current state, called from Update after energy regeneration; null
    /// means the state does nothing per frame.
    /// </summary>
    private DelegateVoid OnUpdate;
    /// <summary>
    /// Called by SetAnimationLoop when a non-looping animation's time has elapsed and the state is
    /// unchanged; states that leave it null are ended some other way.
    /// </summary>
    private DelegateVoid OnAnimationEnd;

    /// <summary>
    /// Holds the state most recently entered through SetState, which copies m_state into it before
    /// calling OnEnterState; the stun and attack guards in SetState test this value.
    /// </summary>
    private BATTLE_STATE m_prevState;
    /// <summary>
    /// Child object named Arrow, shown only while the rotate joystick is held.
    /// </summary>
    private GameObject m_objDirection;
    public ControllerManager m_controllerManagerMove;
    public ControllerManager m_controllerManagerRotate;
    /// <summary>
    /// Latest held flags reported by the rotate and move joysticks; per-frame handlers read them to
    /// decide aiming, charging and where to go after an action.
    /// </summary>
    private bool m_rotate;
    private bool m_move;

    private int m_exp;
    private int m_maxExp;

    /// <summary>
    /// Combo step for knight attacks; OnAttackKnightInit increments it before use and wraps 3 to 0,
    /// so starting from 0 the steps play as 1, 2, 0, 1 and so on.
    /// </summary>
    private int m_attackNumber;
    /// <summary>
    /// Bitmask passed to the knight box cast, the dash ray and the click ray so that they skip the
    /// SearchCollider layer.
    /// </summary>
    private int m_layerMask;
    private int m_groundMask;

    /// <summary>
    /// Archer charge: m_curCharge grows by 2 per second while aiming and stops at 1.5, reached
    /// after 0.75 seconds, when m_charge turns true; the arrow's damage is attack times
    /// m_curCharge.
    /// </summary>
    private float m_maxCharge = 1.5f;
    private float m_curCharge;
    private bool m_charge;

    /// <summary>
    /// True from the moment a skill's energy is spent until OnHeroSkill finishes; while it is true,
    /// skill buttons show a busy message and a wizard cannot arm the teleport.
    /// </summary>
    private bool m_skill;
    /// <summary>
    /// Set when a wizard arms the teleport with the dash button; the teleport happens when the
    /// rotate joystick is released.
    /// </summary>
    private bool m_dash;
    /// <summary>
    /// Stun effect currently playing; each new stun replaces it.
    /// </summary>
    private ParticleSystem m_particle;
    /// <summary>
    /// One entry per running buff coroutine. The same type can appear more than once, and
    /// List.Remove takes out a single entry, so GetBuff stays true until the last overlapping buff
    /// of that type ends.
    /// </summary>
    private List<USE_ITEM_TYPE> m_buffList = new List<USE_ITEM_TYPE>();

    /// <summary>
    /// Skill picked by the last skill button, with its slot 0 to 2 choosing among Skill_1, Skill_2
    /// and Skill_3 when the skill fires.
    /// </summary>
    private SKILL_DATA m_selectSkillData;
    private int m_skillSlot;

    /// <summary>
    /// Marks a TARGET_MISSILE skill as paid for and armed: the first SKILL entry spends energy and
    /// sets it, and the next SKILL entry fires the missile and clears it.
    /// </summary>
    private bool m_targetMissileEnable;

    #region 초기화
    /// <summary>
    /// Reads the job, experience cap at m_level, navigation agent, joysticks, skill slots and stats
    /// from the battle setup in that order, so the title bonuses at the end add on top of the job's
    /// base values.
    /// </summary>
    protected void Awake()
    {
        base.Awake();
        m_classType = UserData.Instance.BattleInit.BattleSelectCharacter;
        m_maxExp = (int)DataManager.ExpDB.EXP_DATA[m_level].MaxExp;
        m_navMeshAgent = base.gameObject.GetComponentInChildren<NavMeshAgent>();
        // Transform.Find returns null when no child named Arrow exists, so the hero prefab needs
        // that child for Awake to complete.
        m_objDirection = base.gameObject.transform.Find("Arrow").gameObject;

        // 이동 조이스틱 초기화
        if (m_controllerManagerMove == null)
        {
            GameObject joystick = GameObject.Find("sprite_move");

            if(null != joystick)
            {
                m_controllerManagerMove = joystick.GetComponent<ControllerManager>();
            }
            else
            {
                Debug.Log("조이스틱 컨트롤러를 찾을 수 없다.");
            }
        }
        // The touch callback is attached without a null check, so a move controller must be
        // present by this point.
        m_controllerManagerMove.TouchCallback = OnMoveUpdate;
        // 원거리, 캐스터는 회전 조이스틱 초기화
        if(m_classType != JOB_TYPE.KNIGHT)
        {
            if (m_controllerManagerRotate == null)
            {
                GameObject joystick = GameObject.Find("sprite_rotate");

                if (null != joystick)
                {
                    m_controllerManagerRotate = joystick.GetComponent<ControllerManager>();
                }
                else
                {
                    Debug.Log("조이스틱 컨트롤러를 찾을 수 없다.");
                }
            }

            if (m_controllerManagerRotate != null)
            {
                m_controllerManagerRotate.TouchCallback = OnRotateUpdate;
            }
        }

        if (m_navMeshAgent == null)
        {
            Debug.Log("NavMeshAgent를 가져올 수 없다.");
        }

        m_characterType = CHARACTER_TYPE.HERO;

        // Up to three skills of the selected job are loaded in list order; slots beyond the list
        // length keep whatever values they already had.
        if (UserData.Instance.BattleInit.JobSkill[UserData.Instance.BattleInit.BattleSelectCharacter].Count > 0)
        {
            m_skillIndex_1 = (int)UserData.Instance.BattleInit.JobSkill[UserData.Instance.BattleInit.BattleSelectCharacter][0];
            m_skillData_1 = DataManager.SkillDB.SKILL_DATA[(int)UserData.Instance.BattleInit.JobSkill[UserData.Instance.BattleInit.BattleSelectCharacter][0]];
            m_skillCoolTimeMax_1 = m_skillData_1.CoolTime;
        }
        if (UserData.Instance.BattleInit.JobSkill[UserData.Instance.BattleInit.BattleSelectCharacter].Count > 1)
        {
            m_skillIndex_2 = (int)UserData.Instance.BattleInit.JobSkill[UserData.Instance.BattleInit.BattleSelectCharacter][1];
            m_skillData_2 = DataManager.SkillDB.SKILL_DATA[(int)UserData.Instance.BattleInit.JobSkill[UserData.Instance.BattleInit.BattleSelectCharacter][1]];
            m_skillCoolTimeMax_2 = m_skillData_2.CoolTime;
        }
        if (UserData.Instance.BattleInit.JobSkill[UserData.Instance.BattleInit.BattleSelectCharacter].Count > 2)
        {
            m_skillIndex_3 = (int)UserData.Instance.BattleInit.JobSkill[UserData.Instance.BattleInit.BattleSelectCharacter][2];
            m_skillData_3 = DataManager.SkillDB.SKILL_DATA[(int)UserData.Instance.BattleInit.JobSkill[UserData.Instance.BattleInit.BattleSelectCharacter][2]];
            m_skillCoolTimeMax_3 = m_skillData_3.CoolTime;
        }

        // Clears only the SearchCollider bit. If that layer name does not exist, NameToLayer
        // returns -1, the shift count is masked to 31 and only the sign bit is cleared.
        m_layerMask = ~(1 << LayerMask.NameToLayer("SearchCollider"));

        // The int cast applies to the stored value before scaling: an Hp of 12.7 gives 120, an
        // EnergyIncrease of 25 gives 2 by integer division, and a Speed of 51 gives 5.1.
        m_maxHp = (int)UserData.Instance.UserStatus[0].Hp*10;
        m_maxEnergy = (int)UserData.Instance.UserStatus[0].Energy*10;
        // Default attack for any job missing from the switch below; knights, archers and wizards
        // replace it with their short, long or magic attack.
        m_atk = 10;
        m_def = (int)UserData.Instance.UserStatus[0].Defense;
        m_energyIncrease = (int)UserData.Instance.UserStatus[0].EnergyIncrease/10;
        m_speed = (int)UserData.Instance.UserStatus[0].Speed/10f;
        m_atkDelayMax = 0.8f;
        // The hero starts the battle with full health and energy.
        m_hp = m_maxHp;
        m_energy = m_maxEnergy;
        switch(UserData.Instance.BattleInit.BattleSelectCharacter)
        {
            case JOB_TYPE.KNIGHT:
                m_atk = (int)UserData.Instance.UserStatus[0].ShortAtk;
                break;
            case JOB_TYPE.ARCHER:
                m_atk = (int)UserData.Instance.UserStatus[0].LongAtk;
                break;
            case JOB_TYPE.WIZARD:
                m_atk = (int)UserData.Instance.UserStatus[0].MagicAtk;
                break;
        }

        //장착칭호에 따른 장착효과 추가
        if ((int)UserData.Instance.SelectTitleIndex >= 0)
        {
            NAME_TITLE_DATA data = DataManager.NameTitleDB.NAME_TITLE_DATA[(int)UserData.Instance.SelectTitleIndex];
            int cnt = data.EffectType.Count;
            for (int i = 0; i < cnt; i++)
            {
                SetNameTitleData(data.EffectType[i], (int)data.EffectValue[i]);
            }
        }
    }
    #endregion 초기화

    /// <summary>
    /// Adds one title effect to the stats set in Awake. Attack bonuses count only when they match
    /// the selected job, except ALL_ATK. HP and energy bonuses are scaled by 10 like the base
    /// values and refill the stat, so an HP value of 5 on a 120 maximum gives 170 and full health.
    /// Move speed gets the raw value rather than a tenth, so a value of 1 adds a whole unit.
    /// </summary>
    private void SetNameTitleData(STATAUS_TYPE _type, int _value)
    {
        switch (_type)
        {
            case STATAUS_TYPE.SHORT_ATK:
                if (UserData.Instance.BattleInit.BattleSelectCharacter == JOB_TYPE.KNIGHT)
                    m_atk += _value;
                break;
            case STATAUS_TYPE.LONG_ATK:
                if (UserData.Instance.BattleInit.BattleSelectCharacter == JOB_TYPE.ARCHER)
                    m_atk += _value;
                break;
            case STATAUS_TYPE.MAGIC_ATK:
                if (UserData.Instance.BattleInit.BattleSelectCharacter == JOB_TYPE.WIZARD)
                    m_atk += _value;
                break;
            case STATAUS_TYPE.ALL_ATK:
                m_atk += _value;
                break;
            case STATAUS_TYPE.DEF:
                m_def += _value;
                break;
            case STATAUS_TYPE.HP:
                m_maxHp += _value*10;
                m_hp = m_maxHp;
                break;
            case STATAUS_TYPE.ENERGY:
                m_maxEnergy += _value*10;
                m_energy = m_maxEnergy;
                break;
            case STATAUS_TYPE.ENERGY_INCREASE:
                m_energyIncrease += _value;
                break;
            case STATAUS_TYPE.MOVE_SPEED:
                m_speed += _value;
                break;
        }
    }

    /// <summary>
    /// Runs base.Update, then regenerates energy at m_energyIncrease per second, then runs the
    /// current state's per-frame handler.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        // 마나 갱신
        if (m_energy < m_maxEnergy)
        {
            // This step can overshoot. At 99.9 of 100 with an increase of 5 and a 0.05 s frame,
            // the value becomes 100.15, and on the next frame the branch below clamps it to 100.
            m_energy += m_energyIncrease * Time.deltaTime;
            if (OnEnergyCallback != null)
            {
                OnEnergyCallback();
            }
        }
        else if (m_energy > m_maxEnergy)
        {
            m_energy = m_maxEnergy;
            if (OnEnergyCallback != null)
            {
                OnEnergyCallback();
            }
        }

        if (OnUpdate != null)
        {
            OnUpdate();
        }
    }

    #region 조이스틱 이벤트
    /// <summary>
    /// Move joystick touch callback: pressing asks for MOVE and releasing asks for IDLE. It shares
    /// its name with the parameterless per-frame OnMoveUpdate, and the delegate type picks which
    /// overload is meant.
    /// </summary>
    private void OnMoveUpdate(bool _isMove)
    {
        m_move = _isMove;

        if(m_move)
        {
            SetState(BATTLE_STATE.MOVE);
        }
        else
        {
            SetState(BATTLE_STATE.IDLE);
        }
    }

    /// <summary>
    /// Rotate joystick touch callback. Pressing shows the arrow and enters MOVE or ALERT so the
    /// hero aims. Releasing is what fires: a pending skill, an armed wizard teleport, or otherwise
    /// the archer or wizard basic attack.
    /// </summary>
    private void OnRotateUpdate(bool _isRotate)
    {
        m_rotate = _isRotate;
        m_objDirection.SetActive(m_rotate);
        if (m_rotate)
        {
            if (m_move)
            {
                SetState(BATTLE_STATE.MOVE);
            }
            else
            {
                SetState(BATTLE_STATE.ALERT);
            }
        }
        else
        {
            // While a skill is in progress, releasing the stick matters only for archers and for
            // wizards holding an armed target missile, and no basic attack is fired.
            if (m_skill)
            {
                if (JOB_TYPE == JOB_TYPE.ARCHER || (JOB_TYPE == JOB_TYPE.WIZARD && m_selectSkillData != null && m_selectSkillData.SkillClass == SKILL_CLASS.TARGET_MISSILE))
                {
                    SetState(BATTLE_STATE.SKILL);
                }
                return;
            }

            if (m_dash && JOB_TYPE == JOB_TYPE.WIZARD)
            {
                // The casting effect started by OnClickDash is stopped before the teleport, and
                // the flag is cleared so the next release attacks again.
                m_skillParticle.Stop();
                SetState(BATTLE_STATE.DASH);
                m_dash = false;
                return;
            }

            if (JOB_TYPE == JOB_TYPE.ARCHER)
            {
                SetState(BATTLE_STATE.ATTACK_ARCHER);
            }
            else if (JOB_TYPE == JOB_TYPE.WIZARD)
            {
                SetState(BATTLE_STATE.ATTACK_WIZARD);
            }
        }
    }
    #endregion 조이스틱 이벤트

    /// <summary>
    /// Adds health and clamps it to the maximum after the popup, so the popup shows the requested
    /// amount: at 90 of 100, healing 30 shows 30 and leaves 100. The heal effect plays even for 0.
    /// </summary>
    public void SetHeal(int _value)
    {
        m_hp += _value;
        if(_value != 0)
        {
            MonoSingleton<UIController>.Instance.SetHeal(base.transform.position, _value);
        }

        MonoSingleton<ResourceManager>.Instance.SetEffect(EFFECT_TYPE.HEAL, new Vector3(base.transform.position.x, 1f, base.transform.position.z), Vector3.zero);

        if (m_hp > m_maxHp)
        {
            m_hp = m_maxHp;
        }

        if(OnDamageCallback != null)
        {
            OnDamageCallback();
        }
    }

    /// <summary>
    /// Follows the SetHeal pattern for energy, reusing the heal popup and effect, then notifies
    /// energy listeners.
    /// </summary>
    public void SetMana(int _value)
    {
        m_energy += _value;
        if (_value != 0)
        {
            MonoSingleton<UIController>.Instance.SetHeal(base.transform.position, _value);
        }
        MonoSingleton<ResourceManager>.Instance.SetEffect(EFFECT_TYPE.HEAL, new Vector3(base.transform.position.x, 1f, base.transform.position.z), Vector3.zero);

        if (m_energy > m_maxEnergy)
        {
            m_energy = m_maxEnergy;
        }

        if (OnEnergyCallback != null)
        {
            OnEnergyCallback();
        }
    }

    /// <summary>
    /// Each call runs its own coroutine, so overlapping buffs apply and remove their own amounts
    /// independently.
    /// </summary>
    public void SetBuff(bool _percent, int _value, int _time, USE_ITEM_TYPE _itemType)
    {
        StartCoroutine(SetBuffCoroutine(_percent, _value, _time, _itemType));
    }

    /// <summary>
    /// In percent mode _value is in hundredths of a percent and is divided by 10000. The attack and
    /// defence shares are truncated to int, so 10% of an attack of 15 adds 1. Stat changes made by
    /// other code while the buff runs are kept when it ends.
    /// </summary>
    private IEnumerator SetBuffCoroutine(bool _percent, int _value, int _time, USE_ITEM_TYPE _itemType)
    {
        m_buffList.Add(_itemType);
        ParticleSystem _particle = null;
        // What a percent buff added, so its end takes off the same amount.
        float _amount = 0f;
        switch(_itemType)
        {
            case USE_ITEM_TYPE.ATK_UP:
                _particle = MonoSingleton<ResourceManager>.Instance.SetEffect(EFFECT_TYPE.BUFF_UP, base.transform, Vector3.zero, new Vector3(-90f, 0, 0), 0f);
                if(_percent)
                {
                    _amount = (int)(m_atk * (_value / 10000f));
                    m_atk += (int)_amount;
                }
                else
                {
                    m_atk += _value;
                }
                break;
            case USE_ITEM_TYPE.DEF_UP:
                _particle = MonoSingleton<ResourceManager>.Instance.SetEffect(EFFECT_TYPE.BUFF_UP, base.transform, Vector3.zero, new Vector3(-90f, 0, 0), 0f);
                if (_percent)
                {
                    _amount = (int)(m_def * (_value / 10000f));
                    m_def += (int)_amount;
                }
                else
                {
                    m_def += _value;
                }
                break;
            case USE_ITEM_TYPE.MOVE_SPEED_UP:
                _particle = MonoSingleton<ResourceManager>.Instance.SetEffect(EFFECT_TYPE.SPEED_UP, base.transform, Vector3.zero, new Vector3(-90f, 0, 0), 0f);
                if (_percent)
                {
                    // Speed is a float, so its share is not truncated: 20% of 5.1 adds 1.02.
                    _amount = m_speed * (_value / 10000f);
                    m_speed += _amount;
                }
                else
                {
                    m_speed += _value;
                }
                break;
        }

        // The buff lasts _time seconds of scaled game time, since WaitForSeconds follows
        // Time.timeScale.
        yield return new WaitForSeconds(_time);

        m_buffList.Remove(_itemType);
        _particle.Stop();

        switch (_itemType)
        {
            case USE_ITEM_TYPE.ATK_UP:
                if (_percent)
                {
                    // The amount added is taken off, so the stat returns to what it was: with atk
                    // 100 and 1000 it goes up to 110, then down by 10 to 100.
                    m_atk -= (int)_amount;
                }
                else
                {
                    m_atk -= _value;
                }
                break;
            case USE_ITEM_TYPE.DEF_UP:
                if (_percent)
                {
                    m_def -= (int)_amount;
                }
                else
                {
                    m_def -= _value;
                }
                break;
            case USE_ITEM_TYPE.MOVE_SPEED_UP:
                if (_percent)
                {
                    m_speed -= _amount;
                }
                else
                {
                    m_speed -= _value;
                }
                break;
        }
    }

    public bool GetBuff(USE_ITEM_TYPE _itemType)
    {
        return m_buffList.Contains(_itemType);
    }

    #region 상태 이상
    public override void SetPoison(int _damage, int _time)
    {
        base.SetPoison(_damage, _time);
    }

    /// <summary>
    /// Stores the duration that OnStunUpdate counts down. If the hero is already stunned with time
    /// left, SetState drops the request, so only the stored time changes and the running stun
    /// continues with the new duration.
    /// </summary>
    public override void OnStun(float _time)
    {
        m_stateTime = _time;
        SetState(BATTLE_STATE.STUN);
    }
    #endregion 상태 이상

    #region 공격
    /// <summary>
    /// Knight attack button; ignored while m_isAttack is false or a dash is running. Presses during
    /// an attack also go through SetState, which drops them while ATTACK_KNIGHT is current because
    /// they are not forced.
    /// </summary>
    public void OnClickAttack()
    {
        if (!m_isAttack || m_state == BATTLE_STATE.DASH)
        {
            return;
        }

        SetState(BATTLE_STATE.ATTACK_KNIGHT);
    }

    /// <summary>
    /// Knights and archers dash at once. Wizards only arm a teleport here, shown by a casting
    /// effect, and cannot do so while a skill runs; the teleport happens when the rotate joystick
    /// is released.
    /// </summary>
    public void OnClickDash()
    {
        if (!m_isDash)
        {
            return;
        }

        if (JOB_TYPE == JOB_TYPE.KNIGHT || JOB_TYPE == JOB_TYPE.ARCHER)
        {
            SetState(BATTLE_STATE.DASH);
        }
        else
        {
            if (m_skill)
            {
                return;
            }
            // Any casting effect still playing is stopped first, so only one is shown.
            if (null != m_skillParticle)
            {
                if (m_skillParticle.isPlaying)
                {
                    m_skillParticle.Stop();
                }
            }
            m_skillParticle = MonoSingleton<ResourceManager>.Instance.SetEffect(EFFECT_TYPE.SKILL_CASTING, base.transform, Vector3.zero, new Vector3(-90f, 0, 0), 0F);
            m_dash = true;
        }
    }

    #endregion 공격

    #region 스킬
    /// <summary>
    /// Skill buttons check, in this order, whether a skill is already running, whether the slot is
    /// ready through IsSkill_1, and whether there is enough energy; the energy is spent later in
    /// OnHeroSkillInit, depending on the skill class.
    /// </summary>
    public void OnClickSkill1()
    {
        if (m_skill)
        {
            MonoSingleton<NoticeManager>.Instance.ShowMessage("다른 스킬을 사용중 입니다.", "UI");
            return;
        }

        if (!IsSkill_1)
        {
            return;
        }

        if (m_energy < m_skillData_1.Energy)
        {
            MonoSingleton<NoticeManager>.Instance.ShowMessage("마나가 부족합니다.", "UI");
            return;
        }

        m_skillSlot = 0;
        m_selectSkillData = m_skillData_1;
        SetState(BATTLE_STATE.SKILL);
    }

    /// <summary>
    /// Same checks as the first button, for the second slot.
    /// </summary>
    public void OnClickSkill2()
    {
        if (m_skill)
        {
            MonoSingleton<NoticeManager>.Instance.ShowMessage("다른 스킬을 사용중 입니다.", "UI");
            return;
        }

        if(!IsSkill_2)
        {
            return;
        }

        if (m_energy < m_skillData_2.Energy)
        {
            MonoSingleton<NoticeManager>.Instance.ShowMessage("마나가 부족합니다.", "UI");
            return;
        }

        m_skillSlot = 1;
        m_selectSkillData = m_skillData_2;
        SetState(BATTLE_STATE.SKILL);
    }

    /// <summary>
    /// Same checks as the first button, for the third slot.
    /// </summary>
    public void OnClickSkill3()
    {
        if (m_skill)
        {
            MonoSingleton<NoticeManager>.Instance.ShowMessage("다른 스킬을 사용중 입니다.", "UI");
            return;
        }

        if (!IsSkill_3)
        {
            return;
        }

        if (m_energy < m_skillData_3.Energy)
        {
            MonoSingleton<NoticeManager>.Instance.ShowMessage("마나가 부족합니다.", "UI");
            return;
        }

        m_skillSlot = 2;
        m_selectSkillData = m_skillData_3;
        SetState(BATTLE_STATE.SKILL);
    }
    #endregion 스킬

    #region 레벨 경험치
    public int GET_EXP
    {
        get
        {
            return m_exp;
        }
    }

    public int GET_MAX_EXP
    {
        get
        {
            return m_maxExp;
        }
    }

    /// <summary>
    /// Each call adds 10 experience. On reaching the cap the level rises, the cap is read for the
    /// new level, and experience restarts at 0, so any surplus is dropped: 95 of 100 becomes 105
    /// and then 0 at the next level.
    /// </summary>
    public void AddExp(int _point)
    {
        // 경험치 임시
        m_exp += 10;
        if(m_exp >= m_maxExp)
        {
            // At the last table row the level stays, exp and max are left alone and no callbacks
            // fire.
            if(DataManager.ExpDB.EXP_DATA.Count <= m_level + 1)
            {
                return;
            }
            m_level++;
            m_maxExp = (int)DataManager.ExpDB.EXP_DATA[m_level].MaxExp;
            m_exp = 0;
            if(OnLevelUpCallback != null)
            {
                OnLevelUpCallback();
            }
        }
        if (OnExpCallback != null)
        {
            OnExpCallback();
        }
    }
    #endregion 레벨 경험치

    #region 상태 변경
    /// <summary>
    /// Runs base.SetState first, then applies three guards. Nothing changes while stunned with time
    /// left or after death, and non-forced requests are dropped while a knight or archer attack is
    /// current, which is why the animation-end handlers pass true. Otherwise the old exit handler
    /// runs, the state is stored and its Init installs the new handlers. Asking for the current
    /// state again re-runs its Init.
    /// </summary>
    public override void SetState(BATTLE_STATE _type, bool _force = false)
    {
        base.SetState(_type, _force);

        if (m_stateTime > 0 && m_prevState == BATTLE_STATE.STUN)
        {
            return;
        }

        if (m_isAlive == false)
        {
            return;
        }

        if(!_force)
        {
            if (m_prevState == BATTLE_STATE.ATTACK_KNIGHT || m_prevState == BATTLE_STATE.ATTACK_ARCHER)
            {
                return;
            }
        }

        if (OnExitState != null)
        {
            OnExitState();
        }

        m_state = _type;
        switch (_type)
        {
            case BATTLE_STATE.MOVE:
                OnEnterState = OnMoveInit;
                break;
            case BATTLE_STATE.IDLE:
                OnEnterState = OnIdleInit;
                break;
            case BATTLE_STATE.ATTACK_KNIGHT:
                OnEnterState = OnAttackKnightInit;
                break;
            case BATTLE_STATE.ATTACK_ARCHER:
                OnEnterState = OnAttackArcherInit;
                break;
            case BATTLE_STATE.ATTACK_WIZARD:
                OnEnterState = OnAttackWizardInit;
                break;
            case BATTLE_STATE.HIT:
                OnEnterState = OnHitInit;
                break;
            case BATTLE_STATE.ALERT:
                OnEnterState = OnAlertInit;
                break;
            case BATTLE_STATE.STUN:
                OnEnterState = OnStunInit;
                break;
            case BATTLE_STATE.SKILL:
                OnEnterState = OnHeroSkillInit;
                break;
            case BATTLE_STATE.DASH:
                OnEnterState = OnDashInit;
                break;
            case BATTLE_STATE.DIE:
                OnEnterState = OnDieInit;
                break;
        }

        m_prevState = m_state;
        OnEnterState();
    }

    /// <summary>
    /// Looping animations need no end signal; a non-looping one starts a timer that may call
    /// OnAnimationEnd.
    /// </summary>
    protected override void SetAnimation(int _atkMotion = 0, bool _loop = true)
    {
        base.SetAnimation(_atkMotion, _loop);
        if (!_loop)
        {
            StartCoroutine(SetAnimationLoop());
        }
    }


    /// <summary>
    /// Waits for the clip length BattleManager lists for the state that was current when the
    /// animation started. OnAnimationEnd is called only if that state is still current, so a timer
    /// from an interrupted action does not move the hero on.
    /// </summary>
    private IEnumerator SetAnimationLoop()
    {
        BATTLE_STATE _checkState = m_state;
         
        yield return new WaitForSeconds(MonoSingleton<BattleManager>.Instance.ANIMATION_TIME[m_state]);
        if (OnAnimationEnd == null || _checkState != m_state)
        {
            yield break;
        }
        OnAnimationEnd();
        yield break;
    }
    #endregion 상태 변경

    #region Alert
    /// <summary>
    /// Aiming stance: knights do nothing per frame, while archers and wizards turn toward the
    /// rotate stick and archers also charge.
    /// </summary>
    private void OnAlertInit()
    {
        OnExitState = OnAlertExit;
        if (JOB_TYPE == JOB_TYPE.KNIGHT)
        {
            OnUpdate = null;
        }
        else
        {
            OnUpdate = OnAlertUpdate;
        }
        OnAnimationEnd = null;
        SetAnimation(0, true);
    }

    private void OnAlertExit()
    {

    }

    /// <summary>
    /// A held move stick forces MOVE, but the rest of this frame still charges and turns.
    /// </summary>
    private void OnAlertUpdate()
    {
        if (m_move)
        {
            SetState(BATTLE_STATE.MOVE, true);
        }

        if (JOB_TYPE == JOB_TYPE.ARCHER && m_rotate && !m_charge)
        {
            m_curCharge += Time.deltaTime * 2f;
            if (m_curCharge >= m_maxCharge)
            {
                m_curCharge = m_maxCharge;
                m_charge = true;
                MonoSingleton<ResourceManager>.Instance.SetEffect(EFFECT_TYPE.CHARGE, new Vector3(base.transform.position.x, 0.1f, base.transform.position.z), new Vector3(-90f, 0, 0), 0f);
            }
        }

        // Faces the rotate stick's direction by looking at a point offset from the hero by the
        // stick vector.
        transform.LookAt(transform.position + m_controllerManagerRotate.JoyStick);
    }
    #endregion Alert

    #region Attack Archer
    /// <summary>
    /// No animation or shot yet. OnAttackArcherUpdate fires on the first frame m_isAttack allows,
    /// since the state is entered only after the rotate stick is released. Until the animation
    /// ends, SetState drops non-forced requests such as joystick moves.
    /// </summary>
    private void OnAttackArcherInit()
    {
        OnExitState = OnAttackArcherExit;
        OnUpdate = OnAttackArcherUpdate;
        OnAnimationEnd = OnAttackArcherAnimationEnd;
    }

    private void OnAttackArcherExit()
    {

    }

    private void OnAttackArcherUpdate()
    {
        transform.LookAt(transform.position + m_controllerManagerRotate.JoyStick);
        if (m_isAttack && !m_rotate)
        {
            SetAnimation(0, false);
            Attack();
            // Damage is attack times charge, truncated: with an attack of 100, a full 1.5 charge
            // deals 150 and a 0.25 s draw, which gives a charge of 0.5, deals 50. The arrow starts
            // 2 units ahead, and the charged flag is passed on.
            MonoSingleton<ResourceManager>.Instance.SetBullet(BULLET_TYPE.ARROW, m_characterType, base.transform.position + base.transform.forward * 2.0f, base.transform.eulerAngles.y, (int)(m_atk * m_curCharge), base.transform, m_charge);
            // The charge resets right after firing, so the next aim starts from zero.
            m_curCharge = 0f;
            m_charge = false;
        }
    }

    /// <summary>
    /// Forced, because SetState otherwise refuses to leave ATTACK_ARCHER.
    /// </summary>
    private void OnAttackArcherAnimationEnd()
    {
        if (m_move)
        {
            SetState(BATTLE_STATE.MOVE, true);
        }
        else
        {
            SetState(BATTLE_STATE.ALERT, true);
        }
    }
    #endregion Attack Archer

    #region Attack Knight
    /// <summary>
    /// Plays the next combo step and deals damage at once, not timed to the animation. A box half
    /// the hero's scale is swept forward up to m_atkDistance, and every living hit whose transform
    /// is a key in MONSTER_LIST takes m_atk.
    /// </summary>
    private void OnAttackKnightInit()
    {
        OnExitState = OnAttackKnightExit;
        OnUpdate = OnAttackKnightUpdate;
        OnAnimationEnd = OnAttackKnightAnimationEnd;
        m_attackNumber++;
        if (m_attackNumber >= 3)
        {
            m_attackNumber = 0;
        }
        SetAnimation(m_attackNumber, false);

        RaycastHit[] _hits = Physics.BoxCastAll(base.transform.position, base.transform.lossyScale / 2f, base.transform.forward, Quaternion.identity, m_atkDistance, m_layerMask);
        int cnt = _hits.Length;
        for (int i = 0; i < cnt; i++)
        {
            if (MonoSingleton<BattleManager>.Instance.MONSTER_LIST.ContainsKey(_hits[i].transform))
            {
                CharacterCtrl _monster = MonoSingleton<BattleManager>.Instance.MONSTER_LIST[_hits[i].transform];
                // A dead monster among the hits is passed over; the others still take damage.
                if (!_monster.IsAlive)
                {
                    continue;
                }
                _monster.SetDamage(m_atk, base.transform, 0.3f);
            }
        }
        Attack();
    }

    /// <summary>
    /// Forced, for the same reason as the archer: ATTACK_KNIGHT blocks non-forced changes.
    /// </summary>
    private void OnAttackKnightAnimationEnd()
    {
        if (m_move)
        {
            SetState(BATTLE_STATE.MOVE, true);
        }
        else
        {
            SetState(BATTLE_STATE.ALERT, true);
        }
    }

    private void OnAttackKnightExit()
    {

    }

    private void OnAttackKnightUpdate()
    {

    }
    #endregion Attack Knight

    #region Attack Wizard
    /// <summary>
    /// Wizard shots mirror the archer's but use the plain attack value and no charge. ATTACK_WIZARD
    /// is not among the states SetState protects, so joystick moves can interrupt it before the
    /// shot.
    /// </summary>
    private void OnAttackWizardInit()
    {
        OnExitState = OnAttackWizardExit;
        OnUpdate = OnAttackWizardUpdate;
        OnAnimationEnd = OnAttackWizardAnimationEnd;
    }

    private void OnAttackWizardExit()
    {

    }

    private void OnAttackWizardUpdate()
    {
        transform.LookAt(transform.position + m_controllerManagerRotate.JoyStick);
        if (m_isAttack && !m_rotate)
        {
            SetAnimation(0, false);
            Attack();
            MonoSingleton<ResourceManager>.Instance.SetBullet(BULLET_TYPE.ENERGY_BALL, m_characterType, base.transform.position + base.transform.forward * 2.0f, base.transform.eulerAngles.y, m_atk, base.transform, false);
        }
    }

    private void OnAttackWizardAnimationEnd()
    {
        if (m_move)
        {
            SetState(BATTLE_STATE.MOVE, true);
        }
        else
        {
            SetState(BATTLE_STATE.ALERT, true);
        }
    }
    #endregion Attack Wizard

    #region Dash
    /// <summary>
    /// Clears all handlers so nothing else runs during the dash; the job's coroutine moves the hero
    /// and picks the next state. Coroutines are started by name so that StopCoroutine with the same
    /// name can cancel a dash still running. The effects are turned 180 degrees to face backward.
    /// </summary>
    private void OnDashInit()
    {
        OnExitState = null;
        OnUpdate = null;
        OnAnimationEnd = null;
        SetAnimation(0, false);
        switch (JOB_TYPE)
        {
            case JOB_TYPE.KNIGHT:
                MonoSingleton<ResourceManager>.Instance.SetEffect(EFFECT_TYPE.DASH, base.transform, Vector3.zero, new Vector3(base.transform.eulerAngles.x, base.transform.eulerAngles.y - 180f, base.transform.eulerAngles.z));
                StopCoroutine("KnightDash");
                StartCoroutine("KnightDash");
                break;
            case JOB_TYPE.ARCHER:
                MonoSingleton<ResourceManager>.Instance.SetEffect(EFFECT_TYPE.DASH, base.transform, Vector3.zero, new Vector3(base.transform.eulerAngles.x, base.transform.eulerAngles.y - 180f, base.transform.eulerAngles.z));
                StopCoroutine("ArcherDash");
                StartCoroutine("ArcherDash");
                break;
            case JOB_TYPE.WIZARD:
                MonoSingleton<ResourceManager>.Instance.SetEffect(EFFECT_TYPE.TELEPORT, base.transform.position, new Vector3(base.transform.eulerAngles.x, base.transform.eulerAngles.y - 180f, base.transform.eulerAngles.z));
                StopCoroutine("WizardDash");
                StartCoroutine("WizardDash");
                break;
        }
        Dash();
    }

    /// <summary>
    /// Teleports by moving the agent 10 units forward in one call, which NavMeshAgent.Move keeps on
    /// the mesh. The effect plays again at the arrival point, and the coroutine waits half a second
    /// before MOVE or ALERT.
    /// </summary>
    private IEnumerator WizardDash()
    {
        m_navMeshAgent.Move(base.transform.forward * 10);
        MonoSingleton<ResourceManager>.Instance.SetEffect(EFFECT_TYPE.TELEPORT, base.transform.position, new Vector3(base.transform.eulerAngles.x, base.transform.eulerAngles.y - 180f, base.transform.eulerAngles.z), 0f);
        float _dashTime = 0.5f;
        while (_dashTime > 0)
        {
            _dashTime -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        if (m_move)
        {
            SetState(BATTLE_STATE.MOVE);
        }
        else
        {
            SetState(BATTLE_STATE.ALERT);
        }
        yield break;
    }

    /// <summary>
    /// Steps backward for 0.2 s at five times the move speed: at a speed of 5.1 that is 25.5 units
    /// per second, about 5 units in total.
    /// </summary>
    private IEnumerator ArcherDash()
    {
        float _dashTime = 0.2f;
        while (_dashTime > 0)
        {
            _dashTime -= Time.deltaTime;
            m_navMeshAgent.Move(base.transform.forward * (-m_speed*5f) * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }

        if (m_move)
        {
            SetState(BATTLE_STATE.MOVE);
        }
        else
        {
            SetState(BATTLE_STATE.ALERT);
        }
        yield break;
    }

    /// <summary>
    /// Charges forward for 0.2 s at five times the move speed, casting a ray ahead each frame. The
    /// first registered monster hit takes m_atk, and the dash turns into a knight attack; setting
    /// m_attackNumber to 1 makes that attack play combo step 2.
    /// </summary>
    private IEnumerator KnightDash()
    {
        RaycastHit _hit = new RaycastHit();
        float _dashTime = 0.2f;
        while (_dashTime > 0)
        {
            _dashTime -= Time.deltaTime;
            m_navMeshAgent.Move(base.transform.forward * (m_speed * 5f) * Time.deltaTime);
            if (Physics.Raycast(base.transform.position, base.transform.forward, out _hit, m_atkDistance, m_layerMask))
            {
                if (MonoSingleton<BattleManager>.Instance.MONSTER_LIST.ContainsKey(_hit.transform))
                {
                    MonoSingleton<BattleManager>.Instance.MONSTER_LIST[_hit.transform].SetDamage(m_atk, base.transform, 0f);
                    m_attackNumber = 1;
                    SetState(BATTLE_STATE.ATTACK_KNIGHT);
                    yield break;
                }
            }
            yield return new WaitForEndOfFrame();
        }

        if(m_move)
        {
            SetState(BATTLE_STATE.MOVE);
        }
        else
        {
            SetState(BATTLE_STATE.ALERT);
        }
        yield break;
    }
    #endregion Dash

    #region Die
    /// <summary>
    /// Clears the handlers before notifying listeners, so no state logic runs after death; the
    /// death animation has no end handler.
    /// </summary>
    private void OnDieInit()
    {
        OnExitState = null;
        OnUpdate = null;
        OnAnimationEnd = null;
        if (OnDieCallback != null)
        {
            OnDieCallback();
        }

        SetAnimation(0, false);
    }
    #endregion Die

    #region Hit
    /// <summary>
    /// Hit reaction: a held move stick cuts it short into MOVE, otherwise ALERT follows when the
    /// animation ends.
    /// </summary>
    private void OnHitInit()
    {
        OnExitState = OnHitExit;
        OnUpdate = OnHitUpdate;
        OnAnimationEnd = OnHitAnimationEnd;
        SetAnimation(0, false);
    }

    private void OnHitExit()
    {

    }

    private void OnHitUpdate()
    {
        if (m_move)
        {
            SetState(BATTLE_STATE.MOVE);
        }
    }

    private void OnHitAnimationEnd()
    {
        SetState(BATTLE_STATE.ALERT);
    }
    #endregion Hit

    #region Idle
    /// <summary>
    /// Like ALERT but without the move check, since movement arrives through the joystick callback.
    /// </summary>
    private void OnIdleInit()
    {
        OnExitState = OnIdleExit;
        if (JOB_TYPE == JOB_TYPE.KNIGHT)
        {
            OnUpdate = null;
        }
        else
        {
            OnUpdate = OnIdleUpdate;
        }
        OnAnimationEnd = null;
        SetAnimation(0, true);
    }

    private void OnIdleExit()
    {

    }

    private void OnIdleUpdate()
    {
        if (JOB_TYPE == JOB_TYPE.ARCHER && m_rotate && !m_charge)
        {
            m_curCharge += Time.deltaTime * 2f;
            if (m_curCharge >= m_maxCharge)
            {
                m_curCharge = m_maxCharge;
                m_charge = true;
                MonoSingleton<ResourceManager>.Instance.SetEffect(EFFECT_TYPE.CHARGE, new Vector3(base.transform.position.x, 0.1f, base.transform.position.z), new Vector3(-90f, 0, 0), 0f);
            }
        }


        transform.LookAt(transform.position + m_controllerManagerRotate.JoyStick);
    }
    #endregion Idle

    #region Move
    /// <summary>
    /// Knights face the way they move. Archers and wizards move with the move stick, face the
    /// rotate stick, and archers charge while doing so.
    /// </summary>
    private void OnMoveInit()
    {
        OnExitState = OnMoveExit;
        if (JOB_TYPE == JOB_TYPE.KNIGHT)
        {
            OnUpdate = OnMoveUpdate;
        }
        else
        {
            OnUpdate = OnDPadMoveUpdate;
        }
        OnAnimationEnd = null;
        SetAnimation(0, true);
    }

    private void OnMoveExit()
    {

    }

    private void OnMoveUpdate()
    {
        // Distance per frame is the stick vector's length times speed times frame time.
        m_navMeshAgent.Move(m_controllerManagerMove.JoyStick * m_speed * Time.deltaTime);
        transform.LookAt(transform.position + m_controllerManagerMove.JoyStick);
    }

    private void OnDPadMoveUpdate()
    {
        if (JOB_TYPE == JOB_TYPE.ARCHER && m_rotate && !m_charge)
        {
            m_curCharge += Time.deltaTime * 2f;
            if (m_curCharge >= m_maxCharge)
            {
                m_curCharge = m_maxCharge;
                m_charge = true;
                MonoSingleton<ResourceManager>.Instance.SetEffect(EFFECT_TYPE.CHARGE, new Vector3(base.transform.position.x, 0.1f, base.transform.position.z), new Vector3(-90f, 0, 0), 0f);
            }
        }
        m_navMeshAgent.Move(m_controllerManagerMove.JoyStick * m_speed * Time.deltaTime);
        // Scaling by frame time only shortens the look offset; the direction, and so the facing,
        // still follows the rotate stick.
        transform.LookAt(transform.position + m_controllerManagerRotate.JoyStick * Time.deltaTime);
    }
    #endregion Move

    #region Skill
    /// <summary>
    /// Starts the selected skill according to its class. TARGET_MISSILE runs in two passes: the
    /// first spends energy, arms the skill and returns to MOVE or ALERT, and the next SKILL entry,
    /// caused by releasing the rotate stick, fires from the hero's position. TARGET spends energy
    /// and stays in SKILL until ClickCheck gets a point. Other classes spend energy and fire at
    /// once. m_skillSlot chooses Skill_1, Skill_2 or Skill_3.
    /// </summary>
    private void OnHeroSkillInit()
    {
        OnExitState = null;
        OnUpdate = null;
        OnAnimationEnd = OnSkillAnimationEnd;
        switch (m_selectSkillData.SkillClass)
        {
            case SKILL_CLASS.TARGET_MISSILE:
                if (m_targetMissileEnable)
                {
                    SetAnimation(0, false);
                    StartCoroutine("OnHeroSkill", transform.position);
                    if (m_skillSlot == 0)
                    {
                        Skill_1();
                    }
                    else if (m_skillSlot == 1)
                    {
                        Skill_2();
                    }
                    else
                    {
                        Skill_3();
                    }
                    m_targetMissileEnable = false;
                    m_skillParticle.Stop();
                }
                else
                {
                    m_energy -= m_selectSkillData.Energy;
                    if (OnEnergyCallback != null)
                    {
                        OnEnergyCallback();
                    }
                    m_skill = true;
                    m_targetMissileEnable = true;
                    if (null != m_skillParticle)
                    {
                        if (m_skillParticle.isPlaying)
                        {
                            m_skillParticle.Stop();
                        }
                    }
                    m_skillParticle = MonoSingleton<ResourceManager>.Instance.SetEffect(EFFECT_TYPE.SKILL_CASTING, base.transform, Vector3.zero, new Vector3(-90f, 0, 0), 0F);
                    if (m_move)
                    {
                        SetState(BATTLE_STATE.MOVE, true);
                    }
                    else
                    {
                        SetState(BATTLE_STATE.ALERT, true);
                    }
                }
                break;
            case SKILL_CLASS.TARGET:
                // A second entry while the target is being chosen does nothing, so the energy is
                // spent once.
                if (!m_skill)
                {
                    m_energy -= m_selectSkillData.Energy;
                    if (OnEnergyCallback != null)
                    {
                        OnEnergyCallback();
                    }
                    StartCoroutine("ClickCheck");
                    MonoSingleton<BattleManager>.Instance.SetMagicDistanceEnable(true, m_selectSkillData.Range);
                    OnTargetSkillCallback(true);
                    m_skill = true;
                    if (null != m_skillParticle)
                    {
                        if (m_skillParticle.isPlaying)
                        {
                            m_skillParticle.Stop();
                        }
                    }
                    m_skillParticle = MonoSingleton<ResourceManager>.Instance.SetEffect(EFFECT_TYPE.SKILL_CASTING, base.transform, Vector3.zero, new Vector3(-90f, 0, 0), 0F);
                }
                break;
            default:
                m_energy -= m_selectSkillData.Energy;
                if (OnEnergyCallback != null)
                {
                    OnEnergyCallback();
                }
                m_skill = true;
                SetAnimation(0, false);
                StartCoroutine("OnHeroSkill", transform.position);
                if (m_skillSlot == 0)
                {
                    Skill_1();
                }
                else if (m_skillSlot == 1)
                {
                    Skill_2();
                }
                else
                {
                    Skill_3();
                }
                break;
        }
    }

    /// <summary>
    /// Polls every frame. While the primary mouse button is held, a ray of up to 100 units from the
    /// main camera picks the ground point, which must lie closer than Range minus 0.5. With a Range
    /// of 8, a point 7.6 away is rejected, and the message repeats on each frame the button stays
    /// down.
    /// </summary>
    private IEnumerator ClickCheck()
    {
        WaitForEndOfFrame _frame = new WaitForEndOfFrame();
        while(true)
        {
            if(Input.GetMouseButton(0))
            {
                if(m_skill)
                {
                    if (m_selectSkillData.SkillClass == SKILL_CLASS.TARGET)
                    {
                        RaycastHit _hit;
                        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                        if (Physics.Raycast(ray, out _hit, 100f, m_layerMask))
                        {
                            if (Vector3.Distance(base.transform.position, _hit.point) < m_selectSkillData.Range - 0.5f)
                            {
                                // The target is set at height 0.1, keeping only the hit's x and z.
                                Vector3 _targetPos = new Vector3(_hit.point.x, 0.1f, _hit.point.z);
                                Debug.Log(_targetPos);
                                MonoSingleton<BattleManager>.Instance.SetMagicDistanceEnable(false, 0);
                                OnTargetSkillCallback(false);
                                SetAnimation(0, false);
                                StartCoroutine("OnHeroSkill", _targetPos);
                                if (m_skillSlot == 0)
                                {
                                    Skill_1();
                                }
                                else if (m_skillSlot == 1)
                                {
                                    Skill_2();
                                }
                                else
                                {
                                    Skill_3();
                                }
                                m_skillParticle.Stop();
                                if (m_move)
                                {
                                    SetState(BATTLE_STATE.MOVE, true);
                                }
                                else
                                {
                                    SetState(BATTLE_STATE.ALERT, true);
                                }
                                // Stops this loop by name; because the loop was started with a
                                // string the call applies, and it does not resume after the yield.
                                StopCoroutine("ClickCheck");
                            }
                            else
                            {
                                MonoSingleton<NoticeManager>.Instance.ShowMessage("스킬 범위를 벗어났습니다.", "UI");
                            }
                        }
                    }
                }
            }
            yield return _frame;
        }
        
    }

    /// <summary>
    /// Forced, like the attack end handlers, and reached only if the state is still SKILL when the
    /// animation time elapses.
    /// </summary>
    private void OnSkillAnimationEnd()
    {
        if (m_move)
        {
            SetState(BATTLE_STATE.MOVE, true);
        }
        else
        {
            SetState(BATTLE_STATE.ALERT, true);
        }
    }

    /// <summary>
    /// FirstCoolTime works as a cast delay: when it is positive, a casting effect at _pos and a UI
    /// casting bar run for that long before the skill fires. m_skill is cleared only at the end, so
    /// the skill buttons stay busy through the delay and every volley.
    /// </summary>
    private IEnumerator OnHeroSkill(Vector3 _pos)
    {
        if(m_selectSkillData.FirstCoolTime > 0)
        {
            ParticleSystem particle = MonoSingleton<ResourceManager>.Instance.SetEffect(EFFECT_TYPE.MAGIC_CASTING, _pos, new Vector3(-90f, 0, 0), m_selectSkillData.FirstCoolTime);
            MonoSingleton<UIController>.Instance.SetCasting(particle.transform, m_selectSkillData.FirstCoolTime);
        }
        yield return new WaitForSeconds(m_selectSkillData.FirstCoolTime);
        switch(m_selectSkillData.SkillClass)
        {
            case SKILL_CLASS.BUFF:
                switch(m_selectSkillData.EffectType)
                {
                    case SKILL_EFFECT_TYPE.HEAL:
                        // Heals a share of maximum health: a 200 maximum with a DamagePercent of
                        // 0.3 heals 60.
                        SetHeal((int)(m_maxHp * m_selectSkillData.DamagePercent));
                        break;
                }
                break;
            case SKILL_CLASS.TARGET:
                MonoSingleton<ResourceManager>.Instance.SetSkill((int)m_selectSkillData.SkillIndex, CHARACTER_TYPE.HERO, _pos, base.transform.eulerAngles.y, m_atk, base.transform, m_selectSkillData);
                break;
            case SKILL_CLASS.IMMEDIATE:
                // Spawned at the hero's position at height 2.
                MonoSingleton<ResourceManager>.Instance.SetSkill((int)m_selectSkillData.SkillIndex, CHARACTER_TYPE.HERO, new Vector3(base.transform.position.x,2,base.transform.position.z), base.transform.eulerAngles.y, m_atk, base.transform, m_selectSkillData);
                break;
            default:
                for (int i = 0; i < m_selectSkillData.ContinuousCount; i++)
                {
                    for (int j = 0; j < m_selectSkillData.MissileCount; j++)
                    {
                        float _addAngle = 15;
                        // Spreads the missiles 15 degrees apart, centred on the facing: 3 missiles
                        // fly at -15, 0 and 15 degrees, and 4 at -22.5, -7.5, 7.5 and 22.5. The
                        // facing is read again for each volley, and ContinuousCount volleys fire
                        // 0.2 s apart.
                        float _angle = -((m_selectSkillData.MissileCount - 1) * _addAngle * 0.5f) + (_addAngle * j);
                        MonoSingleton<ResourceManager>.Instance.SetSkill((int)m_selectSkillData.SkillIndex, CHARACTER_TYPE.HERO, _pos + base.transform.forward * 2.0f, base.transform.eulerAngles.y + _angle, m_atk, base.transform, m_selectSkillData);
                    }
                    yield return new WaitForSeconds(0.2f);
                }
                break;
        }

        m_skill = false;
    }
    #endregion Skill

    #region Stun
    /// <summary>
    /// Loops the stun animation and replaces any stun effect still playing; OnStunUpdate ends the
    /// stun.
    /// </summary>
    private void OnStunInit()
    {
        OnExitState = OnStunExit;
        OnUpdate = OnStunUpdate;
        OnAnimationEnd = null;
        SetAnimation(0, true);
        if(null != m_particle)
        {
            if(m_particle.isPlaying)
            {
                m_particle.Stop();
            }
        }
        m_particle = MonoSingleton<ResourceManager>.Instance.SetEffect(EFFECT_TYPE.STUN, base.transform, Vector3.zero, Vector3.zero);
    }

    private void OnStunExit()
    {

    }

    private void OnStunUpdate()
    {
        // The exit check sees the countdown one frame after it crosses zero: with 1 s stored,
        // ALERT follows about a frame after a second. The SetState guard lets the change through
        // because the time is no longer positive.
        if (m_stateTime <= 0)
        {
            m_particle.Stop();
            SetState(BATTLE_STATE.ALERT);
        }
        else
        {
            m_stateTime -= Time.deltaTime;
        }
    }
    #endregion Stun
}
