/*
 * Drives one pooled skill instance that ResourceManager.SetSkill creates or reuses. Init stores
 * the skill data, caster side and attack, places the object and picks a per-frame routine by skill
 * class, which Update then calls. Missiles fly forward until they pass their range, TARGET skills
 * live for a set time, and IMMEDIATE skills end when their particles stop. OnTriggerStay damages
 * opponents of the caster found in the battle manager's lists, applies the skill's side effect and
 * counts hits. The object deactivates itself when its hits or its life run out, which returns it
 * to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillCtrl : MonoBehaviour
{
    private SKILL_DATA          m_skillData;
    private CHARACTER_TYPE      m_characterType;
    /// <summary>
    /// The starting point that a missile's range is measured from.
    /// </summary>
    private Vector3             m_distancePos;
    private int                 m_atk;
    private int                 m_hitCount;
    /// <summary>
    /// Remaining lifetime in seconds, used only by TARGET skills.
    /// </summary>
    private float               m_skillTime;
    private Transform           m_transform;
    /// <summary>
    /// Chosen in Init by skill class; Update calls it when it is set.
    /// </summary>
    private DelegateVoid        m_UpdateCallback;
    private ParticleSystem      m_particleSystem;

    /// <summary>
    /// For non-missile skills, m_hitTime[i] is the cooldown left before m_hitTarget[i] can be hit
    /// again. Missiles add targets without times, which is harmless because only TargetUpdate reads
    /// the times.
    /// </summary>
    List<Transform>             m_hitTarget = new List<Transform>();
    List<float>                 m_hitTime   = new List<float>();

    public void Init(CHARACTER_TYPE _characterType,Vector3 _pos, float _angle, int _atk, Transform _transform, SKILL_DATA _skillData)
    {
        m_skillData     = _skillData;
        m_transform     = _transform;

        // Hits left before the skill ends; a HitCount of 3 deactivates the skill on its third hit.
        m_hitCount      = (int)m_skillData.HitCount;
        // Only the yaw is replaced; pitch and roll keep their current values.
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, _angle, transform.eulerAngles.z);
        // The height comes from the skill data's OffsetY, not from _pos.y.
        transform.position    = new Vector3(_pos.x, (float)m_skillData.OffsetY, _pos.z);

        // Reset on each Init because Start runs only once per object, and a reused skill must
        // measure its range from its new start.
        m_distancePos         = transform.position;
        m_characterType       = _characterType;
        m_atk                 = _atk;
        // Clearing both lists keeps targets from a previous use from blocking hits.
        m_hitTarget.Clear();
        m_hitTime.Clear();

        switch(m_skillData.SkillClass)
        {
            case SKILL_CLASS.MISSILE:
            case SKILL_CLASS.TARGET_MISSILE:
                m_UpdateCallback = MissileUpdate;
                break;
            case SKILL_CLASS.TARGET:
                // MissileCount, truncated to a whole number, becomes the lifetime in seconds; 5.7
                // gives 5.
                m_skillTime      = (int)m_skillData.MissileCount;
                m_UpdateCallback = TargetUpdate;
                break;
            case SKILL_CLASS.IMMEDIATE:
                m_UpdateCallback = ImmediateUpdate;
                break;
        }
    }
    void Start()
    {
        // Found once, and used by ImmediateUpdate on every later use of this object.
        m_particleSystem = GetComponentInChildren<ParticleSystem>();
        m_distancePos    = transform.position;
    }
    /// <summary>
    /// An IMMEDIATE skill lasts as long as its child particle system plays.
    /// </summary>
    private void ImmediateUpdate()
    {
        if(m_particleSystem.isPlaying == false)
        {
            gameObject.SetActive(false);
        }
    }
    void MissileUpdate()
    {
        // Moves 20 units per second along its own forward axis, so a range of 10 ends the missile
        // after about half a second.
        transform.Translate(Vector3.forward * Time.deltaTime * 20f, Space.Self);

        if(Vector3.Distance(m_distancePos, transform.position) > m_skillData.Range)
        {
            gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Counts down the lifetime and the per-target cooldowns. Deactivating does not return, so the
    /// cooldown loop still runs this frame.
    /// </summary>
    void TargetUpdate()
    {
        m_skillTime -= Time.deltaTime;

        if(m_skillTime <= 0.0f)
        {
            gameObject.SetActive(false);
        }

        int count = m_hitTime.Count;

        // Only one cooldown can expire per frame; the loop breaks after a removal because the
        // lists have shrunk, so entries after it skip this frame's countdown.
        for (int i = 0; i < count; ++i)
        {
            m_hitTime[i] -= Time.deltaTime;
            if(m_hitTime[i] <= 0)
            {
                // Removing by value drops index i itself, because every earlier entry is still
                // above zero and cannot equal this one. Its target then becomes hittable again on
                // the next OnTriggerStay.
                m_hitTime.Remove(m_hitTime[i]);
                m_hitTarget.RemoveAt(i);
                break;
            }
        }
    }
    /// <summary>
    /// Does nothing when Init chose no routine for the skill class.
    /// </summary>
    void Update()
    {
        if (m_UpdateCallback != null)
        {
            m_UpdateCallback();
        }
    }
    /// <summary>
    /// Hero casters affect monsters and other casters affect heroes. The caller must have checked
    /// that _transform is in that list. Duration values are EffectValue2 times 10, truncated, so
    /// 0.35 gives 3. Poison strength is attack times EffectValue1, so 100 and 0.25 give 25. PUSH
    /// has no effect on heroes.
    /// </summary>
    private void SkillEffect(Transform _transform)
    {

        if(m_characterType == CHARACTER_TYPE.HERO)
        {
            switch(m_skillData.EffectType)
            {
                case SKILL_EFFECT_TYPE.STUN:
                    MonoSingleton<BattleManager>.Instance.MONSTER_LIST[_transform].OnStun(m_skillData.EffectValue1);
                    break;
                case SKILL_EFFECT_TYPE.POISON:
                    MonoSingleton<BattleManager>.Instance.MONSTER_LIST[_transform].SetPoison((int)(m_atk * m_skillData.EffectValue1),(int)(m_skillData.EffectValue2 * 10));
                    break;
                case SKILL_EFFECT_TYPE.PULL:
                    MonoSingleton<BattleManager>.Instance.MONSTER_LIST[_transform].OnPull(this.transform.position, m_skillData.EffectValue1);
                    break;
                case SKILL_EFFECT_TYPE.PUSH:
                    MonoSingleton<BattleManager>.Instance.MONSTER_LIST[_transform].OnPush(this.transform.position, m_skillData.EffectValue1);
                    break;
                case SKILL_EFFECT_TYPE.MOVE_SPEED:
                    MonoSingleton<BattleManager>.Instance.MONSTER_LIST[_transform].SetMoveSpeed(m_skillData.EffectValue1, (int)(m_skillData.EffectValue2 * 10));
                    break;

            }
        }
        else
        {
            switch (m_skillData.EffectType)
            {
                case SKILL_EFFECT_TYPE.STUN:
                    MonoSingleton<BattleManager>.Instance.HERO_LIST[_transform].OnStun(m_skillData.EffectValue1);
                    break;
                case SKILL_EFFECT_TYPE.POISON:
                    MonoSingleton<BattleManager>.Instance.HERO_LIST[_transform].SetPoison((int)(m_atk * m_skillData.EffectValue1), (int)(m_skillData.EffectValue2 * 10));
                    break;
                case SKILL_EFFECT_TYPE.PULL:
                    MonoSingleton<BattleManager>.Instance.HERO_LIST[_transform].OnPull(this.transform.position, m_skillData.EffectValue1);
                    break;
                case SKILL_EFFECT_TYPE.PUSH:
                    break;
                case SKILL_EFFECT_TYPE.MOVE_SPEED:
                    MonoSingleton<BattleManager>.Instance.HERO_LIST[_transform].SetMoveSpeed(m_skillData.EffectValue1, (int)(m_skillData.EffectValue2 * 10));
                    break;
            }
        }
    }
    /// <summary>
    /// Runs on every physics step while colliders overlap, so m_hitTarget is what stops repeated
    /// damage. A missile keeps its targets for its whole flight and hits each one once. Other
    /// classes store a CoolTime per target, which TargetUpdate counts down; IMMEDIATE never counts
    /// it down, so it hits each target once.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        switch (m_skillData.SkillClass)
        {
            case SKILL_CLASS.MISSILE:
            case SKILL_CLASS.TARGET_MISSILE:
                if (m_hitTarget.Contains(other.transform))
                {
                    return;
                }

                // Casters that are neither HERO nor ENEMY hit nothing.
                if (m_characterType == CHARACTER_TYPE.HERO)
                {
                    if (MonoSingleton<BattleManager>.Instance.MONSTER_LIST.ContainsKey(other.transform))
                    {
                        CharacterCtrl ctrl = MonoSingleton<BattleManager>.Instance.MONSTER_LIST[other.transform];
                        if(ctrl.IsAlive == false)
                        {
                            return;
                        }

                        // Damage is GetAtkCalc of the attack and the skill's damage percent. Hits
                        // on monsters also pass the caster's transform; hits on heroes do not.
                        ctrl.SetDamage(MonoSingleton<BattleManager>.Instance.GetAtkCalc(m_atk, m_skillData.DamagePercent), m_transform);

                        SkillEffect(other.transform);
                        m_hitCount--;
                        m_hitTarget.Add(other.transform);
                        // Once the hits are used up, the object deactivates, which stops further
                        // trigger events and frees it for the pool.
                        if (m_hitCount <= 0)
                        {
                            gameObject.SetActive(false);
                        }
                    }
                }
                else if (m_characterType == CHARACTER_TYPE.ENEMY)
                {
                    if (MonoSingleton<BattleManager>.Instance.HERO_LIST.ContainsKey(other.transform))
                    {
                        CharacterCtrl ctrl = MonoSingleton<BattleManager>.Instance.HERO_LIST[other.transform];
                        if (ctrl.IsAlive == false)
                        {
                            return;
                        }
                        ctrl.SetDamage(MonoSingleton<BattleManager>.Instance.GetAtkCalc(m_atk, m_skillData.DamagePercent));

                        SkillEffect(other.transform);
                        m_hitCount--;
                        m_hitTarget.Add(other.transform);
                        if (m_hitCount <= 0)
                        {
                            gameObject.SetActive(false);
                        }
                    }
                }

                break;
            default:
                if (m_hitTarget.Contains(other.transform))
                {
                    return;
                }

                if (m_characterType == CHARACTER_TYPE.HERO)
                {
                    if (MonoSingleton<BattleManager>.Instance.MONSTER_LIST.ContainsKey(other.transform))
                    {
                        CharacterCtrl ctrl = MonoSingleton<BattleManager>.Instance.MONSTER_LIST[other.transform];
                        if (ctrl.IsAlive == false)
                        {
                            return;
                        }
                        ctrl.SetDamage(MonoSingleton<BattleManager>.Instance.GetAtkCalc(m_atk, m_skillData.DamagePercent), m_transform);

                        SkillEffect(other.transform);
                        m_hitCount--;
                        m_hitTarget.Add(other.transform);
                        m_hitTime.Add(m_skillData.CoolTime);
                        if (m_hitCount <= 0)
                        {
                            gameObject.SetActive(false);
                        }
                    }
                }
                else if (m_characterType == CHARACTER_TYPE.ENEMY)
                {
                    if (MonoSingleton<BattleManager>.Instance.HERO_LIST.ContainsKey(other.transform))
                    {
                        MonoSingleton<BattleManager>.Instance.HERO_LIST[other.transform].SetDamage(MonoSingleton<BattleManager>.Instance.GetAtkCalc(m_atk, m_skillData.DamagePercent));

                        SkillEffect(other.transform);
                        m_hitCount--;
                        m_hitTarget.Add(other.transform);
                        m_hitTime.Add(m_skillData.CoolTime);
                        if (m_hitCount <= 0)
                        {
                            gameObject.SetActive(false);
                        }
                    }
                }
                break;
        }
    }
}
