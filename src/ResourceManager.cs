/*
 * Pools bullets, skill objects, particle effects and drop items in dictionaries keyed by bullet
 * type, skill index, effect type and drop grade. Each request scans its pool and reuses the first
 * free entry. For bullets, skills and drops, free means an inactive object; for effects, it means
 * a particle system that is not playing. Otherwise the request loads the prefab from Resources,
 * instantiates it, sets it up and adds it to the pool. Pools only grow, except that effects whose
 * objects were destroyed are pruned, and ClearEffect destroys and empties the whole effect pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResourceManager : MonoSingleton<ResourceManager>
{
    /// <summary>
    /// An entry returns to its pool when its game object is deactivated, as SkillCtrl does when it
    /// ends; nothing in this class deactivates bullets, skills or drops.
    /// </summary>
    private  Dictionary<BULLET_TYPE, List<BulletCtrl>>          m_dicBullet   = new Dictionary<BULLET_TYPE, List<BulletCtrl>>();
    private  Dictionary<EFFECT_TYPE, List<ParticleSystem>>      m_dicEffect   = new Dictionary<EFFECT_TYPE, List<ParticleSystem>>();
    /// <summary>
    /// Keyed by skill index rather than by prefab, so two skills that share a prefab still keep
    /// separate instances.
    /// </summary>
    private  Dictionary<int, List<SkillCtrl>>                   m_dicSkill    = new Dictionary<int, List<SkillCtrl>>();
    /// <summary>
    /// Keyed by drop grade, which also names the prefab loaded for that grade.
    /// </summary>
    private  Dictionary<int, List<DropItemCtrl>>                m_dicDropItem = new Dictionary<int, List<DropItemCtrl>>();

    /// <summary>
    /// Reuses the first inactive drop of this grade, or loads the prefab named DropItem_ followed
    /// by the grade, so grade 3 loads DropItem_3 from the etc resource folder.
    /// </summary>
    public void DropItemEffect(Vector3 _pos, int _grade)
    {
        if (m_dicDropItem.ContainsKey(_grade) == false)
        {
            m_dicDropItem.Add(_grade, new List<DropItemCtrl>());
        }

        // The count is read before the scan; a grade seen for the first time was just given an
        // empty list, so its first call always falls through to loading.
        int count = m_dicDropItem[_grade].Count;

        for (int i = 0; i < count; ++i)
        {
            if (m_dicDropItem[_grade][i].gameObject.activeSelf == false)
            {
                m_dicDropItem[_grade][i].gameObject.SetActive(true);
                m_dicDropItem[_grade][i].SetData(_pos, _grade);
                return;
            }
        }
        //검색 실패
        GameObject obj = Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_ETC + string.Format("DropItem_{0}", _grade));

        obj = Instantiate<GameObject>(obj);
        // Only the scale is reset on a new instance before SetData receives the position.
        obj.transform.localScale = Vector3.one;
        
        DropItemCtrl ctrl = obj.GetComponent<DropItemCtrl>();
        ctrl.SetData(_pos, _grade);
        m_dicDropItem[_grade].Add(ctrl);
    }
    /// <summary>
    /// Works like DropItemEffect but keys by skill index and loads the prefab named in the skill
    /// data from the Skill particle folder. Every reuse goes through SkillCtrl.Init, which also
    /// clears the skill's hit tracking.
    /// </summary>
    public void SetSkill(int _skillIndex, CHARACTER_TYPE _characterType, Vector3 _pos, float _angle, int _damage, Transform _transform, SKILL_DATA _skillData)
    {
        if (m_dicSkill.ContainsKey(_skillIndex) == false)
        {
            m_dicSkill.Add(_skillIndex, new List<SkillCtrl>());
        }

        int count = m_dicSkill[_skillIndex].Count;

        for (int i = 0; i < count; ++i)
        {
            if (m_dicSkill[_skillIndex][i].gameObject.activeSelf == false)
            {
                m_dicSkill[_skillIndex][i].gameObject.SetActive(true);
                m_dicSkill[_skillIndex][i].Init(_characterType, _pos, _angle, _damage,_transform, _skillData);
                return;
            }
        }
        //검색 실패
        GameObject obj = Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_PARTICLE + "Skill/" + _skillData.PrefabName);

        // A new skill is given Init right after instantiation. Its Start runs later, before its
        // first Update, and finds its particle system then.
        obj = Instantiate<GameObject>(obj);
        
        SkillCtrl ctrl = obj.GetComponent<SkillCtrl>();
        ctrl.Init(_characterType, _pos, _angle, _damage, _transform, _skillData);
        m_dicSkill[_skillIndex].Add(ctrl);
    }

    /// <summary>
    /// Places an effect at a world position and rotation and returns it, so callers can keep it or
    /// stop it themselves.
    /// </summary>
    public ParticleSystem SetEffect(EFFECT_TYPE _effectType, Vector3 _pos, Vector3 _angle, float _stopCount = 0.0f)
    {
        if (m_dicEffect.ContainsKey(_effectType) == false)
        {
			m_dicEffect.Add(_effectType, new List<ParticleSystem>());
        }

        // Entries destroyed with a parent they were attached to leave the pool.
        m_dicEffect[_effectType].RemoveAll(_effect => _effect == null);
        int count = m_dicEffect[_effectType].Count;

        for (int i = 0; i < count; ++i)
        {
            // An effect counts as free once it stops playing, even if its object is still active,
            // so a finished but visible effect gets reused.
            if (m_dicEffect[_effectType][i].isPlaying == false)
            {
                // This overload never calls Play. Deactivating before the move and activating
                // again afterwards is what can restart the effect through its play-on-awake
                // setting.
                if (m_dicEffect[_effectType][i].gameObject.activeSelf == true)
                {
                    m_dicEffect[_effectType][i].gameObject.SetActive(false);
                }
                // Clearing the parent undoes an attachment made by the parented overload, so the
                // effect stays at the world position set below instead of following its old owner.
                if (m_dicEffect[_effectType][i].transform.parent != null)
                {
                    m_dicEffect[_effectType][i].transform.parent = null;
                }
                
                m_dicEffect[_effectType][i].transform.position       = _pos;
                m_dicEffect[_effectType][i].transform.eulerAngles    = _angle;
                m_dicEffect[_effectType][i].transform.localScale     = Vector3.one;
                if (m_dicEffect[_effectType][i].gameObject.activeSelf == false)
                {
                    m_dicEffect[_effectType][i].gameObject.SetActive(true);
                }
                // A positive _stopCount schedules Stop that many seconds later; 1.5 stops emission
                // after 1.5 seconds. Zero or less leaves the effect to end by itself.
                if (_stopCount > 0.0f)
                {
                    StartCoroutine(StopEffect(m_dicEffect[_effectType][i], _stopCount));
                }
                return m_dicEffect[_effectType][i];
            }
        }
        //검색 실패
        GameObject obj = Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_PARTICLE + "Particle/" + _effectType.ToString());

        obj = Instantiate<GameObject>(obj);
        if (obj.transform.parent != null)
        {
            obj.transform.parent = null;
        }
        obj.transform.position      = _pos;
        obj.transform.eulerAngles   = _angle;
        obj.transform.localScale    = Vector3.one;

        // The particle system has to be on the prefab's root object, since GetComponent does not
        // search children.
        ParticleSystem particleSystem = obj.GetComponent<ParticleSystem>();
		m_dicEffect[_effectType].Add(particleSystem);
        if(_stopCount > 0.0f)
        {
            StartCoroutine(StopEffect(particleSystem, _stopCount));
        }

        return particleSystem;
    }

    /// <summary>
    /// Destroys every effect object still alive, attached or not, and empties the pool, so later
    /// SetEffect calls load fresh instances. Null entries were already destroyed elsewhere and are
    /// skipped.
    /// </summary>
    public void ClearEffect()
    {
        var enumerator = m_dicEffect.GetEnumerator();

        while(enumerator.MoveNext())
        {
            var kvp = enumerator.Current;

            for (int i = 0; i < kvp.Value.Count; i++)
            {
                if (kvp.Value[i] != null)
                {
                    Destroy(kvp.Value[i].gameObject);
                }
            }
        }

        m_dicEffect.Clear();
    }
    /// <summary>
    /// Attaches an effect to _parent at a local offset and restarts it with Play, so it follows the
    /// parent until it is reused or cleared.
    /// </summary>
    public ParticleSystem SetEffect(EFFECT_TYPE _effectType, Transform _parent, Vector3 _offset, Vector3 _angle, float _stopCount = 0.0f)
    {
        if (m_dicEffect.ContainsKey(_effectType) == false)
        {
            m_dicEffect.Add(_effectType, new List<ParticleSystem>());
        }

        m_dicEffect[_effectType].RemoveAll(_effect => _effect == null);
        int count = m_dicEffect[_effectType].Count;

        for (int i = 0; i < count; ++i)
        {
            if (m_dicEffect[_effectType][i].isPlaying == false)
            {
                // Activation comes before reparenting, and Play comes last, after the effect is in
                // place.
                if (m_dicEffect[_effectType][i].gameObject.activeSelf == false)
                {
                    m_dicEffect[_effectType][i].gameObject.SetActive(true);
                }

                m_dicEffect[_effectType][i].transform.parent       = _parent;
                // The offset is local to the parent, but eulerAngles sets a world rotation, so
                // _angle is not relative to the parent's facing.
                m_dicEffect[_effectType][i].transform.localPosition    = _offset;
                m_dicEffect[_effectType][i].transform.eulerAngles  = _angle;
                // A local scale of one makes the effect take on the parent's scale; under a parent
                // scaled by 2 it appears twice as large.
                m_dicEffect[_effectType][i].transform.localScale   = Vector3.one;
                m_dicEffect[_effectType][i].Play();
                if (_stopCount > 0.0f)
                {
                    StartCoroutine(StopEffect(m_dicEffect[_effectType][i], _stopCount));
                }
                return m_dicEffect[_effectType][i];
            }
        }
        //검색 실패
        GameObject obj = Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_PARTICLE + "Particle/" + _effectType.ToString());

        obj = Instantiate<GameObject>(obj);
        obj.transform.parent             = _parent;
        obj.transform.localPosition      = _offset;
        obj.transform.eulerAngles        = _angle;
        obj.transform.localScale         = Vector3.one;

        ParticleSystem particleSystem = obj.GetComponent<ParticleSystem>();
        particleSystem.Play();

        m_dicEffect[_effectType].Add(particleSystem);

        if (_stopCount > 0.0f)
        {
            StartCoroutine(StopEffect(particleSystem, _stopCount));
        }

        return particleSystem;
    }
    private IEnumerator SetEffect_Parent(EFFECT_TYPE _effectType, Transform _parent, Vector3 _offset, Vector3 _angle, float _delay)
    {
        if (_delay != 0.0f)
        {
            yield return new WaitForSeconds(_delay);
        }
    }
    /// <summary>
    /// Stop halts emission, and the effect becomes free once isPlaying turns false. The wait runs
    /// on scaled time, so at the 0.001 time scale set by the dungeon end trigger, a 2-second stop
    /// takes about 2000 real seconds.
    /// </summary>
    private IEnumerator StopEffect(ParticleSystem _particleSystem, float _stopCount)
    {
        yield return new WaitForSeconds(_stopCount);
        _particleSystem.Stop();
    }
    /// <summary>
    /// Bullet prefabs are named after the _bulletType enum member. Reused and new bullets get the
    /// same Init call, in which _trail is passed before _transform.
    /// </summary>
    public void SetBullet(BULLET_TYPE _bulletType, CHARACTER_TYPE _characterType, Vector3 _pos, float _angle, int _damage, Transform _transform, bool _trail = false)
    {
        if (m_dicBullet.ContainsKey(_bulletType) == false)
        {
            m_dicBullet.Add(_bulletType, new List<BulletCtrl>());
        }

        int count = m_dicBullet[_bulletType].Count;

        for(int i=0; i<count; ++i)
        {
            if(m_dicBullet[_bulletType][i].gameObject.activeSelf == false)
            {
                m_dicBullet[_bulletType][i].gameObject.SetActive(true);
                m_dicBullet[_bulletType][i].Init(_characterType, _pos, _angle, _damage, _trail, _transform);
                return;
            }
        }
        //검색 실패
        GameObject obj = Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_BULLET + _bulletType.ToString());

        obj = Instantiate<GameObject>(obj);
        BulletCtrl ctrl = obj.GetComponent<BulletCtrl>();
        ctrl.Init(_characterType, _pos, _angle, _damage, _trail, _transform);
        m_dicBullet[_bulletType].Add(ctrl);
    }
}
