/*
 * Drives an enemy's battle behaviour as a state machine built from delegates. SetState runs the
 * old state's exit hook, records the new BATTLE_STATE and calls that state's init method, which
 * rebinds the per-frame update, animation-end and trigger handlers; Update then calls the bound
 * update each frame. A search trigger feeds ColliderEnter and ColliderExit to pick up and drop a
 * target. Movement, alert and attack states use a forward box cast to choose between chasing and
 * attacking. One-shot animations end through a timed coroutine that calls the animation-end
 * handler. SetData or Refresh load stats from MONSTER_DATA before the monster starts in MOVE.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MonsterAI : CharacterCtrl
{
    /// <summary>
    /// Handlers of the current state, replaced by each init method; null means that state ignores
    /// the event.
    /// </summary>
    DelegateVoid OnEnterState;
    DelegateVoid OnExitState;
    DelegateVoid OnUpdate;
    DelegateVoid OnAnimationEnd;
    DelegateTransform OnColliderEnter;
    DelegateTransform OnColliderExit;

    /// <summary>
    /// Shared by every forward box cast and read by OnDrawGizmos to show the last hit distance.
    /// </summary>
    RaycastHit m_hitCast = new RaycastHit();

    // 타겟로컬 좌표
    Vector3 m_movePos;

    /// <summary>
    /// Stun effect kept so it can be stopped when the stun ends or a new stun starts.
    /// </summary>
    ParticleSystem m_particle;

    /// <summary>
    /// Built in Start; the box casts ignore the layers it excludes.
    /// </summary>
    int m_layerMask;

#region 상태 초기화

    // 경계 상태
    void OnAlertInit()
    {
        // Alert holds position in front of a target and attacks whenever the attack is ready; its
        // animation loops, so it has no animation-end handler.
        OnExitState = OnAlertExit;
        OnUpdate = OnAlertUpdate;
        OnAnimationEnd = null;
        OnColliderEnter = OnAlertColliderEnter;
        OnColliderExit = OnAlertColliderExit;
        SetAnimation();
    }
    // 경계 종료
    void OnAlertExit()
    {

    }
    // 경계 업데이트
    void OnAlertUpdate()
    {
        if (!m_isAlive)
        {
            SetState(BATTLE_STATE.DIE);
            return;
        }

        if (m_targetTransform == null)
        {
            SetState(BATTLE_STATE.IDLE);
            return;
        }

        // The box has half extents equal to the monster's world scale and sweeps forward up to
        // m_atkDistance; a hit means something on a non-excluded layer is within reach ahead.
        if (Physics.BoxCast(transform.position, transform.lossyScale, transform.forward, out m_hitCast, Quaternion.identity, m_atkDistance, m_layerMask))
        {
            // Setting the destination to the current position stops the agent in place.
            m_navMeshAgent.SetDestination(transform.position);
            transform.LookAt(m_targetTransform.position);
            if (m_isAttack)
                OnAttack();
        }
        else
        {
            SetState(BATTLE_STATE.MOVE);
        }
    }
    // 경계 트리거 진입
    void OnAlertColliderEnter(Transform _transform)
    {

    }
    // 경게 트리거 탈출
    void OnAlertColliderExit(Transform _transform)
    {
        // Only losing the current target clears it; other objects leaving the trigger are ignored.
        if (m_targetTransform != _transform)
        {
            return;
        }

        m_targetTransform = null;
    }

    // 공격 초기화
    void OnAttackInit()
    {
        // Melee attack starts no animation here; OnAttackUpdate plays the one-shot attack
        // animation when it strikes. The trigger handlers are cleared, so the target cannot change
        // mid-swing.
        OnExitState = OnAttackExit;
        OnUpdate = OnAttackUpdate;
        OnAnimationEnd = OnAttackAnimationEnd;
        OnColliderEnter = null;
        OnColliderExit = null;
    }
    // 공격 종료
    void OnAttackExit()
    {

    }
    // 공격 업데이트
    void OnAttackUpdate()
    {
        if (m_targetTransform == null)
        {
            SetState(BATTLE_STATE.IDLE);
            return;
        }

        if (Physics.BoxCast(transform.position, transform.lossyScale, transform.forward, out m_hitCast, Quaternion.identity, m_atkDistance, m_layerMask))
        {
            if (m_isAttack)
            {
                m_navMeshAgent.SetDestination(transform.position);
                SetAnimation(0, false);
                Attack();
                // Damage goes straight to the hero found by transform in HERO_LIST; a target not
                // in that list, or a dead hero, takes no damage here.
                if (MonoSingleton<BattleManager>.Instance.HERO_LIST.ContainsKey(m_targetTransform))
                {
                    if (!MonoSingleton<BattleManager>.Instance.HERO_LIST[m_targetTransform].IsAlive)
                        return;
                    MonoSingleton<BattleManager>.Instance.HERO_LIST[m_targetTransform].SetDamage(m_atk);
                }
            }
        }
        else
        {
            SetState(BATTLE_STATE.MOVE);
        }
    }
    // 공격 애님 끝났을 때
    void OnAttackAnimationEnd()
    {
        // After the one-shot attack animation, ALERT decides whether to strike again or chase.
        SetState(BATTLE_STATE.ALERT);
    }

    // 공격(원거리) 초기화
    void OnAttackArrowInit()
    {
        // Ranged attack mirrors the melee state, but an arrow bullet delivers the hit instead of
        // direct damage.
        OnExitState = OnAttackArrowExit;
        OnUpdate = OnAttackArrowUpdate;
        OnAnimationEnd = OnAttackArrowAnimationEnd;
    }
    // 공격(원거리) 종료
    void OnAttackArrowExit()
    {

    }
    // 공격(원거리) 업데이트
    void OnAttackArrowUpdate()
    {
        if (m_targetTransform == null)
        {
            SetState(BATTLE_STATE.IDLE);
            return;
        }

        if (Physics.BoxCast(transform.position, transform.lossyScale, transform.forward, out m_hitCast, Quaternion.identity, m_atkDistance, m_layerMask))
        {
            if (m_isAttack)
            {
                SetAnimation(0, false);
                Attack();
                // The arrow starts at the monster's position on its current yaw and carries m_atk;
                // the bullet handles the damage.
                MonoSingleton<ResourceManager>.Instance.SetBullet(BULLET_TYPE.ARROW, m_characterType, transform.position, transform.eulerAngles.y, m_atk, transform, false);
            }
        }
        else
        {
            SetState(BATTLE_STATE.MOVE);
        }
    }
    // 공격(원거리) 애님 끝났을 때
    void OnAttackArrowAnimationEnd()
    {
        SetState(BATTLE_STATE.ALERT);
    }

    // 스킬시전 초기화
    void OnCastingInit()
    {
        // Casting clears every handler except update, so the monster only turns toward its target
        // while SkillCasting fills the bar.
        OnExitState = null;
        OnUpdate = OnCastingUpdate;
        OnAnimationEnd = null;
        OnColliderEnter = null;
        OnColliderExit = null;
        SetAnimation(0);
        // m_skillIndex_1 selects the skill being cast: 0 takes the first skill's cast time, any
        // other value the second; OnAttack sets it to 0 or 1.
        if (m_skillIndex_1 == 0)
        {
            m_skillCastingMax = m_skillCastingMax_1;
        }
        else
        {
            m_skillCastingMax = m_skillCastingMax_2;
        }

        StartCoroutine("SkillCasting");
    }
    /// <summary>
    /// Cast duration in seconds for the current skill, copied in OnCastingInit before SkillCasting
    /// reads it.
    /// </summary>
    float m_skillCastingMax;
    IEnumerator SkillCasting()
    {
        // A skill effect still playing from an earlier cast is stopped before the field is
        // overwritten with the new casting effect.
        if (m_skillParticle != null && m_skillParticle.isPlaying)
        {
            m_skillParticle.Stop();
        }

        m_skillParticle = MonoSingleton<ResourceManager>.Instance.SetEffect(EFFECT_TYPE.SKILL_CASTING, transform, Vector3.zero, new Vector3(-90.0f, 0.0f, 0.0f), 0.0f);
        CastingUI _casting = MonoSingleton<UIController>.Instance.SetCasting(transform);
        MonoSingleton<UIController>.Instance.SetChat(transform, "지옥을 보여주지!");

        float _value = 0.0f;

        // Fills the casting bar each frame until the cast time is reached, then hides it and moves
        // on to SKILL. With a 2 second cast at 60 fps this takes about 120 frames. A monster that
        // leaves CASTING first (death, stun, pull) drops the cast: the bar is hidden and no skill
        // fires.
        while (true)
        {
            _casting.Casting(_value, m_skillCastingMax);
            _value += Time.deltaTime;
            if (_value >= m_skillCastingMax || m_state != BATTLE_STATE.CASTING)
            {
                _casting.gameObject.SetActive(false);
                break;
            }
            else
            {
                yield return new WaitForEndOfFrame();
            }
        }

        // Reached on both completion and interruption; only a cast that is still CASTING moves on
        // to SKILL.
        m_skillParticle.Stop();
        if (m_state == BATTLE_STATE.CASTING)
            SetState(BATTLE_STATE.SKILL);
    }
    // 스킬시전 업데이트
    void OnCastingUpdate()
    {
        // Death during the cast moves to DIE, which also ends SkillCasting's loop on its next
        // frame.
        if (!m_isAlive)
        {
            SetState(BATTLE_STATE.DIE);
            return;
        }

        transform.LookAt(m_targetTransform.position);
    }

    // 스타트 초기화
    void Start()
    {
        // Every layer except the six named ones stays set, so box casts skip search triggers,
        // other enemies, dead zones, skills, item chests and default objects.
        m_layerMask = ~((1 << LayerMask.NameToLayer("SearchCollider")) |
            (1 << LayerMask.NameToLayer("Enemy")) |
            (1 << LayerMask.NameToLayer("DeadZone")) |
            (1 << LayerMask.NameToLayer("Skill")) |
            (1 << LayerMask.NameToLayer("ItemChest")) |
            (1 << LayerMask.NameToLayer("Default")));


    }


#endregion

#region 데미지 계산

    // 데미지 계산
    public override void SetDamage(int _atk, Transform _transform = null, float _delay = 0.0f)
    {
        // The hero controller gains energy equal to a tenth of each hit taken by a monster; a
        // 50-point hit adds 5.
        base.SetDamage(_atk, _transform, _delay);
        MonoSingleton<BattleManager>.Instance.HERO_CTRL.HERO_CURRENT_ENERGY += _atk * 0.1f;


        // 체력이 0이하면 아이템 드롭
        if (m_hp <= 0)
        {
            // 골드드롭
            MonoSingleton<BattleManager>.Instance.SetDropGold(m_dropGold);
            //경험치 드롭
            MonoSingleton<BattleManager>.Instance.SetAddExp(m_dropExp);

            // 아이템 드롭
            List<int> _list = MonoSingleton<BattleManager>.Instance.GetDropItem(m_dropIndex);

            if (_list.Count != 0)
            {
                for (int i = 0, length = _list.Count; i < length; i++)
                {
                    // Each dropped item plays a drop effect at the monster's position, passing the
                    // item's grade from the item data.
                    MonoSingleton<ResourceManager>.Instance.DropItemEffect(transform.position, (int)DataManager.ItemDB.ITEM_DATA[_list[i]].Grade);
                    // Each item's pickup popup is staggered by one second: the third item shows
                    // after 2 seconds.
                    // Run by the battle manager, so the popups outlive this monster's deactivation
                    // after its die animation.
                    MonoSingleton<BattleManager>.Instance.StartCoroutine(ShowItem(_list[i], 1.0f * i));
                }
            }
        }

    }

    IEnumerator ShowItem(int _index, float _time)
    {
        // Waits out the stagger delay, then shows one of the given item.
        yield return new WaitForSeconds(_time);
        MonoSingleton<BattleManager>.Instance.ShowGetItem(_index, 1);
    }

#endregion

#region 데이터 설정

    /// <summary>
    /// 몬스터 레벨별 업그레이드 등급
    /// </summary>
    /// <param name="_grade"></param>
    void Upgrade(int _grade)
    {
        // Multiplies the base stats by the grade and refills hp: grade 3 turns 100 hp and 20 atk
        // into 300 and 60, and grade 1 changes nothing. Callers reload the base values first, so
        // grades do not compound.
        m_atk *= _grade;
        m_def *= _grade;
        m_maxHp *= _grade;
        m_hp = m_maxHp;
    }

    /// <summary>
    /// First-time setup: copies stats and drop data from MONSTER_DATA, applies the grade, tunes the
    /// nav agent and attaches the model prefab as a child at scale 6. A boss also gets its two
    /// skills and a BossMonsterController for summons. Ends by entering MOVE.
    /// </summary>
    public void SetData(MONSTER_DATA _MonsterData, Vector3 _movePos, bool _isWave, int _grade)
    {
        m_movePos = _movePos;
        m_characterType = CHARACTER_TYPE.ENEMY;
        m_atk = (int)_MonsterData.Atk;
        m_atkDelayMax = (float)_MonsterData.AtkDelay;
        m_atkDistance = (float)_MonsterData.AtkDistance;
        m_def = (int)_MonsterData.Def;
        m_maxHp = (int)_MonsterData.Hp;
        m_hp = m_maxHp;
        m_energy = m_maxEnergy;
        m_classType = _MonsterData.ClassType;
        m_monsterIndex = (int)_MonsterData.Index;
        m_isWave = _isWave;

        m_dropIndex = (int)_MonsterData.DropIndex;
        m_dropGold = (int)_MonsterData.DropGold;
        m_dropExp = (int)_MonsterData.Exp;


        m_isBoss = _MonsterData.isBoss;

        Upgrade(_grade);

        // Stopping distance equals the attack reach used by the box casts.
        m_navMeshAgent.stoppingDistance = (float)_MonsterData.AtkDistance;
        m_navMeshAgent.speed = (float)_MonsterData.MoveSpeed;

        GameObject _obj = Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_MONSTER + (string)_MonsterData.PrefabName);
        _obj = Instantiate(_obj);
        _obj.transform.parent = transform;
        _obj.transform.localPosition = Vector3.zero;
        _obj.transform.eulerAngles = Vector3.zero;
        _obj.transform.localScale = new Vector3(6.0f, 6.0f, 6.0f);

        if (m_isBoss)
        {
            // Boss data is the BOSS_MONSTER_DATA entry with the same Index; SkillIndex,
            // SkillCoolTime and SkillCasting are each read at positions 0 and 1.
            BOSS_MONSTER_DATA _bossData = DataManager.MonsterDB.BOSS_MONSTER_DATA.Find(delegate (BOSS_MONSTER_DATA I) { return I.Index == _MonsterData.Index; });
            m_skillData_1 = DataManager.SkillDB.SKILL_DATA[_bossData.SkillIndex[0]];
            m_skillData_2 = DataManager.SkillDB.SKILL_DATA[_bossData.SkillIndex[1]];
            m_skillCoolTimeMax_1 = (float)_bossData.SkillCoolTime[0];
            m_skillCoolTimeMax_2 = (float)_bossData.SkillCoolTime[1];
            m_skillCastingMax_1 = (float)_bossData.SkillCasting[0];
            m_skillCastingMax_2 = (float)_bossData.SkillCasting[1];
            BossMonsterController _controller = gameObject.AddComponent<BossMonsterController>();
            _controller.SetSummonData((float)_bossData.SummonCoolTime, (int)_bossData.SummonIndex, (int)_bossData.SummonCount);
        }

        Awake();


        SetState(BATTLE_STATE.MOVE);
    }

    /// <summary>
    /// Pool reuse: resets the alive and dead-zone flags and reloads the base stats before Upgrade,
    /// so a grade from an earlier spawn does not stack.
    /// </summary>
    public override void Refresh(MONSTER_DATA _MonsterData, Vector3 _pos, Vector3 _movePos, bool _isWave, int _grade)
    {
        // The agent is off while the monster is moved to _pos, then back on with its destination
        // set to that same spot.
        m_navMeshAgent.enabled = false;
        base.Refresh(_MonsterData, _pos, _movePos, _isWave, _grade);
        m_isAlive = true;
        m_deadZone = false;
        m_movePos = _movePos;
        m_atk = (int)_MonsterData.Atk;
        m_atkDelayMax = (float)_MonsterData.AtkDelay;
        m_atkDistance = (float)_MonsterData.AtkDistance;
        m_def = (int)_MonsterData.Def;
        m_maxHp = (int)_MonsterData.Hp;
        m_hp = m_maxHp;
        m_energy = m_maxEnergy;
        m_isWave = _isWave;
        Upgrade(_grade);
        transform.position = _pos;
        m_navMeshAgent.enabled = true;
        m_navMeshAgent.SetDestination(_pos);
        SetState(BATTLE_STATE.MOVE);
    }
#endregion

#region 상태이상 관리
    public override void OnStun(float _time)
    {
        base.OnStun(_time);
    }
    #endregion

#region 상태 설정
    /// <summary>
    /// 상태 설정
    /// </summary>
    /// <param name="_type"></param>
    /// <param name="_force"></param>
    public override void SetState(BATTLE_STATE _type, bool _force = false)
    {
        // After the base call, unless _force is set, a monster whose state is STUN or PULL ignores
        // the request; the stun and pull updates pass true to leave those states.
        base.SetState(_type, _force);

        if (!_force)
        {
            if (m_state == BATTLE_STATE.STUN || m_state == BATTLE_STATE.PULL)
            {
                return;
            }
        }

        // The old state's exit hook runs before m_state changes, so it still sees the previous
        // state.
        if (OnExitState != null)
        {
            OnExitState();
        }

        m_state = _type;
        switch (_type)
        {
            case BATTLE_STATE.ALERT:
                OnEnterState = OnAlertInit;
                break;
            case BATTLE_STATE.ATTACK_KNIGHT:
                OnEnterState = OnAttackInit;
                break;
            case BATTLE_STATE.ATTACK_ARCHER:
                OnEnterState = OnAttackArrowInit;
                break;
            case BATTLE_STATE.SKILL:
                OnEnterState = OnSkillInit;
                break;
            case BATTLE_STATE.CASTING:
                OnEnterState = OnCastingInit;
                break;
            case BATTLE_STATE.MOVE:
                OnEnterState = OnMoveInit;
                break;
            case BATTLE_STATE.IDLE:
                OnEnterState = OnIdleInit;
                break;
            case BATTLE_STATE.HIT:
                OnEnterState = OnHitInit;
                break;
            case BATTLE_STATE.STUN:
                OnEnterState = OnStunInit;
                break;
            case BATTLE_STATE.DIE:
                OnEnterState = OnDieInit;
                break;
            case BATTLE_STATE.PULL:
                OnEnterState = OnPullInit;
                break;
            case BATTLE_STATE.PUSH:
                OnEnterState = OnPushInit;
                break;
        }

        OnEnterState();
    }

    public void ColliderEnter(Transform _transform)
    {
        // Dead monsters ignore new contacts, but exits are still passed on so a target can be
        // dropped.
        if (OnColliderEnter == null || !m_isAlive)
            return;

        OnColliderEnter(_transform);
    }

    public void ColliderExit(Transform _transform)
    {
        if (OnColliderExit == null)
            return;

        OnColliderExit(_transform);
    }

    protected override void Update()
    {
        base.Update();
        if (OnUpdate == null)
            return;

        OnUpdate();
    }

    protected override void SetAnimation(int _atkMotion = 0, bool _loop = true)
    {
        base.SetAnimation(_atkMotion, _loop);

        // One-shot animations schedule SetAnimationLoop to fire the state's animation-end handler;
        // looping ones never end on their own.
        if (!_loop)
        {
            StartCoroutine(SetAnimationLoop());
        }
    }

    IEnumerator SetAnimationLoop()
    {
        // The state is captured before the wait, and the wait length comes from ANIMATION_TIME for
        // that state. If the state changes in the meantime, the end handler is skipped, so an old
        // animation cannot move the monster on.
        BATTLE_STATE _prevState = m_state;
        yield return new WaitForSeconds(MonoSingleton<BattleManager>.Instance.ANIMATION_TIME[m_state]);

        if (OnAnimationEnd == null)
            yield break;

        if (_prevState != m_state)
            yield break;

        OnAnimationEnd();

    }
#endregion

    void OnAttack()
    {
        if (!m_isAlive)
            return;

        // Regular monsters attack by class; only KNIGHT and ARCHER have attack states, so other
        // classes leave the state unchanged.
        if (!m_isBoss)
        {
            if (m_classType == JOB_TYPE.KNIGHT)
            {
                SetState(BATTLE_STATE.ATTACK_KNIGHT);
            }
            else if (m_classType == JOB_TYPE.ARCHER)
            {
                SetState(BATTLE_STATE.ATTACK_ARCHER);
            }
        }
        else
        {
            // Integer Range excludes the max, so a boss picks skill 0 or 1 evenly. If the chosen
            // skill's flag is off it falls back to a normal attack, so a boss with one skill ready
            // casts it about half the time.
            int _randomSkillIndex = UnityEngine.Random.Range(0, 2);

            if (_randomSkillIndex == 0 && m_isSkill_1)
            {
                m_skillIndex_1 = 0;
                SetState(BATTLE_STATE.CASTING);
            }
            else if (_randomSkillIndex == 1 && m_isSkill_2)
            {
                m_skillIndex_1 = 1;
                SetState(BATTLE_STATE.CASTING);
            }
            else
            {
                if (m_classType == JOB_TYPE.KNIGHT)
                {
                    SetState(BATTLE_STATE.ATTACK_KNIGHT);
                }
                else if (m_classType == JOB_TYPE.ARCHER)
                {
                    SetState(BATTLE_STATE.ATTACK_ARCHER);
                }
            }
        }


    }

    private void OnDisable()
    {
        // Stops pending animation, casting, skill and poison coroutines when a pooled monster is
        // disabled.
        StopAllCoroutines();
    }

    private void OnDrawGizmos()
    {
        // Draws the attack reach and the box from the most recent cast, in the scene view only.
        Gizmos.DrawRay(transform.position, transform.forward * m_atkDistance);

        Gizmos.DrawRay(transform.position, transform.forward * m_hitCast.distance);
        Gizmos.DrawWireCube(transform.position + transform.forward * m_hitCast.distance, transform.lossyScale);
    }

#region 몬스터 이동

    // 몬스터 죽음
    void OnDieInit()
    {
        // Dying drops every handler except animation end, removes the minimap marker and halts the
        // agent; the end of the die animation finishes the cleanup.
        OnExitState = null;
        OnUpdate = null;
        OnAnimationEnd = OnDieAnimationEnd;
        OnColliderEnter = null;
        OnColliderExit = null;
        MonoSingleton<MinimapManager>.Instance.DisablePoint(transform);
        m_isAlive = false;
        m_navMeshAgent.SetDestination(transform.position);

        SetAnimation(0, false);
    }

    void OnDieAnimationEnd()
    {
        // The 5 bonus exp is granted only when the death was not from a dead zone.
        if (!m_deadZone)
        {
            MonoSingleton<BattleManager>.Instance.HERO_CTRL.AddExp(5);
        }
     
        // Deactivation runs OnDisable before the callback, which stops this monster's coroutines.
        gameObject.SetActive(false);
        if (OnDieCallback != null)
            OnDieCallback();
    }

    // 몬스터 맞았을 때
    void OnHitInit()
    {
        // A hit plays a one-shot reaction, then returns to ALERT; dying during it switches to DIE.
        OnExitState = null;
        OnUpdate = OnHitUpdate;
        OnAnimationEnd = OnHitAnimationEnd;
        OnColliderEnter = null;
        OnColliderExit = null;
        SetAnimation(0, false);
    }
    // 몬스터 맞는 업데이트
    void OnHitUpdate()
    {
        if (!m_isAlive)
        {
            SetState(BATTLE_STATE.DIE);
            return;
        }
    }
    // 몬스터가 맞는 애님에니메이션 끝났을 때
    void OnHitAnimationEnd()
    {
        SetState(BATTLE_STATE.ALERT);
    }

    // 몬스터 대기상태 초기화
    void OnIdleInit()
    {
        // Idle waits in place until the search trigger supplies a target, which switches to MOVE.
        OnExitState = OnIdleExit;
        OnUpdate = OnIdleUpdate;
        OnAnimationEnd = null;
        OnColliderEnter = OnIdleColliderEnter;
        OnColliderExit = OnIdleColliderExit;

        m_navMeshAgent.SetDestination(transform.position);
        SetAnimation();
    }

    // 몬스터 대기상태 종료
    void OnIdleExit()
    {

    }

    // 몬스터 대기상태 업데이트
    void OnIdleUpdate()
    {
        
    }

    // 몬스터 대기일때 트리거 충돌
    void OnIdleColliderEnter(Transform _transform)
    {
        // 근처에 타겟이 없는경우에는 필요없음
        if (m_targetTransform != null)
            return;
        // 타겟을 갖는다.
        m_targetTransform = _transform;
        // 이동한다.
        SetState(BATTLE_STATE.MOVE);
    }

    // 몬스터 대기일때 트리거 충돌 끝
    void OnIdleColliderExit(Transform _transform)
    {
        // 근처에 타겟이 없는경우에는 타겟과 일치하지 않기때문에 필요없음
        if (m_targetTransform != _transform) return;
        // 타겟을 제거한다.
        m_targetTransform = null;
    }

    // 몬스터 이동 초기화
    void OnMoveInit()
    {
        // Move picks a target on contact like idle does, but without changing state; OnMoveUpdate
        // reacts to the new target on the next frame.
        OnExitState = OnMoveExit;
        OnUpdate = OnMoveUpdate;
        OnAnimationEnd = null;
        OnColliderEnter = OnMoveColliderEnter;
        OnColliderExit = OnMoveColliderExit;

        SetAnimation();
    }

    // 몬스터 이동 종료
    void OnMoveExit()
    {
    }

    // 몬스터 이동 업데이트
    void OnMoveUpdate()
    {
        if (m_targetTransform == null)
        {
            // With no target the monster walks to m_movePos; a zero m_movePos means no waypoint,
            // so it idles.
            if (m_movePos != Vector3.zero)
            {
                m_navMeshAgent.SetDestination(m_movePos);
                transform.LookAt(m_movePos);
            }
            else
            {
                SetState(BATTLE_STATE.IDLE);
            }
        }
        else
        {
            if (Physics.BoxCast(transform.position, transform.lossyScale, transform.forward, out m_hitCast, Quaternion.identity, m_atkDistance, m_layerMask))
            {
                // Target in reach: attack if ready, otherwise wait in ALERT.
                if (m_isAttack)
                {
                    m_navMeshAgent.SetDestination(transform.position);
                    OnAttack();
                }
                else
                {
                    m_navMeshAgent.SetDestination(transform.position);
                    SetState(BATTLE_STATE.ALERT);
                }
            }
            else
            {
                float _distance = Vector3.Distance(transform.position, m_targetTransform.position);
                // Closer than 2.6 units but missed by the box cast, the monster backs off at
                // m_speed while facing the target. At 2 units, for example, it steps back until
                // the distance passes 2.6 or the box cast hits.
                if (_distance < 2.6f)
                {
                    transform.Translate(transform.forward * -1.0f * m_speed * Time.deltaTime, Space.World);
                    transform.LookAt(m_targetTransform.position);
                }
                else
                {
                    m_navMeshAgent.SetDestination(m_targetTransform.position);
                    transform.LookAt(m_targetTransform.position);
                }
            }
        }
    }

    // 몬스터 이동 진입
    void OnMoveColliderEnter(Transform _transform)
    {
        // 근처에 타겟이 없는경우에는 필요없음
        if (m_targetTransform != null)
            return;
        // 타겟을 갖는다.
        m_targetTransform = _transform;
    }

    // 몬스터 이동 탈출
    void OnMoveColliderExit(Transform _transform)
    {
        // 근처에 타겟이 없는경우에는 타겟과 일치하지 않기때문에 필요없음
        if (m_targetTransform != _transform) return;
        // 타겟을 제거한다.
        m_targetTransform = null;
    }


    // 끌려올때 초기화
    void OnPullInit()
    {
        OnExitState = null;
        OnUpdate = OnPullUpdate;
        OnAnimationEnd = null;
        OnColliderEnter = null;
        OnColliderExit = null;

        // 게이지 초기화
        SetAnimation();
        m_pullGauge = 0.2f;
    }

    // 끌려올때 업데이트
    void OnPullUpdate()
    {
        // Moves toward the point m_pullVector3 at 10 units a second for up to 0.1 seconds (gauge
        // 0.2 drained at 2 per second), then forces stun.
        Vector3 _normalizeVector3 = Vector3.Normalize(m_pullVector3 - transform.position);
        m_navMeshAgent.Move(_normalizeVector3 * 10.0f * Time.deltaTime);
        m_pullGauge -= 2.0f * Time.deltaTime;

        float _distance = Vector3.Distance(m_pullVector3, this.transform.position);

        // Forced because SetState otherwise ignores requests while in PULL.
        if (m_pullGauge <= 0.0f || _distance < 2.0f)
        {
            SetState(BATTLE_STATE.STUN, true);
        }
    }

    void OnPushInit()
    {
        OnExitState = null;
        OnUpdate = OnPushUpdate;
        OnAnimationEnd = null;
        OnColliderEnter = null;
        OnColliderExit = null;

        // 게이지 초기화
        SetAnimation();
        m_pullGauge = 0.2f;
    }

    void OnPushUpdate()
    {
        Vector3 _normalizeVector3 = Vector3.Normalize(m_pullVector3 - transform.position);
        // Same timing as pull but away from the point at 50 units a second, about 5 units in
        // total.
        m_navMeshAgent.Move(-_normalizeVector3 * 50.0f * Time.deltaTime);
        m_pullGauge -= 2.0f * Time.deltaTime;

        float _distance = Vector3.Distance(m_pullVector3, this.transform.position);

        if (m_pullGauge <= 0.0f || _distance < 2.0f)
        {
            SetState(BATTLE_STATE.STUN, true);
        }
    }


    // 스킬초기화
    void OnSkillInit()
    {
        // Skill has no update handler. The chosen coroutine fires the skill while the one-shot
        // animation plays, and the animation's end returns to ALERT. Volleys still pending keep
        // firing after the state has moved on.
        OnExitState = null;
        OnUpdate = null;
        OnAnimationEnd = OnSkillAnimationEnd;
        OnColliderEnter = null;
        OnColliderExit = null;
        if (m_skillIndex_1 == 0)
        {
            StartCoroutine("Skill1");
        }
        else
        {
            StartCoroutine("Skill2");
        }

        SetAnimation(0, false);
    }

    // 스킬종료
    void OnSkillAnimationEnd()
    {
        SetState(BATTLE_STATE.ALERT);
    }

    IEnumerator Skill1()
    {
        Skill_1();
        Attack();

        // BUFF skills end here with no effect, and TARGET skills spawn one instance 2 units ahead.
        // Every other class falls through to the volley loop.
        switch (m_skillData_1.SkillClass)
        {
            case SKILL_CLASS.BUFF:
                switch (m_skillData_1.EffectType)
                {
                    case SKILL_EFFECT_TYPE.HEAL:
                        break;
                    default:
                        break;
                }
                yield break;

            case SKILL_CLASS.TARGET:
                MonoSingleton<ResourceManager>.Instance.SetSkill((int)m_skillData_1.SkillIndex, CHARACTER_TYPE.ENEMY, this.transform.position + (this.transform.forward * 2.0f), this.transform.eulerAngles.y, m_atk, this.transform, m_skillData_1);
                yield break;
        }

        // Fires ContinuousCount volleys 0.2 seconds apart, each fanning MissileCount missiles 15
        // degrees apart around the facing. Three missiles fly at -15, 0 and 15 degrees; four at
        // -22.5, -7.5, 7.5 and 22.5.
        for (int count = 0; count < m_skillData_1.ContinuousCount; count++)
        {
            for (int missile = 0; missile < m_skillData_1.MissileCount; missile++)
            {
                float angle = 15.0f;
                float _value = -((m_skillData_1.MissileCount - 1) * angle * 0.5f) + (angle * missile);

                MonoSingleton<ResourceManager>.Instance.SetSkill((int)m_skillData_1.SkillIndex, CHARACTER_TYPE.ENEMY, this.transform.position + (this.transform.forward * 2.0f), this.transform.eulerAngles.y + _value, m_atk, this.transform, m_skillData_1);
            }

            yield return new WaitForSeconds(0.2f);
        }

    }

    IEnumerator Skill2()
    {
        // Same flow as Skill1, for the second skill.
        Skill_2();
        Attack();

        switch (m_skillData_2.SkillClass)
        {
            case SKILL_CLASS.BUFF:
                switch (m_skillData_1.EffectType)
                {
                    case SKILL_EFFECT_TYPE.HEAL:
                        break;
                    default:
                        break;
                }
                yield break;

            case SKILL_CLASS.TARGET:
                MonoSingleton<ResourceManager>.Instance.SetSkill((int)m_skillData_2.SkillIndex, CHARACTER_TYPE.ENEMY, this.transform.position + (this.transform.forward * 2.0f), this.transform.eulerAngles.y, m_atk, this.transform, m_skillData_2);
                yield break;

        }

        for (int count = 0; count < m_skillData_2.ContinuousCount; count++)
        {
            for (int missile = 0; missile < m_skillData_2.MissileCount; missile++)
            {
                float angle = 15.0f;
                float _value = -((m_skillData_2.MissileCount - 1) * angle * 0.5f) + (angle * missile);

                MonoSingleton<ResourceManager>.Instance.SetSkill((int)m_skillData_2.SkillIndex, CHARACTER_TYPE.ENEMY, this.transform.position + (this.transform.forward * 2.0f), this.transform.eulerAngles.y + _value, m_atk, this.transform, m_skillData_2);
            }

            yield return new WaitForSeconds(0.2f);
        }
    }

    // 스턴 초기화
    void OnStunInit()
    {
        // Stun replaces any stun effect still playing and halts the agent; OnStunUpdate counts
        // m_stateTime down.
        OnExitState = OnStunExit;
        OnUpdate = OnStunUpdate;
        OnAnimationEnd = null;
        OnColliderEnter = null;
        OnColliderExit = null;
        SetAnimation();

        if(m_particle != null && m_particle.isPlaying)
        {
            m_particle.Stop();
        }

        m_particle = MonoSingleton<ResourceManager>.Instance.SetEffect(EFFECT_TYPE.STUN, transform, Vector3.zero, Vector3.zero, 0.0f);

        m_navMeshAgent.SetDestination(transform.position);
    }

    // 스턴 종료
    void OnStunExit()
    {

    }

    // 스턴 업데이트
    void OnStunUpdate()
    {
        // An m_stateTime at or below zero ends the stun on the next update. The monster leaves
        // through a forced ALERT, since unforced requests are ignored while stunned.
        if (m_stateTime <= 0.0f)
        {
            m_stateTime = 0.0f;
            m_particle.Stop();
            SetState(BATTLE_STATE.ALERT, true);
        }
        else
        {
            m_stateTime -= Time.deltaTime;
        }
    }

#endregion
}
