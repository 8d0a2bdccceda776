/*
 * Central battle registry, kept as a scene singleton. It holds the combatants in two dictionaries
 * keyed by Transform, so code that has only a physics hit can find the controller behind it. It
 * spawns monsters and reuses dead ones of the same index, and adds each to the minimap. It keeps
 * running drop, gold and experience totals and a pool of item pickup popups. It also steers a
 * projector that shows a range circle under the hero. SetHero must run before the range circle is
 * enabled, because LateUpdate reads the hero transform that only SetHero assigns.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleManager : MonoSingleton<BattleManager>
{
    /// <summary>
    /// Item index to how many times it has dropped. GetDropItem adds to it and nothing here clears
    /// it, so it keeps growing across waves.
    /// </summary>
    public Dictionary<int, int> DROP_ITEM_LIST = new Dictionary<int, int>();

    public int m_dropGold;
    public int m_exp;

    /// <summary>
    /// Projector whose orthographicSize is used as the radius of the shown range. It must be
    /// assigned before Awake, which caches its transform.
    /// </summary>
    public Projector m_magicDistance;

    /// <summary>
    /// Keyed by the monster's root transform. Dead monsters stay in here so SetMonsterList can
    /// reuse them, so callers test IsAlive.
    /// </summary>
    private Dictionary<Transform, CharacterCtrl> m_monsterList = new Dictionary<Transform, CharacterCtrl>();
    /// <summary>
    /// The hero from SetHero and the horse from HorseManager both go in here, which lets enemy
    /// bullets hit either one.
    /// </summary>
    private Dictionary<Transform, CharacterCtrl> m_heroList = new Dictionary<Transform, CharacterCtrl>();
    /// <summary>
    /// Length in seconds of each battle animation, filled once in Awake and read through
    /// ANIMATION_TIME.
    /// </summary>
    private Dictionary<BATTLE_STATE, float> m_animationTimeList = new Dictionary<BATTLE_STATE, float>();
    /// <summary>
    /// Pool of pickup popups. Inactive entries are free and get reused before a new one is created.
    /// </summary>
    private List<GetItemCtrl> m_getItemCtrlList = new List<GetItemCtrl>();

    private HeroCtrl m_heroCtrl;
    private bool m_magicDistanceEnable;
    private Transform m_trMagicDistance;
    private Transform m_trHero;

    public HeroCtrl HERO_CTRL
    {
        get
        {
            return m_heroCtrl;
        }
    }
    public Dictionary<Transform, CharacterCtrl> MONSTER_LIST
    {
        get
        {
            return m_monsterList;
        }
    }
    public Dictionary<Transform, CharacterCtrl> HERO_LIST
    {
        get
        {
            return m_heroList;
        }
        set
        {
            m_heroList = value;
        }
    }
    public Dictionary<BATTLE_STATE, float> ANIMATION_TIME
    {
        get
        {
            return m_animationTimeList;
        }
    }

    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so each state may be listed only once.
    /// </summary>
    private void Awake()
    {
        m_animationTimeList.Add(BATTLE_STATE.ALERT, 1.333f);
        m_animationTimeList.Add(BATTLE_STATE.ATTACK_KNIGHT, 0.5f);
        m_animationTimeList.Add(BATTLE_STATE.ATTACK_ARCHER, 0.5f);
        m_animationTimeList.Add(BATTLE_STATE.ATTACK_WIZARD, 0.5f);
        m_animationTimeList.Add(BATTLE_STATE.DIE, 1.7f);
        m_animationTimeList.Add(BATTLE_STATE.HIT, 0.2f);
        m_animationTimeList.Add(BATTLE_STATE.IDLE, 1.1f);
        m_animationTimeList.Add(BATTLE_STATE.MOVE, 0.667f);
        m_animationTimeList.Add(BATTLE_STATE.STUN, 1.333f);
        m_animationTimeList.Add(BATTLE_STATE.DASH, 0.5f);
        m_animationTimeList.Add(BATTLE_STATE.SKILL, 0.79f);
        m_animationTimeList.Add(BATTLE_STATE.CASTING, 1.167f);

        m_trMagicDistance = m_magicDistance.transform;
        m_dropGold = 0;

        // Random.Range with int bounds excludes the upper bound, so this picks a track number from
        // 1 to 11.
        MonoSingleton<SoundManager>.Instance.PlayBGM(BGM_SOUND_TYPE.BATTLE, string.Format("BattleBGM_{0}", Random.Range(1, 12)));
    }

    /// <summary>
    /// Finds the scene object named "Character" and registers it as the hero. A second call throws,
    /// because its transform is already a key in m_heroList.
    /// </summary>
    public void SetHero()
    {
        HeroCtrl heroCtrl = GameObject.Find("Character").GetComponent<HeroCtrl>();
        m_heroList.Add(GameObject.Find("Character").transform, heroCtrl);
        m_heroCtrl = heroCtrl;
        m_trHero = m_heroCtrl.transform;
    }

    public void SetDropGold(int _gold)
    {
        m_dropGold += _gold;
    }
    public void SetAddExp(int _exp)
    {
        m_exp += _exp;
    }

    /// <summary>
    /// Scales attack by a factor and truncates toward zero, for example 150 × 1.25 = 187.5, which
    /// returns 187. A factor of exactly 0 returns 0 at once.
    /// </summary>
    public int GetAtkCalc(int _atk, float _percent)
    {
        if (_percent == 0.0f)
        {
            return 0;
        }

        return (int)(_atk * _percent);
    }

    /// <summary>
    /// Clears the minimap points, then destroys and unregisters every monster, alive or dead.
    /// </summary>
    public void SetMonsterInit()
    {
        MonoSingleton<MinimapManager>.Instance.DeletePoint();
        foreach (var item in MonoSingleton<BattleManager>.Instance.MONSTER_LIST)
        {
            Destroy(item.Value.gameObject);
        }

        MonoSingleton<BattleManager>.Instance.MONSTER_LIST.Clear();
    }

    /// <summary>
    /// Spawns _count monsters of one type. For each, it first reuses a dead monster with the same
    /// index, moved to _pos by Refresh, and only loads and instantiates a new prefab when none is
    /// free.
    /// </summary>
    public void SetMonsterList(Vector3 _pos, Vector3 _movePos, Vector3 _scale, int _index, int _count, bool _isWave, int _grade = 1)
    {
        for (int i = 0; i < _count; i++)
        {
            bool isOverlap = false;
            foreach (var item in MonoSingleton<BattleManager>.Instance.MONSTER_LIST)
            {
                if (item.Value.IsAlive == false)
                {
                    if (item.Value.MONSTER_INDEX == _index)
                    {
                        item.Value.gameObject.SetActive(true);
                        item.Value.gameObject.transform.localScale = _scale;
                        item.Value.Refresh(DataManager.MonsterDB.MONSTER_DATA[_index], _pos, _movePos, _isWave, _grade);
                        isOverlap = true;
                        MonoSingleton<MinimapManager>.Instance.AddSpritePoint(item.Key);
                        // Stops the search after the first free match, so each loop pass revives
                        // at most one monster.
                        break;
                    }
                }
            }

            if (isOverlap)
            {
                continue;
            }

            GameObject monster = Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_MONSTER + "Monster");
            monster = Instantiate(monster);
            monster.transform.position = _pos;
            monster.transform.localScale = _scale;
            monster.GetComponent<MonsterAI>().SetData(DataManager.MonsterDB.MONSTER_DATA[_index], _movePos, _isWave, _grade);
            // The new monster is keyed by its transform, so BulletCtrl hits can find it.
            MonoSingleton<BattleManager>.Instance.MONSTER_LIST.Add(monster.transform, monster.GetComponent<MonsterAI>());
            MonoSingleton<MinimapManager>.Instance.AddSpritePoint(monster.transform);
        }
    }

    /// <summary>
    /// Same as the overload above, but also sets the death callback on each revived or new monster.
    /// The callback replaces any earlier one.
    /// </summary>
    public void SetMonsterList(Vector3 _pos, Vector3 _movePos, Vector3 _scale, int _index, int _count, bool _isWave, DelegateVoid _dieCallback, int _grade = 1)
    {
        for (int i = 0; i < _count; i++)
        {
            bool isOverlap = false;
            foreach (var item in MonoSingleton<BattleManager>.Instance.MONSTER_LIST)
            {
                if (item.Value.IsAlive == false)
                {
                    if (item.Value.MONSTER_INDEX == _index)
                    {
                        item.Value.gameObject.SetActive(true);
                        item.Value.gameObject.transform.localScale = _scale;
                        item.Value.Refresh(DataManager.MonsterDB.MONSTER_DATA[_index], _pos, _movePos, _isWave, _grade);
                        item.Value.OnDieCallback = _dieCallback;
                        isOverlap = true;
                        MonoSingleton<MinimapManager>.Instance.AddSpritePoint(item.Key);
                        break;
                    }
                }
            }

            if (isOverlap)
            {
                continue;
            }

            GameObject monster = Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_MONSTER + "Monster");
            monster = Instantiate(monster);
            monster.transform.position = _pos;
            monster.transform.localScale = _scale;
            MonsterAI monsterAI = monster.GetComponent<MonsterAI>();
            monsterAI.SetData(DataManager.MonsterDB.MONSTER_DATA[_index], _movePos, _isWave, _grade);
            monsterAI.OnDieCallback = _dieCallback;
            MonoSingleton<BattleManager>.Instance.MONSTER_LIST.Add(monster.transform, monster.GetComponent<MonsterAI>());
            MonoSingleton<MinimapManager>.Instance.AddSpritePoint(monster.transform);
        }
    }

    /// <summary>
    /// True only if a monster is alive and also flagged as a wave monster. Other live monsters do
    /// not count.
    /// </summary>
    public bool GetMonsterAlive()
    {
        foreach (var item in MonoSingleton<BattleManager>.Instance.MONSTER_LIST)
        {
            if (item.Value.IsAlive)
            {
                if (MonoSingleton<BattleManager>.Instance.MONSTER_LIST[item.Key].WAVE_MONSTER)
                {
                    return true;
                }
            }
        }

        return false;
    }
    /// <summary>
    /// Counts every living monster, wave or not.
    /// </summary>
    public int GetMonsterAliveCount()
    {
        int alive = 0;
        foreach (var item in MonoSingleton<BattleManager>.Instance.MONSTER_LIST)
        {
            if(item.Value.IsAlive)
            {
                alive++;
            }
        }

        return alive;
    }

    /// <summary>
    /// Rolls each entry of the drop table for this index on its own, so one call can return several
    /// items or none. Each hit is also tallied in DROP_ITEM_LIST.
    /// </summary>
    public List<int> GetDropItem(int _index)
    {
        List<int> list = new List<int>();
        ITEM_DROP_DATA data = DataManager.ItemDB.ITEM_DROP_DATA.Find(I => I.Index == _index);
        int len = data.ItemIndex.Count;
        for (int i = 0; i < len; i++)
        {
            // Random.Range(0, 10000) gives 0 to 9999, so ItemPercent is out of 10000. A value of
            // 2500 drops about 25% of the time.
            if (data.ItemPercent[i] > Random.Range(0, 10000))
            {
                int index = data.ItemIndex[i];
                list.Add(index);
                if(DROP_ITEM_LIST.ContainsKey(index) == false)
                {
                    DROP_ITEM_LIST.Add(index, 1);
                }
                else
                {
                    DROP_ITEM_LIST[index] = DROP_ITEM_LIST[index] + 1;
                }
            }
        }

        return list;
    }

    /// <summary>
    /// Shows a pickup popup, reusing the first inactive one or else making a new child of this
    /// object and adding it to the pool.
    /// </summary>
    public void ShowGetItem(int _index, int _cnt)
    {
        for (int i = 0; i < m_getItemCtrlList.Count; i++)
        {
            if(m_getItemCtrlList[i].gameObject.activeSelf == false)
            {
                m_getItemCtrlList[i].gameObject.SetActive(true);
                m_getItemCtrlList[i].SetData(_index, _cnt);
                return;
            }
        }

        GameObject getItem = NGUITools.AddChild(gameObject, Resources.Load<GameObject>(ResourcePath.PATH_RESOURCE_UI + "GetItem"));
        GetItemCtrl itemCtrl = getItem.GetComponent<GetItemCtrl>();
        itemCtrl.SetData(_index, _cnt);
        m_getItemCtrlList.Add(itemCtrl);
    }

    /// <summary>
    /// Turns the range projector on or off. _distance is used only when enabling, as the
    /// projector's orthographic size.
    /// </summary>
    public void SetMagicDistanceEnable(bool _enable, float _distance = 0.0f)
    {
        m_magicDistanceEnable = _enable;
        if(m_magicDistance.gameObject.activeSelf != _enable)
        {
            m_magicDistance.gameObject.SetActive(_enable);
        }

        if(_enable)
        {
            m_magicDistance.orthographicSize = _distance;
        }
    }

    /// <summary>
    /// Runs after movement, so the range circle follows the hero's final position each frame.
    /// </summary>
    private void LateUpdate()
    {
        if (m_magicDistanceEnable == false)
        {
            return;
        }

        // Keeps the projector at a height of 1 over the hero's x and z.
        m_trMagicDistance.position = new Vector3(m_trHero.position.x, 1.0f, m_trHero.position.z);
    }
}
