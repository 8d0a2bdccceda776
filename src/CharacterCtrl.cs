/*
 * Holds the combat state of a Unity character moved by a NavMeshAgent: stats, cooldowns, status
 * effects and damage. Update counts down the attack, dash and three skill timers each frame, the
 * Attack, Dash and Skill_n methods restart them, and the Is... properties report when each one is
 * ready again. SetDamage and the poison coroutine lower hp, raise OnDamageCallback, show a number
 * through UIController and switch to HIT or DIE through SetState, which is empty here, so the
 * state changes happen in subclasses that override it. Slow and poison run as coroutines, with at
 * most one of each kept at a time, and SetAnimation turns the current m_state into animator bools
 * and triggers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class CharacterCtrl : MonoBehaviour
{
    /// <summary>
    /// Raised after hp changes, from hits, poison ticks and HP upgrades, so listeners can redraw
    /// health; it is checked for null before each call.
    /// </summary>
    public DelegateVoid OnDieCallback;
    public DelegateVoid OnDamageCallback;
    /// <summary>
    /// Raised only when a MANA upgrade changes current and maximum energy.
    /// </summary>
    public DelegateVoid OnEnergyCallback;

    protected CHARACTER_TYPE m_characterType;
    public JOB_TYPE m_classType = JOB_TYPE.ARCHER;

    protected BATTLE_STATE m_state;

    protected NavMeshAgent m_navMeshAgent;
    protected Animator m_animator;
    /// <summary>
    /// Set to the attacker's transform whenever SetDamage is given one, so the last character to
    /// hit this one becomes its target.
    /// </summary>
    protected Transform m_targetTransform;
    /// <summary>
    /// Destination for OnPull and OnPush; the base class only stores it for the PULL and PUSH
    /// states to read.
    /// </summary>
    protected Vector3 m_pullVector3;

    protected int m_extraStat;

    protected int m_atk = 6;
    /// <summary>
    /// Armor is used as m_def / 5 in integer division, so every 5 points remove 1 damage per hit
    /// and values 0 to 4 remove nothing.
    /// </summary>
    protected int m_def = 2;

    protected int m_maxHp = 999;
    protected float m_maxEnergy = 999;
    protected float m_energyIncrease = 1;
    protected float m_atkDelayMax = 5.0f;
    protected float m_speed = 5;
    protected int m_level = 1;

    protected int m_hp = 999;
    protected float m_energy = 999;

    protected float m_atkDistance = 3.0f;

    protected int m_dropGold;
    protected int m_dropIndex;
    protected int m_dropExp;

    protected bool m_isWave = false;
    protected int m_monsterIndex;
    protected float m_pullGauge;

    protected bool m_isBoss = false; // 보스유무
    protected bool m_deadZone = false; // 데드존 유무

    protected bool m_isAlive = true;

    /// <summary>
    /// Ready flags start true, so each action can be used at once; the matching timer fields start
    /// at zero.
    /// </summary>
    protected bool m_isAttack = true;
    protected bool m_isDash = true;
    protected bool m_isSkill_1 = true;
    protected bool m_isSkill_2 = true;
    protected bool m_isSkill_3 = true;

    protected int m_skillIndex_1 = 0;
    protected int m_skillIndex_2 = 0;
    protected int m_skillIndex_3 = 0;

    /// <summary>
    /// Attack timer: Attack sets it to m_atkDelayMax and Update lowers it by frame time.
    /// </summary>
    protected float m_atkDelay;
    protected float m_dashCoolTimeMax = 3.0f;
    protected float m_skillCoolTimeMax_1 = 3.0f;
    protected float m_skillCoolTimeMax_2 = 3.0f;
    protected float m_skillCoolTimeMax_3 = 3.0f;

    protected float m_dashCoolTime;
    protected float m_skillCoolTime_1;
    protected float m_skillCoolTime_2;
    protected float m_skillCoolTime_3;
    protected float m_skillCastingMax_1 = 3.0f;
    protected float m_skillCastingMax_2 = 3.0f;
    protected float m_skillCastingMax_3 = 3.0f;

    protected SKILL_DATA m_skillData_1 = new SKILL_DATA();
    protected SKILL_DATA m_skillData_2 = new SKILL_DATA();
    protected SKILL_DATA m_skillData_3 = new SKILL_DATA();

    protected ParticleSystem m_skillParticle;
    protected ParticleSystem m_poisonParticle;

    // The running slow and poison, kept so a new one can stop the old one.
    Coroutine m_moveSpeedCoroutine;
    Coroutine m_poisonCoroutine;

    /// <summary>
    /// Duration handed to the stun, pull and push states; the base class only stores it and leaves
    /// the countdown to SetState overrides.
    /// </summary>
    protected float m_stateTime;

    protected Vector3 m_magicPos;

    public bool WAVE_MONSTER
    {
        get { return m_isWave; }
    }

    public int MONSTER_INDEX
    {
        get { return m_monsterIndex; }
    }

    public bool DEAD_ZONE
    {
        get { return m_deadZone; }
        set { m_deadZone = value; }
    }

    public bool IS_BOSS
    {
        get { return m_isBoss;  }
    }

    public CHARACTER_TYPE CHARACTER_TYPE
    {
        get { return m_characterType; }
    }

    public JOB_TYPE JOB_TYPE
    {
        get { return m_classType; }
    }

    public bool IsAlive
    {
        get { return m_isAlive; }
        set { m_isAlive = value; }
    }

    public bool IsDash
    {
        get { return m_isDash; }
    }

    public float DashCoolTime
    {
        get { return m_dashCoolTime; }
    }

    public float MaxDashCoolTime
    {
        get { return m_dashCoolTimeMax; }
    }

    public int LEVEL
    {
        get { return m_level; }
    }

    public int GET_CURRENT_HP
    {
        get { return m_hp; }
    }

    public int GET_MAX_HP
    {
        get { return m_maxHp; }
    }

    public int HERO_ATK
    {
        get { return m_atk; }
    }

    public int HERO_DEF
    {
        get { return m_def; }
    }

    public float HERO_MOVE_SPEED
    {
        get { return m_speed; }
    }

    public float HERO_CURRENT_ENERGY
    {
        get { return m_energy; }
        set { m_energy = value; }
    }
    
    public float HERO_MAX_ENERGY
    {
        get { return m_maxEnergy; }
    }

    public float HERO_ENERGY_INCREASE
    {
        get { return m_energyIncrease; }
    }

    public bool IsSkill_1
    {
        get { return m_isSkill_1; }
    }

    public float SkillCoolTime_1
    {
        get { return m_skillCoolTime_1; }
    }

    public float MaxSkillCoolTime_1
    {
        get { return m_skillCoolTimeMax_1; }
    }

    public int GetSkillIndex_1
    {
        get { return m_skillIndex_1; }
    }

    public int GET_SKILL_LEVEL_1
    {
        get { return (int)m_skillData_1.Level; }
    }

    public int GET_SKILL_ENERGY_1
    {
        get { return (int)m_skillData_1.Energy; }
    }

    public bool IsSkill_2
    {
        get { return m_isSkill_2; }
    }

    public float SkillCoolTime_2
    {
        get { return m_skillCoolTime_2; }
    }

    public float MaxSkillCoolTime_2
    {
        get { return m_skillCoolTimeMax_2; }
    }

    public int GetSkillIndex_2
    {
        get { return m_skillIndex_2; }
    }

    public int GET_SKILL_LEVEL_2
    {
        get { return (int)m_skillData_2.Level; }
    }

    public int GET_SKILL_ENERGY_2
    {
        get { return (int)m_skillData_2.Energy; }
    }

    public bool IsSkill_3
    {
        get { return m_isSkill_3; }
    }

    public float SkillCoolTime_3
    {
        get { return m_skillCoolTime_3; }
    }

    public float MaxSkillCoolTime_3
    {
        get { return m_skillCoolTimeMax_3; }
    }

    public int GetSkillIndex_3
    {
        get { return m_skillIndex_3; }
    }

    public int GET_SKILL_LEVEL_3
    {
        get { return (int)m_skillData_3.Level; }
    }

    public int GET_SKILL_ENERGY_3
    {
        get { return (int)m_skillData_3.Energy; }
    }

    public NavMeshAgent NavMeshAgent
    {
        get { return m_navMeshAgent; }
    }

    /// <summary>
    /// The animator is searched for on children and the agent on this object; m_animator is then
    /// used by SetAnimation without a null check.
    /// </summary>
    protected virtual void Awake()
    {
        m_animator = GetComponentInChildren<Animator>();
        m_navMeshAgent = GetComponent<NavMeshAgent>();
        m_navMeshAgent.enabled = false;
        m_navMeshAgent.enabled = true;
    }

    /// <summary>
    /// A dead character keeps its timers frozen, so no cooldown finishes after death.
    /// </summary>
    protected virtual void Update()
    {
        if (!m_isAlive)
        {
            return;
        }

        // A timer that crosses zero this frame re-enables its action on the next frame, because
        // the ready check runs before the decrement. Example: a 3.0 s dash at 0.02 s frames
        // reaches 0 or less after about 150 frames and IsDash turns true one frame later.
        if (!m_isAttack && m_atkDelay <= 0)
        {
            m_isAttack = true;
        }
        else if (m_atkDelay > 0)
        {
            m_atkDelay -= Time.deltaTime;
        }

        // Dash and skill timers are reset to exactly 0 when they re-enable, so their properties
        // never report a negative remaining time at the moment they become ready.
        if (!m_isDash && m_dashCoolTime <= 0)
        {
            m_dashCoolTime = 0f;
            m_isDash = true;
        }
        else if (m_dashCoolTime > 0)
        {
            m_dashCoolTime -= Time.deltaTime;
        }

        if (!m_isSkill_1 && m_skillCoolTime_1 <= 0)
        {
            m_skillCoolTime_1 = 0f;
            m_isSkill_1 = true;
        }
        else if (m_skillCoolTime_1 > 0)
        {
            m_skillCoolTime_1 -= Time.deltaTime;
        }

        if (!m_isSkill_2 && m_skillCoolTime_2 <= 0)
        {
            m_skillCoolTime_2 = 0f;
            m_isSkill_2 = true;
        }
        else if (m_skillCoolTime_2 > 0)
        {
            m_skillCoolTime_2 -= Time.deltaTime;
        }

        if (!m_isSkill_3 && m_skillCoolTime_3 <= 0)
        {
            m_skillCoolTime_3 = 0f;
            m_isSkill_3 = true;
        }
        else if (m_skillCoolTime_3 > 0)
        {
            m_skillCoolTime_3 -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Only starts the cooldown; it does not check m_isAttack, so callers must test readiness first
    /// or the timer restarts from full.
    /// </summary>
    protected void Attack()
    {
        if(!m_isAlive)
        {
            return;
        }

        m_isAttack = false;
        m_atkDelay = m_atkDelayMax;
    }

    /// <summary>
    /// Like Attack, this starts the dash cooldown without checking IsDash; the movement itself is
    /// not done here.
    /// </summary>
    protected void Dash()
    {
        if (!m_isAlive)
        {
            return;
        }

        m_isDash = false;
        m_dashCoolTime = m_dashCoolTimeMax;
    }

    /// <summary>
    /// Skill_1 to Skill_3 each restart their own timer from the current maximum, so a cooldown
    /// upgrade applies from the next use.
    /// </summary>
    protected void Skill_1()
    {
        if (!m_isAlive)
        {
            return;
        }

        m_isSkill_1 = false;
        m_skillCoolTime_1 = m_skillCoolTimeMax_1;
    }

    protected void Skill_2()
    {
        if (!m_isAlive)
        {
            return;
        }

        m_isSkill_2 = false;
        m_skillCoolTime_2 = m_skillCoolTimeMax_2;
    }

    protected void Skill_3()
    {
        if (!m_isAlive)
        {
            return;
        }

        m_isSkill_3 = false;
        m_skillCoolTime_3 = m_skillCoolTimeMax_3;
    }

    /// <summary>
    /// Exactly one of the Relax, Run, Stunned and Dash bools stays true in MOVE, STUN and DASH, and
    /// all of them are cleared in IDLE and ALERT. Each bool is read before it is written, so it
    /// only changes when it has to.
    /// </summary>
    protected virtual void SetAnimation(int _atkMotion = 0, bool _loop = true)
    {
        switch (m_state)
        {
            case BATTLE_STATE.ALERT:
                if (m_animator.GetBool("Relax")) m_animator.SetBool("Relax", false);
                if (m_animator.GetBool("Run")) m_animator.SetBool("Run", false);
                if (m_animator.GetBool("Stunned")) m_animator.SetBool("Stunned", false);
                if (m_animator.GetBool("Dash")) m_animator.SetBool("Dash", false);
                break;
            // Only motions 0, 1 and 2 fire a trigger; any other _atkMotion leaves the animator
            // unchanged in this state.
            case BATTLE_STATE.ATTACK_KNIGHT:
                if (_atkMotion == 0) m_animator.SetTrigger("Melee Right Attack 01");
                else if (_atkMotion == 1) m_animator.SetTrigger("Melee Right Attack 02");
                else if (_atkMotion == 2) m_animator.SetTrigger("Melee Right Attack 03");
                break;
            case BATTLE_STATE.ATTACK_ARCHER:
                m_animator.SetTrigger("Longbow Shoot Attack 01");
                break;
            case BATTLE_STATE.ATTACK_WIZARD:
                m_animator.SetTrigger("Melee Right Attack 02");
                break;
            case BATTLE_STATE.DIE:
                m_animator.SetTrigger("Die");
                break;
            case BATTLE_STATE.HIT:
                m_animator.SetTrigger("Take Damage");
                break;
            case BATTLE_STATE.IDLE:
                if (m_animator.GetBool("Relax")) m_animator.SetBool("Relax", false);
                if (m_animator.GetBool("Run")) m_animator.SetBool("Run", false);
                if (m_animator.GetBool("Stunned")) m_animator.SetBool("Stunned", false);
                if (m_animator.GetBool("Dash")) m_animator.SetBool("Dash", false);
                break;
            case BATTLE_STATE.MOVE:
                if (m_animator.GetBool("Stunned")) m_animator.SetBool("Stunned", false);
                if (m_animator.GetBool("Dash")) m_animator.SetBool("Dash", false);
                if (m_animator.GetBool("Relax")) m_animator.SetBool("Relax", false);
                if (!m_animator.GetBool("Run")) m_animator.SetBool("Run", true);
                break;
            case BATTLE_STATE.STUN:
                if (m_animator.GetBool("Dash")) m_animator.SetBool("Dash", false);
                if (m_animator.GetBool("Relax")) m_animator.SetBool("Relax", false);
                if (m_animator.GetBool("Run")) m_animator.SetBool("Run", false);
                if (!m_animator.GetBool("Stunned")) m_animator.SetBool("Stunned", true);
                break;
            case BATTLE_STATE.DASH:
                if (m_animator.GetBool("Relax")) m_animator.SetBool("Relax", false);
                if (m_animator.GetBool("Run")) m_animator.SetBool("Run", false);
                if (m_animator.GetBool("Stunned")) m_animator.SetBool("Stunned", false);
                if (!m_animator.GetBool("Dash")) { m_animator.SetBool("Dash", true); }
                break;
            // The skill motion depends on the job: knights use the third melee attack and every
            // other job uses the first.
            case BATTLE_STATE.SKILL:
                if (m_classType == JOB_TYPE.KNIGHT) m_animator.SetTrigger("Melee Right Attack 03");
                else m_animator.SetTrigger("Melee Right Attack 01");
                break;
            case BATTLE_STATE.CASTING:
                m_animator.SetTrigger("Cast Spell 02");
                break;
        }
    }

    /// <summary>
    /// Each upgrade adds _value to a stat, except that cooldown entries subtract it and skill
    /// entries replace it.
    /// </summary>
    public void SetStatusUpgrade(STATUS_TYPE _statusType, int _value)
    {
        switch (_statusType)
        {
            case STATUS_TYPE.ATK:
                m_atk += _value;
                break;

            case STATUS_TYPE.DEF:
                m_def += _value;
                break;

            // Current and maximum hp rise together, so an upgrade heals by the same amount: 50 of
            // 120 hp with +30 becomes 80 of 150.
            case STATUS_TYPE.HP:
                m_hp += _value;
                m_maxHp += _value;
                if (OnDamageCallback != null)
                    OnDamageCallback();
                break;

            case STATUS_TYPE.MOVE_SPEED:
                m_speed += _value;
                break;

            case STATUS_TYPE.MANA:
                m_energy += _value;
                m_maxEnergy += _value;
                if (OnEnergyCallback != null)
                    OnEnergyCallback();
                break;

            case STATUS_TYPE.MAMA_INCREASE:
                m_energyIncrease += _value;
                break;

            // Nothing limits this; if the maximum drops to 0 or below, the skill re-enables on the
            // next Update after each use.
            case STATUS_TYPE.SKILL_COOL_TIME_1:
                m_skillCoolTimeMax_1 -= _value;
                break;

            case STATUS_TYPE.SKILL_COOL_TIME_2:
                m_skillCoolTimeMax_2 -= _value;
                break;

            case STATUS_TYPE.SKILL_COOL_TIME_3:
                m_skillCoolTimeMax_3 -= _value;
                break;

            // _value is used as an index into the skill table, and the stored SKILL_DATA is
            // replaced by that entry. Its Level and Energy then feed GET_SKILL_LEVEL_1 and
            // GET_SKILL_ENERGY_1.
            case STATUS_TYPE.SKILL_LEVEL_1:
                m_skillIndex_1 = _value;
                m_skillData_1 = DataManager.SkillDB.SKILL_DATA[m_skillIndex_1];
                break;

            case STATUS_TYPE.SKILL_LEVEL_2:
                m_skillIndex_2 = _value;
                m_skillData_2 = DataManager.SkillDB.SKILL_DATA[m_skillIndex_2];
                break;

            case STATUS_TYPE.SKILL_LEVEL_3:
                m_skillIndex_3 = _value;
                m_skillData_3 = DataManager.SkillDB.SKILL_DATA[m_skillIndex_3];
                break;
        }
    }

    /// <summary>
    /// Returns the table index to use after a level-up, which is the next entry while the current
    /// entry's Level is under 5. Example: index 7 at level 3 returns 8, and index 7 at level 5
    /// returns 7, so level 5 is the maximum.
    /// </summary>
    public int GetSkillLevelUpIndex(int _index)
    {
        int t_Value = 0;

        if (DataManager.SkillDB.SKILL_DATA[_index].Level < 5)
        {
            t_Value = _index + 1;
        }
        else
        {
            t_Value = _index;
        }

        return t_Value;
    }

    public virtual void SetDamage(int _atk, Transform _transform = null, float _delay = 0.0f)
    {
        if (!m_isAlive)
        {
            return;
        }

        // Armor lowers damage by m_def / 5 and the result is at least 1. Example: atk 6 against
        // def 2 gives 6 - 0 = 6, and atk 3 against def 20 gives 3 - 4 = -1, which is raised to 1.
        int t_Damage = _atk - m_def / 5;

        if (t_Damage <= 0)
        {
            t_Damage = 1;
        }

        m_hp -= t_Damage;

        if (OnDamageCallback != null)
            OnDamageCallback();

        if (_transform != null)
        {
            if (m_targetTransform != _transform)
            {
                m_targetTransform = _transform;
            }
        }

        // The floor above keeps t_Damage at 1 or more, so a number is always shown, delayed by
        // _delay.
        if (t_Damage != 0)
            MonoSingleton<UIController>.Instance.SetDamage(transform.position, t_Damage, false, false, _delay);

        // A character that is casting is not put into HIT, so a hit does not interrupt the cast,
        // although the damage still applies.
        if (m_state != BATTLE_STATE.CASTING)
        {
            SetState(BATTLE_STATE.HIT);
        }

        // Death is checked after HIT is set, so on a lethal hit DIE is the last state asked for.
        // The skill and poison particles are stopped and hidden before SetState runs.
        if (m_hp <= 0)
        {
            if (m_poisonParticle != null)
            {
                if(m_poisonParticle.isPlaying)
                {
                    m_poisonParticle.Stop();
                    m_poisonParticle.gameObject.SetActive(false);
                }
            }

            if (m_skillParticle != null)
            {
                if(m_skillParticle.isPlaying)
                {
                    m_skillParticle.Stop();
                    m_skillParticle.gameObject.SetActive(false);
                }
            }

            SetState(BATTLE_STATE.DIE);
        }
    }

    /// <summary>
    /// Empty in the base class; subclasses that override it consume the state and m_stateTime. The
    /// _force argument lets those overrides tell a forced change from an ordinary one.
    /// </summary>
    public virtual void SetState(BATTLE_STATE _type, bool _force = false) { }
    public virtual void Refresh(MONSTER_DATA _MonsterData, Vector3 _pos, Vector3 _movePos, bool _isWave, int _grade) { }

    /// <summary>
    /// Speed is reset to base before the old coroutine is stopped, so a slow that is replaced
    /// partway through cannot leave the agent at reduced speed.
    /// </summary>
    public virtual void SetMoveSpeed(float _percent, int _time)
    {
        m_navMeshAgent.speed = m_speed;

        if (m_moveSpeedCoroutine != null)
            StopCoroutine(m_moveSpeedCoroutine);
        m_moveSpeedCoroutine = StartCoroutine(MoveSpeed(_percent, _time));
    }

    /// <summary>
    /// _percent multiplies base speed: 0.5 with _time 3 moves at half speed for about 3 seconds and
    /// then restores m_speed. The time counts in whole seconds.
    /// </summary>
    IEnumerator MoveSpeed(float _percent, int _time)
    {
        if (!m_isAlive)
        {
            yield break;
        }

        m_navMeshAgent.speed = m_speed * _percent;

        for (int i = 0; i < _time; i++)
        {
            yield return new WaitForSeconds(1.0f);
        }

        m_navMeshAgent.speed = m_speed;
    }

    /// <summary>
    /// A new poison replaces the running one instead of stacking; ticks from the stopped coroutine
    /// end at once.
    /// </summary>
    public virtual void SetPoison(int _damage, int _time)
    {
        if (m_poisonCoroutine != null)
            StopCoroutine(m_poisonCoroutine);
        m_poisonCoroutine = StartCoroutine(Poison(_damage, _time));
    }
    IEnumerator Poison(int _damage, int _time)
    {
        if (!m_isAlive)
        {
            yield break;
        }

        // An earlier poison's particle is stopped before the new one is spawned.
        if (m_poisonParticle != null && m_poisonParticle.isPlaying)
        {
            m_poisonParticle.Stop();
            m_poisonParticle.gameObject.SetActive(false);
        }

        // The effect is attached to this transform, 3 units up and turned -90 degrees on x, and
        // kept in m_poisonParticle so later calls can stop it.
        m_poisonParticle = MonoSingleton<ResourceManager>.Instance.SetEffect(EFFECT_TYPE.POISON_ING, transform, new Vector3(0, 3, 0), new Vector3(-90, 0, 0));

        for (int i = 0; i < _time; i++)
        {
            // A character that has died, from this poison or anything else, takes no more ticks.
            if (!m_isAlive || m_hp <= 0)
            {
                break;
            }

            _damage -= m_def / 5;

            // A tick never deals less than 1 damage, however high the armor is.
            if (_damage <= 0)
            {
                _damage = 1;
            }

            m_hp -= _damage;

            // The final true marks the popup as poison damage; no delay is passed.
            if (_damage != 0)
                MonoSingleton<UIController>.Instance.SetDamage(transform.position, _damage, false, true);

            if (OnDamageCallback != null)
                OnDamageCallback();

            // Poison death skips HIT and goes straight to DIE, and unlike SetDamage it also
            // removes this character's point from the minimap.
            if (m_hp <= 0)
            {
                if (m_poisonParticle != null)
                {
                    if (m_poisonParticle.isPlaying)
                    {
                        m_poisonParticle.Stop();
                        m_poisonParticle.gameObject.SetActive(false);
                    }
                }

                if (m_skillParticle != null)
                {
                    if (m_skillParticle.isPlaying)
                    {
                        m_skillParticle.Stop();
                        m_skillParticle.gameObject.SetActive(false);
                    }
                }

                MonoSingleton<MinimapManager>.Instance.DisablePoint(transform);
                SetState(BATTLE_STATE.DIE);
            }

            // The wait also follows a tick that kills, and the loop then ends on the next check.
            yield return new WaitForSeconds(1f);
        }

        // When the poison runs its course or its character dies, its particle is stopped and
        // hidden.
        if (m_poisonParticle != null)
        {
            if (m_poisonParticle.isPlaying)
            {
                m_poisonParticle.Stop();
                m_poisonParticle.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The base class only stores the stun length and asks for STUN; a dead character ignores the
    /// call.
    /// </summary>
    public virtual void OnStun(float _time)
    {
        if (!m_isAlive)
        {
            return;
        }

        m_stateTime = _time;

        SetState(BATTLE_STATE.STUN);
    }

    /// <summary>
    /// Target and stun time are stored before SetState runs, so an overriding PULL state can read
    /// them as soon as it is entered.
    /// </summary>
    public virtual void OnPull(Vector3 _target, float _stunTime)
    {
        if (!m_isAlive)
        {
            return;
        }

        m_pullVector3 = _target;
        m_stateTime = _stunTime;

        SetState(BATTLE_STATE.PULL);
    }

    /// <summary>
    /// Uses the same m_pullVector3 and m_stateTime fields as OnPull; only the state asked for is
    /// different.
    /// </summary>
    public virtual void OnPush(Vector3 _target, float _stunTime)
    {
        if(!m_isAlive)
        {
            return;
        }

        m_pullVector3 = _target;
        m_stateTime = _stunTime;

        SetState(BATTLE_STATE.PUSH);
    }
}
